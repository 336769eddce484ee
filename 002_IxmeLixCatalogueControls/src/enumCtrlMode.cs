/*
 * Declares four modes, numbered 0 to 3 in declaration order.
 */
namespace IxmeLix.Catalogue.Controls
{
    public enum enumCtrlMode
    {
        /// <summary>
        /// Being zero, AddDevice is the default value of this enum.
        /// </summary>
        AddDevice = 0,
        AddDeviceTopologyScan,
        CatalogueAdmin,
        Catalogue
    }
}
