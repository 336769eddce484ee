namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    /// <summary>
    /// Callback for sendmessage asynchronous completion.
    /// </summary>
    #if !MANAGED_CODE
    [DateAndRevision(20190606, 11)]
    #endif
    public delegate void SendMessagesAsyncCallback( FdtFitsResponse response);

    /// <summary>
    /// Callback for cancelling SendMessagesAsync
    /// </summary>
    #if !MANAGED_CODE
    [DateAndRevision(20190605, 04)]
    #endif
    public delegate void CancelSendMessagesAsyncCallback(string requestId, FdtFitsCancelResult closeResult);

    /// <summary>
    /// Interface for connecting to the host application from a DTM WEBUI.
    /// </summary>
    #if !MANAGED_CODE
    [DateAndRevision(20190606, 12)]
    #endif
    public interface IDtmWebUiMessaging
    {
        /// <summary>
        /// Inits the messaging connector.
        /// </summary>
        /// <param name="wssUrl">websocket connect str</param>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="functionId">The function identifier.</param>
        /// <param name="invokeId">Invoke id to be sent in each message for the host to identify each DTM ui</param>
        void Init(string wssUrl, string systemTag, int functionId, string invokeId);

        /// <summary>
        /// Sends the message to the host and asynchronously returns the response.
        /// </summary>
        /// <param name="data">The message.</param>
        void SendMessagesAsync(FdtFitsRequest data, SendMessagesAsyncCallback sendCallback);

        /// <summary>
        /// Cancels a single message request.
        /// </summary>
        /// <param name="requestId">Request identifier.</param>
        /// <param name="cancelCallback">Callback for the result.</param>
        void CancelSendMessagesAsync(string requestId, CancelSendMessagesAsyncCallback cancelCallback);

        /// <summary>
        /// Terminates the session.
        /// </summary>
        /// <param name="invokeId">The invoke identifier.</param>
        void Terminate(string invokeId);
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_IDtmWebUiMessaging
    {
         static Fdt3DeclarationParserCheck_IDtmWebUiMessaging()
        {
            var dummy = default(IDtmWebUiMessaging);
        }
    }
    internal static class Fdt3DeclarationParserCheck_SendMessagesAsyncCallback
    {
         static Fdt3DeclarationParserCheck_SendMessagesAsyncCallback()
        {
            var dummy = default(SendMessagesAsyncCallback);
        }
    }
    internal static class Fdt3DeclarationParserCheck_CancelSendMessagesAsyncCallback
    {
         static Fdt3DeclarationParserCheck_CancelSendMessagesAsyncCallback()
        {
            var dummy = default(CancelSendMessagesAsyncCallback);
        }
    }
    #endif
}
