namespace OEMFDTContainer.Runtime.Persistence.Version2x.TypeBinders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Security;

    /// <summary>
    /// Binder for de-serializing system and well-known types from well-known assemblies.
    /// Derived classes should un-serialize extension types that depend only on system and well-known types.
    /// </summary>
    public abstract partial class TypeBinderBase : SerializationBinder
    {
        /// <summary>
        /// Defines interface for safety checks.
        /// </summary>
        private abstract class WhiteListEntry
        {
            private readonly bool m_isWellKnown;

            /// <summary>
            /// Initializes a new instance of the <see cref="WhiteListEntry"/> class.
            /// </summary>
            /// <param name="isWellKnown">If well known <c>true</c>, otherwise <c>false</c>.</param>
            public WhiteListEntry(bool isWellKnown)
            {
                m_isWellKnown = isWellKnown;
            }

            /// <summary>
            /// Gets a value indicating whether <c>true</c> specified from thw well known assembly.
            /// </summary>
            /// <value><c>true</c> if this instance is well known; otherwise, <c>false</c>.</value>
            public bool IsWellKnown()
            {
                return m_isWellKnown;
            }

            /// <summary>
            /// Determines whether specified assemble is accepting for binding.
            /// </summary>
            /// <returns>
            ///   <c>true</c> if specified assembly name is accepting for binding; otherwise, <c>false</c>.
            /// </returns>
            /// <param name="assemblyFullName">Full name of the assembly.</param>
            public bool MatchesAssembly(string assemblyFullName)
            {
                return MatchesAssembly(new AssemblyName(assemblyFullName));
            }

            /// <summary>
            /// Determines whether specified assemble is accepting for binding.
            /// </summary>
            /// <returns>
            ///   <c>true</c> if specified assembly name is accepting for binding; otherwise, <c>false</c>.
            /// </returns>
            /// <param name="assemblyName">Full name of the assembly.</param>
            protected abstract bool MatchesAssembly(AssemblyName assemblyName);

            protected static bool BytesEqual(byte[] lhs, byte[] rhs)
            {
                if (lhs.Length != rhs.Length)
                {
                    return false;
                }
                for (int i = 0; i < lhs.Length; i++)
                {
                    if (lhs[i] != rhs[i])
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        private readonly List<WhiteListEntry> m_whiteList;

        protected TypeBinderBase()
        {
            m_whiteList = new List<WhiteListEntry>();
        }

        /// <summary>
        /// Should be defined by derived classes.
        /// Return type by specified parameters.
        /// </summary>
        /// <param name="assemblyName">Type assembly name.</param>
        /// <param name="typeName">Full type name.</param>
        /// <returns>The type of an object that is being deserialized.</returns>
        protected abstract Type BindToTypeUnsafe(string assemblyName, string typeName);

        protected void AddToWhiteList(Assembly assembly, bool ignoreVersion, bool isWellKnown)
        {
            m_whiteList.Add(new WhiteListItemByStrongName(
                assembly.GetName(),
                ignoreVersion,
                isWellKnown));
        }

        protected void AddToWhiteList(string assemblyName, string publicTokenKey, bool isWellKnown)
        {
            m_whiteList.Add(new WhiteListItemByName(
                assemblyName,
                publicTokenKey,
                isWellKnown));
        }

        /// <summary>
        /// Casts a partial name of an object to a type after the safety checks.
        /// </summary>
        /// <returns>The type of an object that is being deserialized.</returns>
        public sealed override Type BindToType(string assemblyName, string typeName)
        {
            // Safety check #1. Validate assembly name with white list.
            if (!m_whiteList.Any(safety => safety.MatchesAssembly(assemblyName)))
            {
                throw new InvalidOperationException(StringDecoder.DecodeString(1298147237));
            }


            var isWellKnown = m_whiteList.First(safety => safety.MatchesAssembly(assemblyName)).IsWellKnown();
            if (!isWellKnown)
            {
                // Safety check #2. Inspect the type when assembly is not well known.
                bool isSecurityCritical = false;
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += AssemblyResolveEventHandler;
                try
                {
                    assemblyName = AppDomain.CurrentDomain.ApplyPolicy(assemblyName);
                    var assembly = Assembly.ReflectionOnlyLoad(assemblyName);
                    var type = assembly.GetType(typeName);
                    if (type.IsClass)
                    {
                        // Safety check #3. Reject classes whose serialization constructor is security critical.
                        const BindingFlags CONSTRUCTOR_BINDING_FLAGS = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
                        var exceptionConstructorInfo = type.GetConstructor(CONSTRUCTOR_BINDING_FLAGS, null, CallingConventions.Any, new[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
                        if (exceptionConstructorInfo != null)
                        {
                            isSecurityCritical = CustomAttributeData.GetCustomAttributes(exceptionConstructorInfo).Any(data => data.Constructor.DeclaringType == typeof(SecurityCriticalAttribute));
                        }
                    }
                }
                finally
                {
                    AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= AssemblyResolveEventHandler;
                }

                if (isSecurityCritical)
                {
                    throw new InvalidOperationException(StringDecoder.DecodeString(1298146427));
                }
            }

            // Unsafe bindings should be defined by derived class.
            return BindToTypeUnsafe(assemblyName, typeName);
        }

        private Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Avoid loading any other assemblies that are not in the white list.
            if (!m_whiteList.Any(safety => safety.MatchesAssembly(args.Name)))
            {
                throw new InvalidOperationException(StringDecoder.DecodeString(1298147237));
            }

            return Assembly.ReflectionOnlyLoad(args.Name);
        }
    }
}
