using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Fdt.Deployment;
using Fdt.Transformers;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;

/// <summary>
/// Helper for loading the transformers from fdt 2.0 and 3.0 DTMs with fdt 1.1.
/// </summary>
internal sealed class TransformerAssemblyLoader : RuntimeAspectBase
{
    /// <summary>
    /// A .NET assembly which contains all xml to dtm transformer implementations.
    /// </summary>
    /// <remarks>
    /// This is lazy-loaded for performance reasons.
    /// </remarks>
    private Assembly _assembly;

    /// <summary>
    /// Contains the type information from the assembly containing the xml to dtm transformer implementations.
    /// </summary>
    /// <remarks>
    /// This is lazy-loaded for performance reasons.
    /// </remarks>
    private TransformerTypeAttribute _transformerType;

    /// <summary>
    /// Contains all FdtD protocol ids that could be verified given the metadata definitions in the DTM.
    /// </summary>
    private readonly List<Guid> _fdtProtocolIds;

    /// <summary>
    /// Contains the DTM assembly information.
    /// </summary>
    private readonly AssemblyInfo _assemblyInfo;

    /// <summary>
    /// Creates an instance of the <see cref="TransformerAssemblyLoader"/> class.
    /// </summary>
    /// <param name="baseAspects"></param>
    /// <param name="transformer"></param>
    public TransformerAssemblyLoader(IBaseAspects baseAspects, TransformerManifest transformer) : base(baseAspects)
    {
        // The manifest's own protocol id is always the first entry; AddProtocolId appends more,
        // duplicates included.
        _assemblyInfo = transformer.AssemblyInfo;
        _fdtProtocolIds = new List<Guid> { transformer.ProtocolId };
    }

    /// <summary>
    /// Gets the assembly information.
    /// </summary>
    /// <returns></returns>
    public AssemblyInfo GetAssemblyInfo()
    {
        return _assemblyInfo;
    }

    /// <summary>
    /// Gets all fdt protocol ids.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<Guid> GetProtocolIds()
    {
        return _fdtProtocolIds;
    }

    /// <summary>
    /// Registers an additional FDT protocol ids that could be verified given the metadata definitions in the DTM.
    /// </summary>
    /// <param name="fdtProtocolId"></param>
    public void AddProtocolId(Guid fdtProtocolId)
    {
        _fdtProtocolIds.Add(fdtProtocolId);
    }

