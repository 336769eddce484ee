using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    /// <summary>
    /// One DD file in the catalogue: where it lives, how the device is identified, its variants and
    /// the languages it supports. Each generic collection is hidden from COM and has an Untyped
    /// twin holding the same items for COM clients. DeviceEntryName is a method despite its value
    /// doc, because the name depends on the naming convention passed in. VendorId is 16 bits and
    /// DeviceId is 32 bits, the same widths SearchDeviceVariantEntry takes. The date and version
    /// fields are strings as read from the file and are not parsed.
    /// </summary>
    [ComVisible(true)]
    [Guid("99BCBA04-5EDF-410b-B972-B0FE57A4EFDA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceEntry
    {
        #region Navigation data

        /// <summary>
        /// Gets the DD file name.
        /// </summary>
        /// <value>The DD file name.</value>
        string DDFileName { get; }

        /// <summary>
        /// Gets the DD file path.
        /// </summary>
        /// <value>The DD file path.</value>
        string DDFilePath { get; }

        /// <summary>
        /// Gets the DD icon file path.
        /// </summary>
        /// <value>The DD icon file path.</value>
        string DDIconFilePath { get; }

        #endregion


        # region device entry properties

        /// <summary>
        /// Gets the name of the device entry.
        /// </summary>
        /// <value>The name of the device entry.</value>
        string DeviceEntryName(int namingConvention);

        /// <summary>
        /// Gets the device family name TXT.
        /// </summary>
        /// <value>The device family name TXT.</value>
        string DeviceFamilyNameTxt { get; }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        /// <value>The device id.</value>
        uint DeviceId { get; }

        /// <summary>
        /// Gets the device name TXT.
        /// </summary>
        /// <value>The device name TXT.</value>
        string DeviceNameTxt { get; }

        /// <summary>
        /// Gets the device variants.
        /// </summary>
        /// <value>The device variants.</value>
        [ComVisible(false)]
        ICollection<IDeviceVariantEntry> DeviceVariants { get; }

        /// <summary>
        /// Gets the device variants untyped.
        /// </summary>
        /// <value>The device variants untyped.</value>
        ICollection DeviceVariantsUntyped { get; }

        /// <summary>
        /// Gets the document release date.
        /// </summary>
        /// <value>The document release date.</value>
        string DocumentInfoReleaseDate { get; }

        /// <summary>
        /// Gets the document version.
        /// </summary>
        /// <value>The document version.</value>
        string DocumentInfoVersion { get; }

        /// <summary>
        /// Gets the IO link revision.
        /// </summary>
        /// <value>The io link revision.</value>
        string DradeNiaRevision { get; }

        /// <summary>
        /// Checks stamp validity
        /// </summary>
        bool IsStampValid { get; }

        /// <summary>
        /// Gets the supported languages.
        /// </summary>
        /// <value>The supported languages.</value>
        [ComVisible(false)]
        ICollection<int> SupportedLanguages { get; }

        /// <summary>
        /// Gets the supported languages untyped.
        /// </summary>
        /// <value>The supported languages untyped.</value>
        ICollection SupportedLanguagesUntyped { get; }

        /// <summary>
        /// Gets the vendor id.
        /// </summary>
        /// <value>The vendor id.</value>
        ushort VendorId { get; }

        /// <summary>
        /// Gets the name of the vendor.
        /// </summary>
        /// <value>The name of the vendor.</value>
        string VendorName { get; }
        #endregion
    }
}
