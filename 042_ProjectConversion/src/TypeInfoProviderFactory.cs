using System;
using OEMFDTContainer.Runtime;
using V320 = OEMFDTContainer.Runtime.Persistence.Version320.TypeInfoProviders;
using V310 = OEMFDTContainer.Runtime.Persistence.Version310.TypeInfoProviders;
using V300 = OEMFDTContainer.Runtime.Persistence.Version300.TypeInfoProviders;

/// <summary>
/// Builds current type info providers from the 300, 310 and 320 persisted forms, using the FDT
/// 1.2.x factory or the FDT 2.x factory of the runtime frame as the stored kind requires.
/// </summary>
internal sealed class TypeInfoProviderFactory
{
    private readonly IRuntimeFrame _runtimeFrame;

    /// <summary>
    /// Constructor.
    /// </summary>
    public TypeInfoProviderFactory(IRuntimeFrame runtimeFrame)
    {
        _runtimeFrame = runtimeFrame;
    }

    /// <summary>
    /// Converts a type info provider of version 320 into an todays type reporesentation.
    /// </summary>
    public ITypeInfoProvider ConvertTypeInfoProvider(V320.TypeInfoProvider version320TypeInfoProvider)
    {
        // Dispatch goes by the runtime type of the stored object; any other subclass raises
        // NotSupportedException naming that type, and a null argument fails at GetType.
        if (version320TypeInfoProvider is V320.Fdt12xTypeInfoProvider fdt12XProvider)
        {
            return ConvertTypeInfoProvider(fdt12XProvider);
        }
        else if (version320TypeInfoProvider is V320.Fdt2TypeInfoProvider fdt2Provider)
        {
            return ConvertTypeInfoProvider(fdt2Provider);
        }

        throw new NotSupportedException(string.Format(Properties.Backup.ErrorMessageTypeInfoProviderConversion, version320TypeInfoProvider.GetType()));
    }

    /// <summary>
    /// Converts a type info provider of version 310 into an todays type reporesentation.
    /// </summary>
    public ITypeInfoProvider ConvertTypeInfoProvider(V310.TypeInfoProvider version310TypeInfoProvider)
    {
        if (version310TypeInfoProvider is V310.Fdt12xTypeInfoProvider fdt12XProvider)
        {
            return ConvertTypeInfoProvider(fdt12XProvider);
        }
        else if (version310TypeInfoProvider is V310.Fdt2TypeInfoProvider fdt2Provider)
        {
            return ConvertTypeInfoProvider(fdt2Provider);
        }

        throw new NotSupportedException(string.Format(Properties.Backup.ErrorMessageTypeInfoProviderConversion, version310TypeInfoProvider.GetType()));
    }

    /// <summary>
    /// Converts the given fdt 1.2.x type info prvider.
    /// </summary>
    public ITypeInfoProviderFdt1 ConvertTypeInfoProvider(V310.Fdt12xTypeInfoProvider version310TypeInfoProvider)
    {
        // Create new Fdt 1.2.x type info provider
        var provider = (ITypeInfoProviderFdt1)((IRuntimeFrameFdt1)_runtimeFrame).RuntimeFactoryFdt1.CreateTypeInfoProvider(TopologyNodeTypeMapper.ConvertDtmType(version310TypeInfoProvider.DTMType), version310TypeInfoProvider.DtmProgId, version310TypeInfoProvider.XmlDeviceTypeInfo, version310TypeInfoProvider.SupportedFDTVersion);

        // Return converted data
        return provider;
    }

    /// <summary>
    /// Converts the given fdt 2.x type info prvider.
    /// </summary>
    public ITypeInfoProviderFdt2 ConvertTypeInfoProvider(V310.Fdt2TypeInfoProvider version310TypeInfoProvider)
    {
        // Create new Fdt 2.x type info provider
        var provider = (ITypeInfoProviderFdt2)((IRuntimeFrameFdt2)_runtimeFrame).RuntimeFactoryFdt2.CreateTypeInfoProvider(version310TypeInfoProvider.Fdt2TypeInfo, null);

        // Return converted data
        return provider;
    }

