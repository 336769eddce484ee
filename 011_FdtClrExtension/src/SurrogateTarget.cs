using System;
using System.Runtime.Serialization;

using Fdt.Deployment;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Defines the target environment characteristics for the FDT Surrogate.
    /// </summary>
    [DataContract]
    public class SurrogateTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SurrogateTarget"/> class.
        /// </summary>
        /// <param name="targetNetStandard">Describes the target .NET Standard target, must not be <see langword="null"/>.</param>
        public SurrogateTarget(TargetNetStandard targetNetStandard)
        {
            // Rejecting null here keeps ClrMajorMinorVersion, GetHashCode and Equals free of null
            // checks on TargetNetStandard.
            this.TargetNetStandard = targetNetStandard ?? throw new ArgumentNullException(nameof(targetNetStandard));
        }

        /// <summary>
        /// Gets the target .NET Standard version.
        /// </summary>
        [DataMember]
        public TargetNetStandard TargetNetStandard { get; private set; }

        /// <summary>
        /// Gets the target .NET Standard version as a <see cref="Version"/> instance with its Major and Minor values set from <see cref="TargetNetStandard.NetStandardVersion"/>.
        /// </summary>
        private Version ClrMajorMinorVersion => new Version(TargetNetStandard.NetStandardVersion.Major, TargetNetStandard.NetStandardVersion.Minor);

        /// <summary>
        /// Gets a stable hash code to support <see cref="object.Equals(object)"/>.
        /// </summary>
        /// <returns>A hash code.</returns>
        public override int GetHashCode()
        {
            // Only Major and Minor take part, so 2.0 and 2.0.3 give the same hash, matching
            // Equals. The unchecked block lets the addition wrap instead of throwing on overflow.
            return unchecked((13 * 7) + this.ClrMajorMinorVersion.GetHashCode());
        }

        /// <summary>
        /// Compares this instance with another instance.
        /// </summary>
        /// <remarks>
        /// Equality between this instance is based on <see cref="ClrMajorMinorVersion"/> being equal.
        /// </remarks>
        /// <param name="obj">Instance to compare.</param>
        /// <returns><see langword="true"/> if <paramref name="obj"/> equals this instance, otherwise <see langword="false"/>.</returns>
        public override bool Equals(object obj)
        {
            // A null or non-SurrogateTarget argument falls through to false. A subclass instance
            // still compares by version alone.
            if (obj is SurrogateTarget otherObj)
            {
                // Version equality here sees only Major and Minor, because both sides are rebuilt
                // from those two parts. For example, 2.1.0 and 2.1.5 count as the same target, so
                // they share one entry in hashed collections.
                return otherObj.ClrMajorMinorVersion == this.ClrMajorMinorVersion;
            }

            return false;
        }
    }
}
