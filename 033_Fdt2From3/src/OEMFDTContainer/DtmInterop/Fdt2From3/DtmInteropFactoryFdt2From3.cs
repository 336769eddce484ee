/*
 * Lets the container drive FDT2.0 DTMs through FDT3.0 containers, as the class summary says.
 * Initialize stores base aspects for later use. Each Adapt call and GetTypeInfo cast the given
 * container to its FDT3 interface and throw if the cast fails. The Adapt calls wrap the container
 * in a proxy, and GetTypeInfo maps the FDT3 type info into TypeInfo.
 * ValidateReplaceOnDatasetFormat checks both argument types but never approves a replacement.
 */
using Fdt.Dtm;
using Fdt.Frame;
using OEMFDTContainer.DtmInterop.FdtAdapter;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Utilities;
using System;

namespace OEMFDTContainer.DtmInterop.Fdt2From3
{
    /// <summary>
    /// This factory allows the DTM Container to run FDT2.0 as if they
    /// where a FDT3.0 DTM.
    /// </summary>
    public partial class DtmInteropFactoryFdt2From3 : IDtmInteropFactory, IDtmInteropFactoryFdt2
    {
        #region - IDtmInteropFactory Members -

        int IDtmInteropFactory.SourceFdtVersion
        {
            // Reports 3 as the source FDT version, since this factory faces FDT3 containers.
            get { return 3; }
        }
        public void Initialize(IBaseAspects baseAspects)
        {
            // The stored aspects are passed to every CommunicationChannelProxy, so Initialize must
            // run before the channel Adapt overload.
            _baseAspects = baseAspects;
        }

        public bool ValidateReplaceOnDatasetFormat(ITypeInfoProvider oldType, ITypeInfoProvider newType,
                                                   out string errorMessage)
        {
            // The old type must carry FDT3 type info and the new one FDT2, otherwise an
            // ArgumentException names the parameter at fault.
            if (!(oldType is ITypeInfoProviderFdt3))
                throw new ArgumentException(
                    string.Format(RuntimeConsts.DTMIOPARM_SRCNOTEXPECTEDTYPE, typeof(ITypeInfoProviderFdt3)),
                    RuntimeConsts.DTMIOPARM_SRCTYPEINFO);
            if (!(newType is ITypeInfoProviderFdt2))
                throw new ArgumentException(
                    string.Format(RuntimeConsts.DTMIOPARM_SRCNOTEXPECTEDTYPE, typeof(ITypeInfoProviderFdt2)),
                    RuntimeConsts.DTMIOPARM_TARGETTYPEINFO);
            // Once both checks pass, the method always returns false with this message.
            errorMessage = RuntimeConsts.FATALERROR_NOTEVENIMPLEMENTED;
            return false;
        }

        #endregion

        #region - IDtmInteropFactoryFdt2 Members -

        IDtmProxy IDtmInteropFactoryFdt2.Adapt(IEventDispatcherFdt2 eventSource, IDtmContainer container, Guid channelId)
        {
            var containerFdt3 = container as IDtmContainerFdt3;
            // Containers without the FDT3 interface are rejected with InvalidOperationException.
            if (!(container is IDtmContainerFdt3))
                throw new InvalidOperationException(RuntimeConsts.FATALERROR_ASPECTNOTSUPPORTED);
            return new DtmProxy(containerFdt3, channelId);
        }

        ICommunicationChannelProxy IDtmInteropFactoryFdt2.Adapt(ICommChannelContainer container, Guid channelId)
        {
            var channelConFdt3 = container as ICommChannelContainerFdt3;
            if (channelConFdt3 == null)
                throw new InvalidOperationException(RuntimeConsts.FATALERROR_ASPECTNOTSUPPORTED);
            return new CommunicationChannelProxy(_baseAspects, channelConFdt3);
        }
        TypeInfo IDtmInteropFactoryFdt2.GetTypeInfo(IDtmContainer container)
        {
            var containerFdt3 = container as IDtmContainerFdt3;
            if (!(container is IDtmContainerFdt3))
                throw new InvalidOperationException(RuntimeConsts.FATALERROR_ASPECTNOTSUPPORTED);
            // The cast assumes DtmDeviceTypeInfo implements ITypeInfoProviderFdt3, and any other
            // value throws InvalidCastException.
            return DataMapper.DataMap<TypeInfo>(((ITypeInfoProviderFdt3)containerFdt3.DtmDeviceTypeInfo).Fdt3TypeInfo);
        }
        #endregion
    }
}
