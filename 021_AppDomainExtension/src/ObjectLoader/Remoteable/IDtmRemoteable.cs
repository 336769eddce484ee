using System;
using AppDomainExtension.Carriers.AsyncCallback;
using AppDomainExtension.Carriers.AsyncResult;
using AppDomainExtension.Carriers.FdtProgress;
using AppDomainExtension.Carriers.Parameter;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace AppDomainExtension.ObjectLoader;

/// <summary>
/// The DTM as seen across the domain boundary. Aspect objects are handed through as they are;
/// online operations cross as carriers so that callbacks and results come back into the caller's
/// domain.
/// </summary>
internal interface IDtmRemoteable : IRemoteable
{
  IInstanceData InstanceData { get; }

  IDeviceData DeviceData { get; }

  INetworkData NetworkData { get; }

  IProcessData ProcessData { get; }

  IHardwareInformation HardwareInformation { get; }

  IComparison Comparison { get; }

  IReporting Reporting { get; }

  IPorts Ports { get; }

  IDtmMessaging DtmMessaging { get; }

  IDtmRoleAccess GetDtmRoleAccess(Guid roleId);

  bool SupportsOnlineOperations { get; }

  CalleAsyncResultCarrier BeginReadDeviceStatus(CallerFdtProgressCallbackHolder progressCallback, CallerAsyncCallbackHolder asyncCallback);

  ParameterCarrier<DeviceStatus> EndReadDeviceStatus(CalleAsyncResultCarrier asyncResult);
}
