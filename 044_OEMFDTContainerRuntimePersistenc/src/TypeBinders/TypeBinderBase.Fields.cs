namespace OEMFDTContainer.Runtime.Persistence.Version300.TypeBinders;

using System.Reflection;

/// <summary>
/// The state of the whitelist entries: what each entry compares a stored assembly name with.
/// </summary>
public abstract partial class TypeBinderBase
{
    private sealed partial class PublicKeyTokenBinder
    {
        /// <summary>The simple name of the allowed assembly.</summary>
        private readonly string assemblyName;

        /// <summary>The 8-byte public key token of the allowed assembly.</summary>
        private readonly byte[] publicKeyToken;
    }

    private sealed partial class AssemblyNameBinder
    {
        /// <summary>The name of the allowed assembly.</summary>
        private readonly AssemblyName expectedAssemblyName;

        /// <summary>True: compare name and public key token; false: compare the full name.</summary>
        private readonly bool matchFullName;
    }
}
