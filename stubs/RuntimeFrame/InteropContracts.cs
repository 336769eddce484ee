// Stand-in for the container engine (RuntimeFrame): the DtmRuntime contracts of the interop
// factories and the catalogue access that the DTM interop parts (032, 033, 034) use.
using System;
using Fdt.Dtm;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmRuntime
{
    /// <summary>Adapts DTMs and channels of one FDT version (SourceFdtVersion) for callers of another.</summary>
    public partial interface IDtmInteropFactory
    {
        int SourceFdtVersion { get; }

        void Initialize(IBaseAspects baseAspects);

        bool ValidateReplaceOnDatasetFormat(ITypeInfoProvider oldType, ITypeInfoProvider newType, out string errorMessage);
    }

    /// <summary>An interop factory for FDT 2 callers.</summary>
    public partial interface IDtmInteropFactoryFdt2 : IDtmInteropFactory
    {
        Fdt.Frame.IDtmProxy Adapt(IEventDispatcherFdt2 eventDispatcher, IDtmContainer dtmContainer, Guid ownerDtmSystemTag);

        Fdt.Frame.ICommunicationChannelProxy Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag);

        TypeInfo GetTypeInfo(IDtmContainer dtmContainer);
    }

    /// <summary>Queues the DTM callbacks of FDT 2 callers.</summary>
    public partial interface IEventDispatcherFdt2
    {
        void AddIGeneralChildDataChangedJob(Guid dtmSingleInstanceGuid, IDtmContainer dtmContainer);

        bool HasRunningCallbackJob(Guid dtmSingleInstanceGuid);
    }

    public partial interface IDtmRuntimeProject
    {
        IDtmCatalogProxy GetCatalogProxy();
    }

    /// <summary>Access to the DTM catalogue for as long as it is not disposed.</summary>
    public partial interface IDtmCatalogProxy : IDisposable
    {
        IDeviceTypeInfoEntry GetDeviceTypeInfoEntry(ITypeInfoProvider typeInfoProvider);
    }
}

namespace OEMFDTContainer.Runtime
{
    public partial interface IDeviceTypeInfoEntry
    {
        /// <summary>The catalogue entry of the DTM that handles this device type.</summary>
        IDtmInfoEntry DTM { get; }
    }

    /// <summary>Base of the runtime's aspect users: hands on the aspects it was created with.</summary>
    public partial class BaseAspects : IBaseAspects
    {
        private readonly IBaseAspects _aspects;


        protected BaseAspects()
        {
        }

        protected BaseAspects(IBaseAspects aspects)
        {
            _aspects = aspects;
        }

        public OEMFDTContainer.DtmRuntime.IIocContainer IocContainer => _aspects?.IocContainer;

        public IEventLoggingAspect EventLoggingAspect => (_aspects as ILoggingAspectProvider)?.EventLoggingAspect ?? (_aspects as BaseAspects)?.EventLoggingAspect;
    }
}

namespace OEMFDTContainer.DtmRuntime
{
    /// <summary>The container of an FDT 2 DTM.</summary>
    public partial interface IDtmContainerFdt2 : IDtmContainer
    {
        Fdt.Frame.IDtmProxy CreateDtmProxy(Guid ownerDtmSystemTag);
    }

    /// <summary>A channel of an FDT 2 DTM.</summary>
    public partial interface ICommChannelContainerFdt2 : ICommChannelContainer
    {
        Fdt.Frame.ICommunicationChannelProxy CreateChannelProxy(Guid childSystemTag);
    }
}
