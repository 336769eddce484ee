namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20201109,02)]
    #endif
    public enum DtmWebUiInitResult
    {
        InitFailed = 0,

        InitSucceeded = 1
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_DtmWebUiInitResult
    {
         static Fdt3DeclarationParserCheck_DtmWebUiInitResult()
        {
            var dummy = default(DtmWebUiInitResult);
        }
    }
    #endif
}
