namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif
    using System.Xml.Serialization;

    #if !MANAGED_CODE
    [DateAndRevision(20181004, 7)]
    #endif
    public class FdtFitsRequest {
        public string id;
        public string systemTag;
        public string functionInvokeId;
        public Fdt.Fits.DtmWebUiMessage[] serviceData;
    }
}
