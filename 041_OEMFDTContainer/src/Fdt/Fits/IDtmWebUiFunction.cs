namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    /// <summary>
    /// This is the entry point for the DTM specific WebUI
    /// </summary>
    #if !MANAGED_CODE
    [DateAndRevision(20200203,05)]
    #endif
    public interface IDtmWebUiFunction
    {
        void InitAsync( DtmWebUiFunctionInitArguments initArgs, IDtmWebUiFunctionCallback callback, IDtmWebUiMessaging webDataConnector, IWebTrace trace );

        void CloseAsync(string invokeId, string asyncId);
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_IDtmWebUiFunction
    {
         static Fdt3DeclarationParserCheck_IDtmWebUiFunction()
        {
            var dummy = default(IDtmWebUiFunction);
        }
    }
    #endif
}
