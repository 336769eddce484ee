namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20201109,02)]
    #endif
    public enum DtmWebUiCloseResult
    {
        CloseFailed = 0,

        CloseSucceeded = 1
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_DtmWebUiCloseResult
    {
         static Fdt3DeclarationParserCheck_DtmWebUiCloseResult()
        {
            var dummy = default(DtmWebUiCloseResult);
        }
    }
    #endif
}
