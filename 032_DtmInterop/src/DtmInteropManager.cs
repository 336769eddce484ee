/*
 * Adapts DTMs and communication channels between FDT major versions 1, 2 and 3, and maps bus
 * protocol GUIDs to transformer assemblies listed in the FDT registry. The constructor builds one
 * factory registry per output FDT version. Each adapt or type-info call picks a factory from that
 * registry by the container's own major version. It also loads the transformer loaders once, and
 * every schema-transformer lookup and protocol check later searches them. Protocol negotiation
 * intersects a DTM's declared protocols with the host's supported list, falling back from required
 * to parent-channel to supported protocols.
 */
using System;
using System.Globalization;
using System.Linq;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.DtmRuntime.Registration;
using OEMFDTContainer.Runtime.Utilities.Fdt2;
using Fdt.Transformers;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.DtmInterop;
using OEMFDTContainer.DtmInterop.Fdt1From2;
using OEMFDTContainer.DtmInterop.Fdt2From1;
using OEMFDTContainer.DtmRuntime.Fdt2;
using OEMFDTContainer.DtmInterop.Fdt2From3;
using OEMFDTContainer.DtmInterop.Fdt3From2;
using OEMFDTContainer.DtmRuntime.Fdt3;
using OEMFDTContainer.DtmInterop.Fdt1From3;
using OEMFDTContainer.DtmInterop.Fdt3From1;
using System.Collections.Generic;
using Fdt.Dtm;
using OEMFDTContainer.DtmRuntime.Fdt1;

internal sealed partial class DtmInteropManager : RuntimeAspectBase, IDtmInteropManager, IDtmInteropManagerFdt1, IDtmInteropManagerFdt2, IDtmInteropManagerFdt3
{
    private readonly IDtmRuntimeProject _project;
    /// <summary>
    /// Each registry holds factories that produce objects for one FDT version; GetFactory picks one
    /// by the factory's SourceFdtVersion.
    /// </summary>
    private readonly InteropFactoryRegistry<IDtmInteropFactoryFdt2> _fdt2Factories;
    private readonly InteropFactoryRegistry<IDtmInteropFactoryFdt3> _fdt3Factories;
    /// <summary>
    /// Not readonly because RegisterSupportedProtocols fills it from the constructor; it holds one
    /// loader per distinct transformer assembly.
    /// </summary>
    private List<TransformerAssemblyLoader> _transformerLoaders;
    private readonly IReadOnlyCollection<BusProtocol> _supportedProtocols;

    public DtmInteropManager(IBaseAspects aspects, IDtmRuntimeProject project)
        : base(aspects)
    {
        _project = project;
        // The manager registers itself in the IoC container before any factory is created and
        // initialized with these aspects.
        base.IocContainer.RegisterInstance<IDtmInteropManager>(this, false);

        this._fdt1Factories = new InteropFactoryRegistry<IDtmInteropFactoryFdt1>(this);
        this._fdt1Factories.RegisterFactory(typeof(DtmInteropFactoryFdt1From2));
        this._fdt1Factories.RegisterFactory(typeof(DtmInteropFactoryFdt1From1));

        this._fdt2Factories = new InteropFactoryRegistry<IDtmInteropFactoryFdt2>(this);
        this._fdt2Factories.RegisterFactory(typeof(DtmInteropFactoryFdt2From1));
        this._fdt2Factories.RegisterFactory(typeof(DtmInteropFactoryFdt2From3));
        this._fdt2Factories.RegisterFactory(typeof(DtmInteropFactoryFdt2From2));

        this._fdt3Factories = new InteropFactoryRegistry<IDtmInteropFactoryFdt3>(this);
        this._fdt3Factories.RegisterFactory(typeof(DtmInteropFactoryFdt3From2));
        this._fdt3Factories.RegisterFactory(typeof(DtmInteropFactoryFdt3From3));

        // This must run before any LookupDtmProtocol call, because it creates and fills
        // _transformerLoaders.
        this._supportedProtocols = RegisterSupportedProtocols();

        // These two factories are appended after all others in their registries, so an earlier
        // factory reporting the same source version takes precedence.
        this._fdt1Factories.RegisterFactory(typeof(DtmInteropFactoryFdt1From3));
        this._fdt3Factories.RegisterFactory(typeof(DtmInteropFactoryFdt3From1));
    }

    public IReadOnlyCollection<BusProtocol> SupportedProtocols
    {
        get { return _supportedProtocols; }
    }

    public DtmParameterSchemaTransformer GetDtmParameterSchemaTransformer(Guid profile)
    {
        // Throws FdtInteropException when no loaded transformer assembly lists this profile.
        return LookupDtmProtocol(profile).CreateParameterSchemaTransformer();
    }

    public DeviceTypeInfo CreateDeviceTypeInfo(string data)
    {
        var transformer = new DtmTypeTransformer();
        try
        {
            return transformer.CreateDeviceTypeInfo(data);
        }
        catch (FdtXmlTransformationException ex)
        {
            // Only XML transformation failures are wrapped; other exceptions from the transformer
            // propagate unchanged.
            throw new RuntimeFrameException(this, @"Failed during validation of the DTM info. FDT transformation error.", ex);
        }
    }

