namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif
    using System.Xml.Serialization;

    #if !MANAGED_CODE
    [DateAndRevision(20181004, 4)]
    #endif
    public class FdtFitsResponse {
        public string id;
        public Fdt.Fits.FdtFitsError error;
        public Fdt.Fits.DtmWebUiMessage[] responseData;
    }
}
