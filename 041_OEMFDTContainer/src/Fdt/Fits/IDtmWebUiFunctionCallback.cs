namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20201102,02)]
    #endif
    public interface IDtmWebUiFunctionCallback
    {
        void InitCallback(string asyncId, DtmWebUiInitResult initResult);

        void CloseCallback(string asyncId, DtmWebUiCloseResult closeResult, string dialogResult);

        /// <summary>This is called on the WebUI to request the host to close
        /// the web ui.This may happen when the devices dies unexpectedly for</summary>
        void CloseMeRequest( object e);
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_IDtmWebUiFunctionCallback
    {
         static Fdt3DeclarationParserCheck_IDtmWebUiFunctionCallback()
        {
            var dummy = default(IDtmWebUiFunctionCallback);
        }
    }
    #endif
}
