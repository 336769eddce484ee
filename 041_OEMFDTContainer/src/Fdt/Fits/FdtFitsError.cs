namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif
    using System.Xml.Serialization;

    #if !MANAGED_CODE
    [DateAndRevision(20181004, 7)]
    #endif
    public class FdtFitsError {
        public Fdt.Fits.FdtFitsResponseCode responseCode;
        public string message;
    }
}
