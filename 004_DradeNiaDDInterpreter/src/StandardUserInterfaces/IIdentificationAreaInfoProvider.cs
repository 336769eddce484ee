using System;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The attached user interface provides required input information and reacts on updates.
    /// </summary>
    public interface IIdentificationAreaInfoProvider
    {
        /// <summary>
        /// Gets a value indicating that the offered data has changed.
        /// </summary>
        event EventHandler<IdentificationAreaInfoChangedEventArgs> InfoChanged;

        /// <summary>
        /// Absolute image file path of the device image or null reference (do not use an empty string).
        /// </summary>
        string DeviceImageFilePath { get; }

        /// <summary>
        /// Absolute image file path of the vendor image or null reference (do not use an empty string).
        /// </summary>
        string VendorImageFilePath { get; }

        /// <summary>
        /// Array of strings, each filled with a value or a null reference (do not use an empty string).
        /// </summary>
        string[] InfoTxt { get; }
    }
}
