/*
 * Provides factories named FdtXFromY, which take DTM containers and channel containers of source
 * FDT version Y and hand back what callers of version X use. Same-version factories pass the
 * container's COM objects or proxies through, and Fdt3From2 wraps FDT 2 proxies with DataMapper.
 * Fdt2From1 builds a proxy that carries only identity and data-set format, while Fdt1From2 and
 * Fdt1From3 throw NotSupportedException. Each Adapt casts the container to the interface of its
 * source version, so a container of another version fails with InvalidCastException. Initialize
 * must run before Fdt3From3's Adapt, which reads Aspects.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Frame;
using OEMFDTContainer.DtmInterop.FdtAdapter;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmInterop.FdtAdapter
{
    /// <summary>Common part of the interop factories: the source version and the aspects.</summary>
    public abstract class InteropFactoryBase : IDtmInteropFactory
    {
        /// <summary>
        /// The major FDT version of the DTMs the factory adapts (1, 2 or 3, as the derived
        /// constructors pass it); here it appears only in NoConversion's message.
        /// </summary>
        protected InteropFactoryBase(int sourceFdtVersion)
        {
            SourceFdtVersion = sourceFdtVersion;
        }

        public int SourceFdtVersion { get; }

        /// <summary>
        /// Stays null until Initialize sets it.
        /// </summary>
        protected IBaseAspects Aspects { get; private set; }

        public void Initialize(IBaseAspects baseAspects)
        {
            Aspects = baseAspects;
        }

        /// <summary>Same-version replacements keep the data set; across versions no conversion exists.</summary>
        public virtual bool ValidateReplaceOnDatasetFormat(ITypeInfoProvider oldType, ITypeInfoProvider newType, out string errorMessage)
        {
            // FdtMajor classifies each provider by interface: ITypeInfoProviderFdt1 gives 1,
            // ITypeInfoProviderFdt3 gives 3, and anything else, null included, gives 2. An FDT 1
            // old type with an FDT 2 new type compares 1 with 2, so the replacement is refused
            // with the DTM_TOPOLOGY_FAILED text.
            var sameVersion = FdtMajor(oldType) == FdtMajor(newType);
            errorMessage = sameVersion ? string.Empty : FdtInteropResources.DTM_TOPOLOGY_FAILED;
            return sameVersion;
        }

        /// <summary>
        /// Returns the exception without throwing it, so callers write throw NoConversion(...).
        /// With Fdt1From2 and "a DTM", for example, the message reads "No conversion of a DTM from
        /// FDT 2 exists in DtmInteropFactoryFdt1From2."
        /// </summary>
        protected NotSupportedException NoConversion(string what)
        {
            return new NotSupportedException(string.Format("No conversion of {0} from FDT {1} exists in {2}.", what, SourceFdtVersion, GetType().Name));
        }

        /// <summary>
        /// The Fdt1 check runs first, so a provider that implements both the Fdt1 and Fdt3
        /// interfaces counts as 1.
        /// </summary>
        private static int FdtMajor(ITypeInfoProvider typeInfo) =>
            typeInfo is ITypeInfoProviderFdt1 ? 1 : typeInfo is ITypeInfoProviderFdt3 ? 3 : 2;
    }

    /// <summary>An FDT 3 channel handed to FDT 3 callers as a channel proxy.</summary>
    internal sealed class ChannelProxy : ICommunicationChannelProxy
    {
        private readonly ICommunicationChannel _channel;

        public ChannelProxy(ICommunicationChannel channel)
        {
            _channel = channel;
        }

        /// <summary>
        /// The members read through to the wrapped channel on every access rather than keeping
        /// copies.
        /// </summary>
        public ICommunication Communication => _channel.Communication;

        public ISubscription Subscription => _channel.Subscription;

        public IScanning Scanning => _channel.Scanning;

        /// <summary>
        /// A null protocol array becomes an empty list, and each read builds a new list.
        /// </summary>
        public FdtList<BusCategory> SupportedProtocols => new FdtList<BusCategory>(_channel.SupportedProtocols ?? new BusCategory[0]);
    }
}

namespace OEMFDTContainer.DtmRuntime.Fdt1
{
    /// <summary>FDT 1.2 DTMs for FDT 1.2 callers: the COM objects are handed through.</summary>
    public sealed class DtmInteropFactoryFdt1From1 : InteropFactoryBase, IDtmInteropFactoryFdt1
    {
        public DtmInteropFactoryFdt1From1() : base(1)
        {
        }

        /// <summary>
        /// Hands the container's FDT 1.2 DTM object itself to the caller.
        /// </summary>
        public Jigfdt.Fdt100.IDtm Adapt(IDtmContainer dtmContainer, Guid ownerDtmSystemTag) => ((IDtmContainerFdt1)dtmContainer).Fdt12XDtmObject;

        public Jigfdt.Fdt100.IFdtCommunication Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag) =>
            ((ICommChannelContainerFdt1)commChannelContainer).Fdt1CommunicationChannel;
    }
}

namespace OEMFDTContainer.DtmRuntime.Fdt2
{
    /// <summary>FDT 2 DTMs for FDT 2 callers: the containers' own proxies are handed through.</summary>
    public sealed class DtmInteropFactoryFdt2From2 : InteropFactoryBase, IDtmInteropFactoryFdt2
    {
        public DtmInteropFactoryFdt2From2() : base(2)
        {
        }

        /// <summary>
        /// The FDT 2 container creates the proxy for the owner's system tag.
        /// </summary>
        public IDtmProxy Adapt(IEventDispatcherFdt2 eventDispatcher, IDtmContainer dtmContainer, Guid ownerDtmSystemTag) =>
            ((IDtmContainerFdt2)dtmContainer).CreateDtmProxy(ownerDtmSystemTag);

        public ICommunicationChannelProxy Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag) =>
            ((ICommChannelContainerFdt2)commChannelContainer).CreateChannelProxy(childSystemTag);

        public TypeInfo GetTypeInfo(IDtmContainer dtmContainer) => ((ITypeInfoProviderFdt2)dtmContainer.DtmDeviceTypeInfo).Fdt2TypeInfo;
    }
}

namespace OEMFDTContainer.DtmRuntime.Fdt3
{
    /// <summary>FDT 3 DTMs for FDT 3 callers: the engine's FDT 3 proxy and the container's channel.</summary>
    public sealed class DtmInteropFactoryFdt3From3 : InteropFactoryBase, IDtmInteropFactoryFdt3
    {
        public DtmInteropFactoryFdt3From3() : base(3)
        {
        }

        /// <summary>
        /// Resolves the runtime factory from the IoC container of Aspects on every call, so
        /// Initialize must have run first.
        /// </summary>
        public IDtmProxy Adapt(IEventDispatcherFdt3 eventDispatcher, IDtmContainer dtmContainer, Guid ownerDtmSystemTag) =>
            Aspects.IocContainer.Resolve<IDtmRuntimeFactoryFdt3>().CreateDtmProxy((IDtmContainerFdt3)dtmContainer, ownerDtmSystemTag);

        /// <summary>
        /// The FDT 3 channel is wrapped in ChannelProxy, which presents it as a channel proxy.
        /// </summary>
        public ICommunicationChannelProxy Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag) =>
            new ChannelProxy(((ICommChannelContainerFdt3)commChannelContainer).Fdt3CommunicationChannel);

        public TypeInfo GetTypeInfo(IDtmContainer dtmContainer) => ((ITypeInfoProviderFdt3)dtmContainer.DtmDeviceTypeInfo).Fdt3TypeInfo;
    }
}

namespace OEMFDTContainer.DtmInterop.Fdt2From1
{
    /// <summary>
    /// FDT 1.2 DTMs for FDT 2 callers (034 chains FDT 3 callers through it): the DTM's identity and
    /// type information are mapped; its data access has no FDT 2 conversion here.
    /// </summary>
    public sealed class DtmInteropFactoryFdt2From1 : InteropFactoryBase, IDtmInteropFactoryFdt2
    {
        public DtmInteropFactoryFdt2From1() : base(1)
        {
        }

        /// <summary>
        /// The type info is computed once here and stays fixed for the proxy's lifetime.
        /// </summary>
        public IDtmProxy Adapt(IEventDispatcherFdt2 eventDispatcher, IDtmContainer dtmContainer, Guid ownerDtmSystemTag) =>
            new Fdt1DtmProxy((IDtmContainerFdt1)dtmContainer, GetTypeInfo(dtmContainer));

        public ICommunicationChannelProxy Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag) => throw NoConversion("an FDT 1.2 channel");

        public TypeInfo GetTypeInfo(IDtmContainer dtmContainer)
        {
            // Throws InvalidCastException unless the device type info is an FDT 1 provider.
            var typeInfo = (ITypeInfoProviderFdt1)dtmContainer.DtmDeviceTypeInfo;
            // Only the used data-set format is filled in; every other TypeInfo member keeps its
            // default.
            return new TypeInfo { DatasetFormats = new DatasetFormats { Used = typeInfo.CurrentDataSetFormat } };
        }

        /// <summary>
        /// Reads system tag and GUI label live from the container; every data-access member and
        /// role access returns null, so callers must check for null.
        /// </summary>
        private sealed class Fdt1DtmProxy : IDtmProxy
        {
            private readonly IDtmContainerFdt1 _container;

            public Fdt1DtmProxy(IDtmContainerFdt1 container, TypeInfo typeInfo)
            {
                _container = container;
                DtmType = typeInfo;
            }

            public Guid DtmSystemTag => _container.SystemTag;

            public string DtmSystemGuiLabel => _container.GetDtmTag();

            public TypeInfo DtmType { get; }

            public Fdt.Dtm.DataAccess.IInstanceData InstanceData => null;

            public Fdt.Dtm.DataAccess.IDeviceData DeviceData => null;

            public Fdt.Dtm.Network.INetworkData NetworkData => null;

            public Fdt.Dtm.IO.IProcessData ProcessData => null;

            public IHardwareInformation HardwareInformation => null;

            public IComparison Comparison => null;

            public IReporting Reporting => null;

            public IPorts Ports => null;

            public IDtmMessaging DtmMessaging => null;

            public IDtmProxyRoleAccess GetDtmProxyRoleAccess(Guid roleId) => null;
        }
    }
}

namespace OEMFDTContainer.DtmInterop.Fdt1From2
{
    /// <summary>FDT 2 DTMs for FDT 1.2 callers: registered, but no conversion exists.</summary>
    public sealed class DtmInteropFactoryFdt1From2 : InteropFactoryBase, IDtmInteropFactoryFdt1
    {
        public DtmInteropFactoryFdt1From2() : base(2)
        {
        }

        /// <summary>
        /// Always throws; the message names FDT 2 as the source version.
        /// </summary>
        public Jigfdt.Fdt100.IDtm Adapt(IDtmContainer dtmContainer, Guid ownerDtmSystemTag) => throw NoConversion("a DTM");

        public Jigfdt.Fdt100.IFdtCommunication Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag) => throw NoConversion("a channel");
    }
}

namespace OEMFDTContainer.DtmInterop.Fdt1From3
{
    /// <summary>FDT 3 DTMs for FDT 1.2 callers: registered, but no conversion exists.</summary>
    public sealed class DtmInteropFactoryFdt1From3 : InteropFactoryBase, IDtmInteropFactoryFdt1
    {
        public DtmInteropFactoryFdt1From3() : base(3)
        {
        }

        /// <summary>
        /// Always throws; the message names FDT 3 as the source version.
        /// </summary>
        public Jigfdt.Fdt100.IDtm Adapt(IDtmContainer dtmContainer, Guid ownerDtmSystemTag) => throw NoConversion("a DTM");

        public Jigfdt.Fdt100.IFdtCommunication Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag) => throw NoConversion("a channel");
    }
}

namespace OEMFDTContainer.DtmInterop.Fdt3From2
{
    /// <summary>FDT 2 DTMs for FDT 3 callers: the FDT 2 proxies are mapped by DataMapper.</summary>
    public sealed class DtmInteropFactoryFdt3From2 : InteropFactoryBase, IDtmInteropFactoryFdt3
    {
        public DtmInteropFactoryFdt3From2() : base(2)
        {
        }

        /// <summary>
        /// If the FDT 2 proxy already implements the FDT 3 interface, it is handed through
        /// unchanged; otherwise each member call is forwarded by name.
        /// </summary>
        public IDtmProxy Adapt(IEventDispatcherFdt3 eventDispatcher, IDtmContainer dtmContainer, Guid ownerDtmSystemTag) =>
            DataMapper.Adapt<IDtmProxy>(((IDtmContainerFdt2)dtmContainer).CreateDtmProxy(ownerDtmSystemTag));

        public ICommunicationChannelProxy Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag) =>
            DataMapper.Adapt<ICommunicationChannelProxy>(((ICommChannelContainerFdt2)commChannelContainer).CreateChannelProxy(childSystemTag));

        /// <summary>
        /// Copies the FDT 2 type info property by property into a new FDT 3 TypeInfo, mapping
        /// nested values the same way.
        /// </summary>
        public TypeInfo GetTypeInfo(IDtmContainer dtmContainer) => DataMapper.DataMap<TypeInfo>(((ITypeInfoProviderFdt2)dtmContainer.DtmDeviceTypeInfo).Fdt2TypeInfo);
    }
}