    /// <summary>
    /// Converts the given fdt 1.2.x type info prvider.
    /// </summary>
    public ITypeInfoProviderFdt1 ConvertTypeInfoProvider(V320.Fdt12xTypeInfoProvider version320TypeInfoProvider)
    {
        // Create new Fdt 1.2.x type info provider
        var provider = (ITypeInfoProviderFdt1)((IRuntimeFrameFdt1)_runtimeFrame).RuntimeFactoryFdt1.CreateTypeInfoProvider(TopologyNodeTypeMapper.ConvertDtmType(version320TypeInfoProvider.DTMType), version320TypeInfoProvider.DtmProgId, version320TypeInfoProvider.XmlDeviceTypeInfo, version320TypeInfoProvider.SupportedFDTVersion);

        // Return converted data
        return provider;
    }

    /// <summary>
    /// Converts the given fdt 2.x type info prvider.
    /// </summary>
    public ITypeInfoProviderFdt2 ConvertTypeInfoProvider(V320.Fdt2TypeInfoProvider version320TypeInfoProvider)
    {
        // Create new Fdt 2.x type info provider
        var provider = (ITypeInfoProviderFdt2)((IRuntimeFrameFdt2)_runtimeFrame).RuntimeFactoryFdt2.CreateTypeInfoProvider(version320TypeInfoProvider.Fdt2TypeInfo, null);

        return provider;
    }

    /// <summary>
    /// Converts a type info provider of version 300 into an todays type reporesentation.
    /// </summary>
    public ITypeInfoProvider ConvertTypeInfoProvider(V300.TypeInfoProvider version300TypeInfoProvider)
    {
        // The 300 classes spell their 1.2.x type as Fdt12XTypeInfoProvider, unlike
        // Fdt12xTypeInfoProvider in 310 and 320, so each version needs its own overloads.
        if (version300TypeInfoProvider is V300.Fdt12XTypeInfoProvider fdt12XProvider)
        {
            return ConvertTypeInfoProvider(fdt12XProvider);
        }
        else if (version300TypeInfoProvider is V300.Fdt2TypeInfoProvider fdt2Provider)
        {
            return ConvertTypeInfoProvider(fdt2Provider);
        }

        throw new NotSupportedException(string.Format(Properties.Backup.ErrorMessageTypeInfoProviderConversion, version300TypeInfoProvider.GetType()));
    }

    /// <summary>
    /// Converts the given fdt 1.2.x type info prvider.
    /// </summary>
    public ITypeInfoProviderFdt1 ConvertTypeInfoProvider(V300.Fdt12XTypeInfoProvider version300TypeInfoProvider)
    {
        // Create new Fdt 1.2.x type info provider
        var provider = (ITypeInfoProviderFdt1)((IRuntimeFrameFdt1)_runtimeFrame).RuntimeFactoryFdt1.CreateTypeInfoProvider(TopologyNodeTypeMapper.ConvertDtmType(version300TypeInfoProvider.DtmType), 
                                                                                                      version300TypeInfoProvider.DtmProgId, 
                                                                                                      version300TypeInfoProvider.XmlDeviceTypeInfo,
                                                                                                      version300TypeInfoProvider.SupportedFdtVersion);

        // Return converted data
        return provider;
    }

    /// <summary>
    /// Converts the given fdt 2.x type info prvider.
    /// </summary>
    public ITypeInfoProviderFdt2 ConvertTypeInfoProvider(V300.Fdt2TypeInfoProvider version300TypeInfoProvider)
    {
        // Create new Fdt 2.x type info provider
        var provider = (ITypeInfoProviderFdt2)((IRuntimeFrameFdt2)_runtimeFrame).RuntimeFactoryFdt2.CreateTypeInfoProvider(version300TypeInfoProvider.TypeInfo, null);

        // Return converted data
        return provider;
    }

    /// <summary>
    /// The live type information for a 3.1.x stored provider.
    /// </summary>
    public ITypeInfoProvider GetVersion32DeviceTypeInfoFromVersion31x(V310.TypeInfoProvider version31XTypeInfoProvider)
    {
        return ConvertTypeInfoProvider(version31XTypeInfoProvider);
    }

    /// <summary>
    /// The live type information for a 3.2.0 stored provider.
    /// </summary>
    public ITypeInfoProvider CreateTypeInfoProvider(V320.TypeInfoProvider version320TypeInfoProvider)
    {
        return ConvertTypeInfoProvider(version320TypeInfoProvider);
    }
}
