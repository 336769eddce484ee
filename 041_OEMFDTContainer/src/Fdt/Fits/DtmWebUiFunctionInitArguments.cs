namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    #if !MANAGED_CODE
    [DateAndRevision(20201109,02)]
    #endif
    public struct DtmWebUiFunctionInitArguments
    {
        public string SystemTag;

        public int FunctionId;

        public string InitData;

        public string InvokeId;

        public bool ShowIdentificationArea;

        public string AsyncId;
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_DtmWebUiFunctionInitArguments
    {
         static Fdt3DeclarationParserCheck_DtmWebUiFunctionInitArguments()
        {
            var dummy = default(DtmWebUiFunctionInitArguments);
        }
    }
    #endif
}
