/*
 * Binds serialized type names to types for deserialization. A few names, decoded when the lookup
 * is first used, map directly to runtime types. Every other name is resolved from its
 * assembly-qualified form. The constructor registers whitelist entries for the assemblies of
 * string and StringCollection and for the runtime frame's data contract namespace.
 */
using System;
using System.Collections.Generic;
using OEMFDTContainer.Runtime.Persistence.Version2x.TypeBinders;
using Fdt;

/// <summary>
/// This class is used to limit the types which are allowed to be deserializable.
/// It contains a type mapper for types which are known under other names.
/// </summary>
internal sealed class WhitelistTypeBinder : TypeBinderBase
{
    public WhitelistTypeBinder()
        : base()
    {
        this.AddToWhiteList(typeof(string).Assembly, true, false);
        this.AddToWhiteList(typeof(System.Collections.Specialized.StringCollection).Assembly, true, false);
        this.AddToWhiteList(Global.FdtContainerNamespace_RuntimeFrame, Global.FdtContainerNamespace_RuntimeFrame + ".DataContracts.Internal.FDTClasses", true);
    }

    private static class KnownTypeLookup
    {
        private static readonly object s_SyncSlimObject = new object();
        /// <summary>
        /// Keys are compared ordinally and matched on the type name alone, whatever assembly name
        /// the stream carries. The second key uses the same encoded name that AddressTypeBinder
        /// maps to BusAddress. A duplicate key would make this initializer throw on first use.
        /// </summary>
        private static readonly Dictionary<string, Type> s_TypeMappings = new Dictionary<string, Type>
        {
            { StringDecoder.DecodeString(1298146912), typeof(OEMFDTContainer.Runtime.Persistence.Version2x.TopologyNodeType) },
            { StringDecoder.DecodeString(1298146868), typeof(OEMFDTContainer.Runtime.BusAddress) },
            { StringDecoder.DecodeString(1298147037), typeof(OEMFDTContainer.Runtime.FDTVersion) },
        };

        public static bool TryGetKnownType(string typeName, out Type type)
        {
            bool result;

            lock (s_SyncSlimObject)
            {
                result = s_TypeMappings.TryGetValue(typeName, out type);
            }

            return result;
        }
    }

    protected override Type BindToTypeUnsafe(string assemblyName, string typeName)
    {
        Type resolvedType;

        if (KnownTypeLookup.TryGetKnownType(typeName, out resolvedType))
        {
            return resolvedType;
        }

        // Names without a mapping are resolved from "typeName, assemblyName"; Type.GetType returns
        // null rather than throwing when no such type is found.
        return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
    }
}