    public FdtChannelParameterSchemaTransformer GetFdtChannelParameterSchemaTransformer(Guid profile)
    {
        return LookupDtmProtocol(profile).CreateChannelParameterSchemaTransformer();
    }

    public FdtCommunicationSchemaTransformer GetFdtCommunicationSchemaTransformer(Guid profile)
    {
        return LookupDtmProtocol(profile).CreateCommunicationSchemaTransformer();
    }

    public bool IsProtocolSupported(Guid guid)
    {
        // Passing false makes an unknown GUID yield null instead of throwing.
        var dtmProtocol = LookupDtmProtocol(guid, false);
        return dtmProtocol != null;
    }

    public bool IsSameTransformer(Guid profile, Guid otherProfile)
    {
        var dtmProtocol = LookupDtmProtocol(profile, false);
        if (dtmProtocol == null)
        {
            return false;
        }

        // True when both profiles are served by the same transformer loader, for example when one
        // assembly listed both protocol ids.
        return dtmProtocol.GetProtocolIds().Contains(otherProfile);
    }

    public IReadOnlyCollection<BusProtocol> GetInteroperableProtocol(Guid sourceDtmId, Guid parentDtmId)
    {
        var requiredProtocols = new List<BusProtocol>();

        // Negotiation tries three sources in order and stops at the first that yields any match
        // with the host's protocols: the source's required protocols, then the parent channel's
        // protocols, then the source's supported protocols.
        var sourceDtmListItem = _project.RuntimeDtmList[sourceDtmId];
        var sourceDtmTypeInfo = ((IDTMListItem)sourceDtmListItem).DTMTypeInfo;

        var sourceProtocols = sourceDtmTypeInfo.RequiredProtocols;
        if (sourceProtocols != null && sourceProtocols.Any())
        {
            requiredProtocols.AddRange(Fdt2DatatypeHelper.GetMatches(sourceProtocols, this.SupportedProtocols));
        }

        if (requiredProtocols.Count == 0 && parentDtmId != Guid.Empty)
        {
            var parentNode = ((IFrameProject)_project).Topology.AllNodes[GuidConverter.GuidToString(parentDtmId)];
            var sourceDtmKey = GuidConverter.GuidToString(sourceDtmId);
            // The parent's channel is consulted only when the topology lists the source key among
            // the parent node's ParentNodes.
            if (parentNode.ParentNodes.Contains(sourceDtmKey))
            {
                var channelId = parentNode.GetCommChannelID(sourceDtmKey);
                // The parent DTM is opened only to read its channel infos and is disposed when the
                // using block ends.
                using (var parentDtm = ((IDTMListItem)_project.RuntimeDtmList[parentDtmId]).OpenDTM())
                {
                    var channelItem = parentDtm.CommChannelInfos.FirstOrDefault(channel => channel.Id == channelId);
                    var parentProtocols = channelItem == null ? null : channelItem.SupportedProtocols;
                    if (parentProtocols != null)
                    {
                        requiredProtocols.AddRange(Fdt2DatatypeHelper.GetMatches(parentProtocols, this.SupportedProtocols));
                    }
                }
            }
        }

        var supportedProtocols = sourceDtmTypeInfo.SupportedProtocols;
        if (requiredProtocols.Count == 0 && supportedProtocols != null)
        {
            requiredProtocols.AddRange(Fdt2DatatypeHelper.GetMatches(supportedProtocols, this.SupportedProtocols));
        }

        // The result can be empty when no stage matched; it is never null.
        return requiredProtocols.AsReadOnly();
    }

    public IReadOnlyCollection<BusProtocol> GetInteroperableProtocol(ICommChannelContainer parentChannelContainer, Guid sourceDtmId)
    {
        var node = _project.RuntimeDtmList[sourceDtmId];
        var dtm = ((IDTMListItem)node).DTMTypeInfo;
        var childProtocols = dtm.RequiredProtocols;
        // Unlike the other overload this has no fallback: the result is the child's required
        // protocols intersected with the parent channel's protocols, then with the host's
        // protocols, or null at the first missing step.
        if (childProtocols == null)
        {
            return null;
        }
        var interopChildProtocols = Fdt2DatatypeHelper.GetMatches(childProtocols, parentChannelContainer.SupportedProtocols);
        if (interopChildProtocols == null)
        {
            return null;
        }
        var interopHostProtocols = Fdt2DatatypeHelper.GetMatches(interopChildProtocols, this.SupportedProtocols);
        if (interopHostProtocols == null)
        {
            return null;
        }

        return interopHostProtocols.ToArray();
    }

