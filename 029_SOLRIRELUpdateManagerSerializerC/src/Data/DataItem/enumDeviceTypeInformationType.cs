using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// The device type information type
    /// </summary>
    public enum enumDeviceTypeInformationType
    {
        /// <summary>
        /// UNKNOWN is value 0, so it is the default when nothing is read.
        /// </summary>
        UNKNOWN,
        FDT12_XML,
        FDT2_COLLECTION
    }
}
