/*
 * Translates between the JSON envelope used by a web UI and typed DTM messages. Incoming
 * DtmWebUiMessage entries become request objects: their messageType is looked up in an
 * FdtMessageTypesCache built from the DTM's declared message types, and their messageData is
 * deserialized with Json.NET. Outgoing responses and events go the other way and are tagged with
 * their simple type name. The cache also indexes that name, so names round-trip. Subset change
 * info and exceptions are mapped to their FITS counterparts for the same channel.
 */
using Fdt;
using Fdt.Dtm;
using Fdt.Fits;
using Fdt.Frame.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3.Ui
{
    public class DtmMessageConvertor
    {
        /// <summary>
        /// Name-to-type lookup fixed at construction, so the set of accepted request types cannot
        /// change afterwards.
        /// </summary>
        private readonly FdtMessageTypesCache messageTypesCache;

        public DtmMessageConvertor(DtmMessageTypes dtmMessageTypes)
        {
            messageTypesCache = new FdtMessageTypesCache(dtmMessageTypes);
        }

        public FdtList<DtmRequestMessage> Convert(DtmWebUiMessage[] webUiMessages)
        {
            if (webUiMessages == null)
            {
                return null;
            }

            var dtmRequestMessages = new FdtList<DtmRequestMessage>();
            foreach (var msg in webUiMessages)
            {
                // Order is kept, so the i-th request matches the i-th web UI message. One unknown
                // type aborts the whole batch with the exception from ConvertToRequestDtmMessage.
                dtmRequestMessages.Add(ConvertToRequestDtmMessage(msg));
            }

            return Fdt3DatatypeHelper.GetValidList(dtmRequestMessages);
        }

        public DtmWebUiMessage[] Convert(FdtList<DtmEventMessage> messages)
        {
            if (ReferenceEquals(messages, null))
            {
                return null;
            }

            return messages.Select(ConvertToDtmWebUiMessage).ToArray();
        }

        public FdtFitsDataSubSetInfo[] Convert(FdtList<DataSubsetInfo> subsetsChanged)
        {
            if (ReferenceEquals(subsetsChanged, null))
            {
                return null;
            }

            return subsetsChanged.Select(ConvertToFdtFitsDataSubSetInfo).ToArray();
        }

        public DtmWebUiMessage[] Convert(FdtList<DtmResponseMessage> responses)
        {
            if (ReferenceEquals(responses, null))
            {
                return null;
            }

            return responses.Select(ConvertToDtmWebUiMessage).ToArray();
        }

        public static FdtFitsError BuildErrorOfOperationFailed(Exception e)
        {
            // exceptionDetails holds the whole exception chain, outermost first: an
            // InvalidOperationException "a" wrapping an IOException "b" yields
            // "InvalidOperationException: a\r\nIOException: b".
            var jobject = new JObject
            {
                { "exceptionFullName", e.GetType().FullName },
                { "exceptionMessageText", e.Message },
                { "exceptionDetails", GetInnerExceptionMessageText(e) },
            };
            return new FdtFitsError { message = jobject.ToString(), responseCode = FdtFitsResponseCode.FdtOperationFailedError };
        }

        private static string GetInnerExceptionMessageText(Exception e)
        {
            return GetSingleExceptionMessageText(e) + (e.InnerException == null ? string.Empty : "\r\n" + GetInnerExceptionMessageText(e.InnerException));
        }

        private static string GetSingleExceptionMessageText(Exception e)
        {
            return e.GetType().Name + ": " + e.Message;
        }

        private DtmRequestMessage ConvertToRequestDtmMessage(DtmWebUiMessage webUiMessage)
        {
            // Matches either the simple or the full type name, because the cache stores both.
            var type = messageTypesCache.FindType(webUiMessage.messageType);
            if (type == null)
            {
                throw new FdtOperationFailedException("Die DTM-Nachricht mit dem Typ " + webUiMessage.messageType + " ist dem DTM nicht bekannt.");
            }

            // The cast throws InvalidCastException when the named type resolves to a response or
            // event type rather than a request.
            return (DtmRequestMessage)JsonConvert.DeserializeObject(webUiMessage.messageData, type);
        }

        private DtmWebUiMessage ConvertToDtmWebUiMessage(DtmResponseMessage response)
        {
            // messageIndex is left unset here; DtmUiMessagingJson copies it from the request
            // afterwards.
            return new DtmWebUiMessage { messageType = response.GetType().Name, messageData = JsonConvert.SerializeObject(response) };
        }

        private DtmWebUiMessage ConvertToDtmWebUiMessage(DtmEventMessage response)
        {
            return new DtmWebUiMessage { messageType = response.GetType().Name, messageData = JsonConvert.SerializeObject(response) };
        }

        private FdtFitsDataSubSetInfo ConvertToFdtFitsDataSubSetInfo(DataSubsetInfo info)
        {
            return new FdtFitsDataSubSetInfo
            {
                dictionary = (FdtFitsSubsetDictionary)info.Dictionary,
                key = info.Key,
                modificationAction = (FdtFitsDataSubsetModificationAction)info.ModificationAction
            };
        }
    }
}