    public bool ValidateReplaceOnDatasetFormat(ITypeInfoProvider aSource, ITypeInfoProvider aTarget, out string aFailureInfo)
    {
        var sourceFdtVersion = FdtVersions.GetMajor(aSource);
        var targetFdtVersion = FdtVersions.GetMajor(aTarget);

        // The registry is chosen by the target's major version and the factory inside it by the
        // source's major version, for example target 3 and source 2 gives
        // _fdt3Factories.GetFactory(2).
        return FindInteropFactory(targetFdtVersion, sourceFdtVersion).ValidateReplaceOnDatasetFormat(aSource, aTarget, out aFailureInfo);
    }

    public Jigfdt.Fdt100.IDtm GetFdt1Dtm(IDtmContainer container, Guid protocol)
    {
        // The result is an FDT 1.x DTM interface regardless of the container's own version; the
        // container's major version only selects the adapting factory.
        return _fdt1Factories.GetFactory(FdtVersions.GetMajor(container)).Adapt(container, protocol);
    }

    public Jigfdt.Fdt100.IFdtCommunication GetFdt1Channel(ICommChannelContainer container, Guid profile)
    {
        if (container == null)
        {
            return null;
        }
        return _fdt1Factories.GetFactory(FdtVersions.GetMajor(container)).Adapt(container, profile);
    }

    public Fdt.Frame.ICommunicationChannelProxy GetFdt2Channel(ICommChannelContainer container, Guid protocol)
    {
        if (container == null)
        {
            return null;
        }
        return _fdt2Factories.GetFactory(FdtVersions.GetMajor(container)).Adapt(container, protocol);
    }

    public Fdt.Dtm.TypeInfo GetFdt2TypeInfo(Guid pluginId)
    {
        // The DTM is loaded only for the duration of the call; the holder is disposed after the
        // type info has been built.
        using (var holder = base.IocContainer.Resolve<IDtmContainerManager>().LoadDtm(pluginId))
        {
            var container = holder.DtmContainer;
            return _fdt2Factories.GetFactory(FdtVersions.GetMajor(container)).GetTypeInfo(container);
        }
    }

    public Fdt.Frame.ICommunicationChannelProxy GetFdt3Channel(ICommChannelContainer container, Guid profile)
    {
        if (container == null)
        {
            return null;
        }
        return _fdt3Factories.GetFactory(FdtVersions.GetMajor(container)).Adapt(container, profile);
    }

    public Fdt.Dtm.TypeInfo GetFdt3TypeInfo(Guid pluginId)
    {
        using (var holder = base.IocContainer.Resolve<IDtmContainerManager>().LoadDtm(pluginId))
        {
            var container = holder.DtmContainer;
            return _fdt3Factories.GetFactory(FdtVersions.GetMajor(container)).GetTypeInfo(container);
        }
    }

    /// <summary>
    /// sourceFdt selects the registry and targetFdt is matched against SourceFdtVersion inside it;
    /// GetFactory may return null when no factory matches, while an unknown sourceFdt such as 4
    /// throws.
    /// </summary>
    public IDtmInteropFactory FindInteropFactory(int sourceFdt, int targetFdt)
    {
        switch (sourceFdt)
        {
            case 1:
                return this._fdt1Factories.GetFactory(targetFdt);
            case 2:
                return this._fdt2Factories.GetFactory(targetFdt);
            case 3:
                return this._fdt3Factories.GetFactory(targetFdt);
            default:
                throw new NotImplementedException(string.Format(@"FDT version '{0}' not supported as DTM container.", sourceFdt));
        }
    }

    private IReadOnlyCollection<BusProtocol> RegisterSupportedProtocols()
    {
        this._transformerLoaders = new List<TransformerAssemblyLoader>();
        var registryReader = base.IocContainer.Resolve<IFdtRegistryReaderFdt2>();
        var result = new List<BusProtocol>();
        // With no registry reader resolved, both the loader list and the returned protocol list
        // stay empty.
        if (registryReader != null)
        {
            foreach (TransformerManifest m in registryReader.GetTransformerManifests())
            {
                // Manifests are grouped by assembly info: a manifest whose assembly already has a
                // loader only adds its protocol id. For example, three manifests where two share
                // an assembly give two loaders.
                var dtmProtocol = _transformerLoaders.FirstOrDefault(loader => Fdt2DatatypeHelper.EqualsTo(loader.GetAssemblyInfo(), m.AssemblyInfo));
                if (dtmProtocol != null)
                {
                    dtmProtocol.AddProtocolId(m.ProtocolId);
                }
                else
                {
                    _transformerLoaders.Add(new TransformerAssemblyLoader(this, m));
                }

                // One BusProtocol is added per manifest, including manifests that were merged into
                // an existing loader.
                result.Add(new BusProtocol(m.ProtocolId, null));
            }
        }
        return result.AsReadOnly();
    }

    private TransformerAssemblyLoader LookupDtmProtocol(Guid protocolId, bool throwError = true)
    {
        // The first loader listing the id wins.
        var dtmProtocol = _transformerLoaders.FirstOrDefault(loader => loader.GetProtocolIds().Contains(protocolId));

        if (dtmProtocol == null && throwError == true)
        {
            string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage09(), protocolId);
            throw new FdtInteropException(this, message);
        }

        return dtmProtocol;
    }
}
