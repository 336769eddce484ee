using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    /// <summary>
    /// Device entries found in a DD folder, with the settings used to build them. Devices is hidden
    /// from COM, so COM clients must read DevicesUntyped, which holds the same entries.
    /// </summary>
    [ComVisible(true)]
    [Guid("134A3044-F7AE-47c0-AE47-4CFC8DB03883")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceCatalogue
    {
        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>The settings.</value>
        ISettings Settings { get; }

        #region Collections

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <value>The devices.</value>
        [ComVisible(false)]
        ICollection<IDeviceEntry> Devices { get; }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <value>The devices.</value>
        ICollection DevicesUntyped { get; }
        #endregion
    }
}
