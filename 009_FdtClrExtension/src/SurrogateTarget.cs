using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Deployment;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Data class for the target of a surrogate. Every surrogate has a specific target
	/// (framework + platform) that is needed for the correct loading of proxies.
	/// </summary>
	[DataContract]
	public class SurrogateTarget
	{
		private static readonly TargetCLR TargetClr4 = new TargetCLR(new Version(4, 0));

		/// <summary>
		/// Constructor.
		/// </summary>
		public SurrogateTarget(TargetCLR targetClr, TargetPlatform targetPlatform)
		{
			if (targetClr == null) {
				throw new ArgumentNullException(nameof(targetClr));
			}

			// A CLR major version of 2 is mapped onto the shared CLR 4.0 target, so 2.x and 4.x
			// requests use one surrogate kind.
			TargetClr = targetClr.CLRVersionNumber.Major == 2 ? TargetClr4 : targetClr;
			TargetPlatform = targetPlatform;
		}

		/// <summary>
		/// TargetCLR that the surrogate process is using.
		/// </summary>
		[DataMember]
		public TargetCLR TargetClr { get; private set; }

		/// <summary>
		/// Target platform of the surrogate process.
		/// </summary>
		[DataMember]
		public TargetPlatform TargetPlatform { get; private set; }

		/// <summary>
		/// Build and revision are dropped so Equals and GetHashCode ignore them.
		/// </summary>
		private Version ClrMajorMinorVersion => new Version(TargetClr.CLRVersionNumber.Major, TargetClr.CLRVersionNumber.Minor);

		/// <inheritdoc />
		[SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals",
		                 Justification = "BaseObject returns the same object so it is equal, else do comparing.")]
		public override bool Equals(object obj)
		{
			SurrogateTarget targetObj;
			if ((targetObj = obj as SurrogateTarget) == null) {
				return false;
			}

			// Only major and minor take part, so 4.0 and 4.0.30319 count as the same surrogate
			// target.
			return targetObj.ClrMajorMinorVersion == ClrMajorMinorVersion &&
			       targetObj.TargetPlatform == TargetPlatform;
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// Hashes the same major/minor version and platform that Equals compares, so equal
			// targets always give equal hashes.
			return (unchecked(13 * 7) + ClrMajorMinorVersion.GetHashCode()) * 7 + TargetPlatform.GetHashCode();
		}
	}
}
