using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    /// <summary>
    /// Builds device catalogues and finds device variants in DD files. CreateCatalogue takes a
    /// language code that its doc omits. SearchDeviceVariantEntry matches by vendor id, device id
    /// and product id. IsStampValid has no PreserveSig, so COM failures come back as HRESULTs.
    /// </summary>
    [ComVisible(true)]
    [Guid("1FFDC0E5-F311-44e6-90B3-F90685D4C6D4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceCatalogueService
    {
        /// <summary>
        /// Creates the catalogue.
        /// </summary>
        /// <param name="ddFolderPath">The DD folder path.</param>
        /// <param name="ddSchema">The DD schema.</param>
        /// <returns>A IDeviceCatalogue</returns>
        [PreserveSig]
        IDeviceCatalogue CreateCatalogue(string ddFolderPath, string ddSchema, uint languageCode);

        /// <summary>
        /// Creates the catalogue using default values.
        /// </summary>
        /// <returns>A IDeviceCatalogue</returns>
        [PreserveSig]
        IDeviceCatalogue CreateCatalogueWithDefaults();

        /// <summary>
        /// Searches the device variant entry.
        /// </summary>
        /// <param name="ddFolderPath">The DD folder path.</param>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="productId">The product id.</param>
        /// <returns>A IDeviceVariantEntry</returns>
        [PreserveSig]
        IDeviceVariantEntry SearchDeviceVariantEntry(string ddFolderPath, ushort vendorId, uint deviceId, string productId);

        /// <summary>
        /// Checks DD file stamp
        /// </summary>
        /// <param name="ddFilePath"></param>
        /// <returns></returns>
        bool IsStampValid(string ddFilePath);
    }
}
