using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    /// <summary>
    /// A product variant inside a device entry. Its ProductId is the key SearchDeviceVariantEntry
    /// matches on. Revisions are strings, so they are compared as text and not as numbers.
    /// </summary>
    [ComVisible(true)]
    [Guid("9589E8BA-EEC5-4a8f-B383-6B51CF6C6B17")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceVariantEntry
    {
        /// <summary>
        /// Gets the product id.
        /// </summary>
        /// <value>The product id.</value>
        string ProductId { get; }

        /// <summary>
        /// Gets the product name TXT.
        /// </summary>
        /// <value>The product name TXT.</value>
        string ProductNameTxt { get; }

        /// <summary>
        /// Gets the product description TXT.
        /// </summary>
        /// <value>The product description TXT.</value>
        string ProductDescriptionTxt { get; }

        /// <summary>
        /// Gets the firmware revision.
        /// </summary>
        string FirmwareRevision { get; }

        /// <summary>
        /// Gets the hardware revision.
        /// </summary>
        string HardwareRevision { get; }
    }
}
