namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20201109,02)]
    #endif
    public enum FdtFitsCancelResult
    {
        CancelFailed = 0,

        CancelSucceeded = 1
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_FdtFitsCancelResult
    {
         static Fdt3DeclarationParserCheck_FdtFitsCancelResult()
        {
            var dummy = default(FdtFitsCancelResult);
        }
    }
    #endif
}
