/*
 * Restricts a serialization binder to types whose assembly matches a whitelist entry. Subclasses
 * add entries through AddToWhiteList and implement BindToTypeUnsafe, which BindToType reaches only
 * after the assembly check passes. For entries not marked well known, BindToType also loads the
 * type reflection-only and rejects it if its (SerializationInfo, StreamingContext) constructor
 * carries SecurityCriticalAttribute. Any dependency requested during that load must be whitelisted
 * too. IsAllowed applies the same assembly test to a type, its element type and its generic
 * arguments, without the constructor check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Security;

namespace OEMFDTContainer.Runtime.Persistence.Version300.TypeBinders
{
    public abstract partial class TypeBinderBase : SerializationBinder
    {
        /// <summary>
        /// Registration order matters: when several entries match one name, BindToType uses the
        /// first one to decide whether the assembly is well known.
        /// </summary>
        private readonly List<AssemblyMatchBase>  m_serializableAssemblies;

        protected TypeBinderBase()
        {
            m_serializableAssemblies = new List<AssemblyMatchBase>();
        }

        protected void AddToWhiteList(Assembly assembly, bool ignoreVersion, bool isWellKnown)
        {
            this.m_serializableAssemblies.Add(
                new AssemblyNameBinder(
                    assembly.GetName(), ignoreVersion, isWellKnown));
        }

        protected void AddToWhiteList(string assemblyName, string publicTokenKey, bool isWellKnown)
        {
            this.m_serializableAssemblies.Add(
                new PublicKeyTokenBinder( assemblyName, publicTokenKey, isWellKnown));
        }
        
        /// <summary>
        /// Whether the type's assembly, and those of its element and generic argument types, are on the whitelist.
        /// </summary>
        internal bool IsAllowed(Type type)
        {
            // Arrays, pointers and by-ref types are judged by their element type, so AddressInfo[]
            // is allowed exactly when AddressInfo is.
            if (type.HasElementType)
                return this.IsAllowed(type.GetElementType());

            // For a non-generic type, GetGenericArguments is empty and All returns true.
            // List<AddressInfo> needs both the List<T> assembly and AddressInfo's assembly on the
            // list.
            return this.m_serializableAssemblies.Any(x => x.Matches(type.Assembly.FullName))
                && type.GetGenericArguments().All(this.IsAllowed);
        }

        public sealed override Type BindToType(string assemblyName, string typeName)
        {
            var serializedAssemblyName = assemblyName;
            if (!this.m_serializableAssemblies.Any(x => x.Matches(serializedAssemblyName)))
            {
                throw new InvalidOperationException("Serialization of this type is not allowed.");
            }

            var activator = this.m_serializableAssemblies.First(x => x.Matches(serializedAssemblyName));

            if (!activator.IsWellKnown())
            {
                // Test whether the serialization constructor has a SecurityCriticalAttribute
                bool hasAssert = false;
                ResolveEventHandler resolver = new ResolveEventHandler(this.OnReflectionOnlyAssemblyResolve);

                try
                {
                    // Pick up request to resolve assemblies...
                    AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolver;

                    // The policy-applied name is used for the reflection-only load and is also the
                    // name handed to BindToTypeUnsafe.
                    serializedAssemblyName = AppDomain.CurrentDomain.ApplyPolicy(serializedAssemblyName);

                    Type serializableType = Assembly.ReflectionOnlyLoad(serializedAssemblyName).GetType(typeName);

                    // Only classes get the constructor test; value types pass straight through.
                    if (serializableType.IsClass)
                    {
                        ConstructorInfo siConstructor =
                            serializableType.GetConstructor(
                                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null,
                                CallingConventions.Any,
                                new Type[] { typeof (SerializationInfo), typeof (StreamingContext)}, null);

                        if (siConstructor != null)
                        {
                            hasAssert = CustomAttributeData.GetCustomAttributes(siConstructor).Any(
                                x=>x.Constructor.DeclaringType == typeof (SecurityCriticalAttribute));
                        }
                    }
                }                
                finally
                {
                    // Detaching in finally keeps the handler from staying on the app domain after
                    // an exception or across later calls.
                    AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= resolver;
                }

                if (hasAssert)
                {
                    throw new InvalidOperationException("Serialization of types with a security critical constructor is not allowed.");
                }
            }

            return this.BindToTypeUnsafe(serializedAssemblyName, typeName);
        }

        /// <summary>
        /// Called for each dependency the reflection-only load needs; a non-whitelisted name throws
        /// and aborts the bind.
        /// </summary>
        private Assembly OnReflectionOnlyAssemblyResolve(
            object sender, ResolveEventArgs args)
        {
            if (!this.m_serializableAssemblies.Any(x => x.Matches(args.Name)))
            {
                throw new InvalidOperationException("Serialization of this type is not allowed.");
            }

            return Assembly.ReflectionOnlyLoad(args.Name);
        }

        /// <summary>
        /// Receives only names that passed the whitelist and, where it applies, the constructor
        /// check.
        /// </summary>
        protected abstract Type BindToTypeUnsafe(string assemblyName, string typeName);

        private abstract class AssemblyMatchBase
        {
            private readonly bool isWellKnown;

            public AssemblyMatchBase(bool isAssemblyWellKnown)
            {
                this.isWellKnown = isAssemblyWellKnown;
            }

            public bool IsWellKnown()
            {
                return this.isWellKnown;
            }

            public bool Matches(string assemblyName)
            {
                // The display name is parsed into an AssemblyName, so subclasses compare name
                // parts rather than raw strings.
                return Matches(new AssemblyName(assemblyName));
            }

            protected abstract bool Matches(AssemblyName serializedAssemblyName);

            protected static bool BytesEqual(byte[] name1, byte[] name2)
            {
                // A length mismatch returns false before any element is compared.
                if (name1.Length != name2.Length)
                    return false;
                for (int i = 0; i < name1.Length; i++)
                {
                    if (name1[i] != name2[i])
                        return false;
                }

                return true;

            }
        }
    }
}
