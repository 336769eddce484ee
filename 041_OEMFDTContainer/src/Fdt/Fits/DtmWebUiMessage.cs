namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif
    using System.Xml.Serialization;

    #if !MANAGED_CODE
    [DateAndRevision(20181013, 1)]
    #endif
    public class DtmWebUiMessage {
        public int messageIndex;
        public string messageType;
        public string messageData;
    }
}
