namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif
    using System.Xml.Serialization;

    #if !MANAGED_CODE
    [DateAndRevision(20181017, 5)]
    #endif
    public class FdtFitsDataSubSetInfo {
        public Fdt.Fits.FdtFitsSubsetDictionary dictionary;
        public string key;
        public Fdt.Fits.FdtFitsDataSubsetModificationAction modificationAction;
    }
}
