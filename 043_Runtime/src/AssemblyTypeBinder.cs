using System;
using System.Reflection;
using OEMFDTContainer.Runtime.Persistence.Version2x.Internal;
using Fdt;

/// <summary>
/// This class is used to limit the types which are allowed to be deserializable.
/// It maps the bus protocol info types and resolves other types of the runtime frame from this assembly.
/// </summary>
internal sealed class AssemblyTypeBinder : WhiteListTypeBinderBase
{
    public AssemblyTypeBinder()
    {
    }

    /// <summary>
    /// Cached once, so frame types resolve from the assembly containing this binder.
    /// </summary>
    private static readonly Assembly s_assemblySelf = Assembly.GetExecutingAssembly();

    protected override Type BindToTypeUnsafe(string assemblyName, string typeName)
    {
        Type resolvedType;

        // Prefix match ignoring case, so any assembly name starting with the runtime frame
        // namespace is resolved from this assembly.
        if (assemblyName.StartsWith(Global.FdtContainerNamespace_RuntimeFrame, StringComparison.OrdinalIgnoreCase))
        {
            // The two bus protocol info names are stored without a namespace; the nested type uses
            // the "+" separator.
            if (typeName == "BusProtocolInfo")
                resolvedType = typeof(BusProtocolInfo);
            else if (typeName == "BusProtocolInfo+PhysicalLayerInfo")
                resolvedType = typeof(BusProtocolInfo.PhysicalLayerInfo);
            else
                resolvedType = s_assemblySelf.GetType(typeName);
        }
        else
        {
            // Other assemblies resolve normally; null comes back if the type cannot be found.
            resolvedType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        }

        return resolvedType;
    }
}
