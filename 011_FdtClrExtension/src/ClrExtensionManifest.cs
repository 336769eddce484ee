using System;
using System.Runtime.Serialization;

using Fdt.Deployment;
using Fdt.Deployment.Services;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Serializable data class describing a manifest for a .NET Extension.
    /// </summary>
    [DataContract]
    public class ClrExtensionManifest : FdtDatatype<ClrExtensionManifest>
    {
        /// <summary>
        /// Gets or sets the name of the Proxy assembly.
        /// </summary>
        [DataMember(IsRequired = true)]
        public AssemblyInfo ProxyAssembly { get; set; }

        /// <summary>
        /// Gets or sets the class name of the extension's proxy.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ProxyClassName { get; set; }

        /// <summary>
        /// Gets or sets the list of .NET Versions targeted.
        /// </summary>
        [DataMember(IsRequired = true)]
        public FdtList<TargetNetStandard> TargetNetStandardVersions { get; set; }
    }
}
