namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20181003, 1)]
    #endif
    public enum FdtFitsSubsetDictionary {
        InstanceData = 1,
        BulkData,
    }
}
