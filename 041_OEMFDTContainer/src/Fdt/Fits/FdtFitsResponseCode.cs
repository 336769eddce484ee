namespace Fdt.Fits {
    using FdtExtensionMethods;
    #if !MANAGED_CODE
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20181004, 3)]
    #endif
    public enum FdtFitsResponseCode {
        FdtOperationSuccess = 0,
        FdtOperationFailedError = 1,
        FdtOperationCancelledError = 2,
        FdtInvalidReferenceError = 3,
        FdtInvalidStateError = 4,
    }
}
