using System.Collections.Generic;

using OEMFDTContainer.DtmRuntime;

namespace Fdt.ClrExtension
{
    /// <summary>
    /// Manages a provisioned .NET Extension and the loaded .NET Versions.
    /// </summary>
    /// <remarks>
    /// Provides mechanisms to load instances of DTM related objects: a DTM,
    /// an Info Builder and a Static Function.
    /// </remarks>
    public interface IClrExtensionManager : IObjectLoader
    {
        /// <summary>
        /// Initializes the <see cref="IClrExtensionManager"/>.
        /// </summary>
        /// <param name="childProcessManager">The caller of this method's Child Process Manager.</param>
        /// <param name="clrExtensionManifests">The manifests for the CLR-based Extensions to load.</param>
        void Initialize(
            IChildProcessManager childProcessManager,
            IEnumerable<ClrExtensionManifest> clrExtensionManifests);
    }
}