    /// <summary>
    /// Loads the transformer assembly and type information if not not already done.
    /// </summary>
    private void EnsureTransformerAssemblyTypeAreLoaded()
    {
        // if already loaded, only get out
        if (_assembly != null && _transformerType != null)
        {
            // Both the assembly and its attribute must be set to skip loading; if an earlier call
            // threw after setting only the assembly, the next call loads again.
            return;
        }

        string loadArg;

        // bootstrapping the transformer. For FDT2/3 the strongname-Load is not possible, 
        // because they were not built via the FDTBuildAssembly and finally not GAC'ed.
        if (GetAssemblyInfo().Path != null && GetAssemblyInfo().Path.IsAbsoluteUri && GetAssemblyInfo().Path.IsFile)
        {
            // A file URI path means the transformer sits beside the DTM, so it is loaded by file
            // path instead of by strong name.
            loadArg = GetTransformerAbsoluteFilePath(GetAssemblyInfo());

            try
            {
                // LoadFrom failures of any kind are wrapped in FdtInteropException carrying the
                // path tried.
                _assembly = Assembly.LoadFrom(loadArg);
            }
            catch (Exception ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage08(), loadArg);
                throw new FdtInteropException(this, message, ex);
            }
        }
        else
        {
            // DTMs before DTM protocol v1.1
            loadArg = string.Format(CultureInfo.InvariantCulture,
                                    "{0}, Version={1}, Culture=neutral, PublicKeyToken={2}",
                                    GetAssemblyInfo().Name,
                                    GetAssemblyInfo().Version.ToString(4),
                                    GetAssemblyInfo().PublicKeyToken);

            try
            {
                _assembly = Assembly.Load(loadArg);
            }
            catch (Exception ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage07(), loadArg);
                throw new FdtInteropException(this, message, ex);
            }
        }

        try
        {
            // Only the first TransformerTypeAttribute is used; inherited attributes are not
            // searched.
            _transformerType = ArrayHelper.FirstElementOrDefault<object>(_assembly.GetCustomAttributes(typeof(TransformerTypeAttribute), false)) as TransformerTypeAttribute;
        }
        catch (Exception ex)
        {
            string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage04(), loadArg);
            throw new FdtInteropException(this, message, ex);
        }

        // should not occur
        if (_transformerType == null)
        {
            // An assembly that loads but lacks the attribute is rejected here, so the Create
            // methods can rely on _transformerType being set.
            string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage05(), loadArg);
            throw new FdtInteropException(this, message);
        }
    }

    /// <summary>
    /// Gets the absolute file path to the transformer.
    /// </summary>
    /// <param name="assemblyInfo"></param>
    /// <returns></returns>
    private string GetTransformerAbsoluteFilePath(AssemblyInfo assemblyInfo)
    {
        string path = assemblyInfo.Path.LocalPath;
        string name = assemblyInfo.Name;
        // Path holds the directory and Name the file name, with or without its extension.
        string file = Path.Combine(path, name);

        // Case-insensitive check: "Foo.DLL" is kept as is, while "Foo" becomes "Foo.dll".
        if (string.Compare(Path.GetExtension(file), ".dll", true, CultureInfo.InvariantCulture) != 0)
        {
            file += ".dll";
        }

        // Checked before loading so a missing file gets its own message naming the full path.
        if (!File.Exists(file))
        {
            string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage06(), file);
            throw new FdtInteropException(this, message);
        }

        return file;
    }

    /// <summary>
    /// Creates a new instance of the Fdt1(dtm-to}xml.Transformer.
    /// </summary>
    /// <returns></returns>
    public DtmParameterSchemaTransformer CreateParameterSchemaTransformer()
    {
        EnsureTransformerAssemblyTypeAreLoaded();

        try
        {
            // A null transformer type in the attribute makes CreateInstance throw; the catch then
            // reports "?" as the type name.
            return (DtmParameterSchemaTransformer)Activator.CreateInstance(_transformerType.DtmParameterSchemaTransformerType);
        }
        catch (Exception ex)
        {
            string typeName = _transformerType.DtmParameterSchemaTransformerType != null ? _transformerType.DtmParameterSchemaTransformerType.FullName : "?";
            string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage01(), _assembly.CodeBase, typeName);
            throw new FdtInteropException(this, message, ex);
        }
    }

    public FdtChannelParameterSchemaTransformer CreateChannelParameterSchemaTransformer()
    {
        // Loading happens on first use of any Create method and is shared by the others
        // afterwards.
        EnsureTransformerAssemblyTypeAreLoaded();

        try
        {
            return (FdtChannelParameterSchemaTransformer) Activator.CreateInstance(_transformerType.FdtChannelParameterSchemaTransformerType);
        }
        catch (Exception ex)
        {
            string typeName = _transformerType.FdtChannelParameterSchemaTransformerType != null ? _transformerType.FdtChannelParameterSchemaTransformerType.FullName : "?";
            string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage02(), _assembly.CodeBase, typeName);
            throw new FdtInteropException(this, message, ex);
        }
    }

    /// <summary>
    /// Creates a new instance of the Fdt1(dtm-to}xml.Transformer.
    /// </summary>
    /// <returns></returns>
    public FdtCommunicationSchemaTransformer CreateCommunicationSchemaTransformer()
    {
        EnsureTransformerAssemblyTypeAreLoaded();

        try
        {
            return (FdtCommunicationSchemaTransformer) Activator.CreateInstance(_transformerType.FdtCommunicationSchemaTransformerType);
        }
        catch (Exception ex)
        {
            string typeName = _transformerType.FdtCommunicationSchemaTransformerType != null ? _transformerType.FdtCommunicationSchemaTransformerType.FullName : "?";
            string message = string.Format(CultureInfo.InvariantCulture, LocalizedMessages.GetMessage03(), _assembly.CodeBase, typeName);
            throw new FdtInteropException(this, message, ex);
        }
    }
}
