namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System;
    using System.Drawing.Design;
    #endif

    /// <summary>
    /// Tracing levels for web trace object.
    /// </summary>
    #if !MANAGED_CODE
    [Flags]
    [DateAndRevision(20201102, 02)]
    #endif
    public enum WebTraceLevel
    {
        /// <summary>
        /// NoTracing
        /// </summary>
        NoTracing = 0,

        /// <summary>
        /// Critical
        /// </summary>
        Critical = 1 << 0,

        /// <summary>
        /// Error traces (including Critical)
        /// </summary>
        Error = 1 << 1,

        /// <summary>
        /// Warn (including Critical and Error)
        /// </summary>
        Warn = 1 << 2,

        /// <summary>
        /// Info (inclduing Critical, Error, Warn);
        /// </summary>
        Info = 1 << 3,

        /// <summary>
        /// Trace (including Critical, Error, Warn, Info)
        /// </summary>
        Trace = 1 << 4,

        /// <summary>
        /// Debug (all the traces)
        /// </summary>
        Debug = 1 << 5
    }

    /// <summary>
    /// Defines a common tracing interface for the WebUI Hosting mechanism in the LegacyFrame.
    /// </summary>
    #if !MANAGED_CODE
    [DateAndRevision(20201102, 02)]
    #endif
    public interface IWebTrace
    {
        /// <summary>
        /// Traces the message with a specific trace level.
        /// </summary>
        /// <param name="level">Trace level.</param>
        /// <param name="context">Context for filtering (context format x.y.z for filtering with hierarchy).</param>
        /// <param name="message">Message.</param>
        /// <param name="error">Error (optional)</param>
        void Trace(WebTraceLevel level, string context, string message, string error);

        /// <summary>
        /// Indicates whether the specified Trace level is being listened to.
        /// </summary>
        /// <param name="level">Level to check against.</param>
        /// <returns>True if the trace level is being listened.</returns>
        bool IsTraceLevelEnabled(WebTraceLevel level);
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_WebTraceLevel
    {
         static Fdt3DeclarationParserCheck_WebTraceLevel()
        {
            var dummy = default(WebTraceLevel);
        }
    }
    internal static class Fdt3DeclarationParserCheck_IWebTrace
    {
         static Fdt3DeclarationParserCheck_IWebTrace()
        {
            var dummy = default(IWebTrace);
        }
    }
    #endif
}
