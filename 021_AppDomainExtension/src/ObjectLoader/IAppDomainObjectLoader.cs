/*
 * Contract the manager uses, through a remoting proxy, to drive a loader in another domain:
 * initialize it with an optional configuration, create marshallers for each object kind while
 * updating the root path by reference, and open or close control windows by native handle.
 */
using System;
using AppDomainExtension.Carriers.Parameter;
using Fdt.Dtm;
using Fdt.InteractionManagement.Configuration;

namespace AppDomainExtension.ObjectLoader;

internal interface IAppDomainObjectLoader : IDisposable
{
  void Initialize(ParameterCarrier<InteractionManagerConfiguration>? configuration);

  IDtmUiFunctionRemoteable CreateDtmUiFunctionMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> dtmUiRef);

  IDtmRemoteable CreateDtmMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> dtmRef);

  IDtmInfoBuilderRemoteable CreateDtmInfoBuilderMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> dtmInfoRef);

  IStaticFunctionRemoteable CreateStaticFunctionMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> staticFunctionRef);

  IntPtr CreateClientWindow(IDtmUiControlFunctionRemoteable dtmUiControlFunction);

  void CloseClientWindow(IDtmUiFunctionRemoteable marshaller);
}
