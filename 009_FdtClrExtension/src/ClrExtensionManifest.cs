using System.Runtime.Serialization;
using Fdt.Datatypes;
using Fdt.Deployment;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Data class for clr extension manifests.
	/// </summary>
	[DataContract]
	public class ClrExtensionManifest : FdtDatatype<ClrExtensionManifest>
	{
		/// <summary>
		/// The implementation assembly of the Clr extension.
		/// </summary>
		[DataMember(IsRequired = true)]
		public AssemblyInfo ProxyAssembly { get; set; }

		/// <summary>
		/// .net class name of the Clr extension.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string ProxyClassName { get; set; }

		/// <summary>
		/// Supported Framework / CLR versions of the Clr extension implementation.
		/// </summary>
		[DataMember(IsRequired = true)]
		public FdtList<TargetCLR> TargetCLRVersions { get; set; }

		/// <summary>
		/// The platform targets (Window Desktop, Xamarin.Android, ASP.NET ...) supported by the Clr extension implementation.
		/// </summary>
		[DataMember(IsRequired = true)]
		public TargetPlatform TargetPlatformSupport { get; set; }
	}
}
