/*
 * One package entry as the tool's JSON lists it. Newtonsoft.Json fills the public fields by name,
 * and UpdateList copies them into FDIPackage rows.
 */
namespace ZenbeFen.iDtm.JsonTypes
{
    public class JsonDeviceType
    {
        public string packageLocation;
        public string packageId;
        public string packageVersion;
        public string manufacturerName;
        public string manufacturerCode;
        public string deviceTypeGuid;
        public string deviceTypeName;
        public string deviceTypeCode;
        public string deviceTypeCommunicationProtocols;
        public string deviceTypeRevisionList;
        public string deploymentLocation;
    }
}
