namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20181010, 1)]
    #endif
    public enum FdtFitsDataSubsetModificationAction {
        Changed = 1,
        Added,
        Deleted,
    }
}
