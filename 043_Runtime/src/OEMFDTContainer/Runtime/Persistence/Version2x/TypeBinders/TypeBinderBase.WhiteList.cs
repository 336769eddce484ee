namespace OEMFDTContainer.Runtime.Persistence.Version2x.TypeBinders
{
    using System;
    using System.Reflection;

    /// <summary>
    /// The two kinds of whitelist entries: by the identity of a loaded assembly, and by an
    /// assembly name with the text of its public key token.
    /// </summary>
    public abstract partial class TypeBinderBase
    {
        private sealed class WhiteListItemByStrongName : WhiteListEntry
        {
            private readonly AssemblyName m_assemblyName;
            private readonly bool m_ignoreVersion;

            public WhiteListItemByStrongName(AssemblyName assemblyName, bool ignoreVersion, bool isWellKnown)
                : base(isWellKnown)
            {
                m_assemblyName = assemblyName;
                m_ignoreVersion = ignoreVersion;
            }

            /// <summary>
            /// Without version: same simple name and same public key token. With version: the same
            /// full name.
            /// </summary>
            protected override bool MatchesAssembly(AssemblyName assemblyName)
            {
                if (!m_ignoreVersion)
                {
                    return string.Equals(m_assemblyName.FullName, assemblyName.FullName, StringComparison.OrdinalIgnoreCase);
                }

                return string.Equals(m_assemblyName.Name, assemblyName.Name, StringComparison.OrdinalIgnoreCase)
                       && BytesEqual(m_assemblyName.GetPublicKeyToken() ?? new byte[0], assemblyName.GetPublicKeyToken() ?? new byte[0]);
            }
        }

        private sealed class WhiteListItemByName : WhiteListEntry
        {
            private readonly string m_assemblyName;
            private readonly string m_publicKeyToken;

            public WhiteListItemByName(string assemblyName, string publicKeyToken, bool isWellKnown)
                : base(isWellKnown)
            {
                m_assemblyName = assemblyName;
                m_publicKeyToken = publicKeyToken.Replace("#", string.Empty);
            }

            /// <summary>
            /// Same simple name; an assembly that carries a public key token must carry this one
            /// (compared as hex text).
            /// </summary>
            protected override bool MatchesAssembly(AssemblyName assemblyName)
            {
                if (!string.Equals(m_assemblyName, assemblyName.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                byte[] token = assemblyName.GetPublicKeyToken();
                return token == null || token.Length == 0
                       || string.Equals(BitConverter.ToString(token).Replace("-", string.Empty), m_publicKeyToken, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
