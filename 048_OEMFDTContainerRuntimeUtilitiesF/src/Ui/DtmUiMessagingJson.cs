/*
 * Adapts an IDtmUiMessaging so a web UI can talk to it in JSON. BeginSendMessagesJson converts the
 * FITS request into typed requests and starts the inner asynchronous send. It wraps the inner
 * IAsyncResult in a MiddleAsyncResult that carries the caller's state. EndSendMessagesJson unwraps
 * it, finishes the inner call and turns the responses or a failure into an FdtFitsResponse
 * carrying the request id. A SendMessageJsonAsyncState travels as the inner async state and links
 * inner completion to the caller's callback, while inner events are re-raised as JSON events and
 * typed event subscriptions pass straight through.
 */
using Fdt;
using Fdt.Dtm;
using Fdt.Fits;
using OEMFDTContainer.DtmRuntime.Ui;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using OEMFDTContainer.Runtime.Utilities.AsyncCall;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3.Ui
{
    /// <summary>
    /// DTM-Nachrichten über JSON
    /// </summary>
    public class DtmUiMessagingJson : IDtmUiMessaging, IDtmUiMessagingJson
    {
        private static readonly string LogContext = ResourceConstants.ct;
        private readonly IDtmUiMessaging innerMessaging;
        private readonly DtmMessageConvertor dtmMessageConvertor;

        public DtmUiMessagingJson(IDtmUiMessaging innerMessaging)
        {
            this.innerMessaging = innerMessaging;
            // Built once from the inner instance's message types, so only types declared at
            // construction time are accepted in requests.
            this.dtmMessageConvertor = new DtmMessageConvertor(innerMessaging.UiMessageTypes);

            // Inner DTM events are converted and re-raised through DtmSpecificEventOccuredJson by
            // InnerMessaging_DtmSpecificEventOccured.
            this.innerMessaging.DtmSpecificEventOccured += new DtmUiEventOccuredEventHandler(InnerMessaging_DtmSpecificEventOccured);
            this.innerMessaging.TransactionCommitted += (subsetsChanged) =>
            {
                // Copying the delegate to a local first means a handler removed on another thread
                // between the check and the call cannot cause a NullReferenceException; with no
                // subscriber the null-conditional call skips the conversion entirely.
                var handle = this.TransactionCommittedJson;
                handle?.Invoke(this.dtmMessageConvertor.Convert(subsetsChanged));
            };
        }

        public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState)
        {
            // All three typed send methods throw on every call, so callers must go through the
            // Json send methods.
            throw new InvalidOperationException("Statische Methode nicht ausführbar");
        }

        public void CancelSendMessages(IAsyncResult asyncResult)
        {
            throw new InvalidOperationException("Statische Methode nicht ausführbar");
        }

        public FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult)
        {
            throw new InvalidOperationException("Statische Methode nicht ausführbar");
        }

        #region Fdt.Dtm.IDtmUiMessaging Members

        /// <summary>
        /// Liefert das Nachrichten-Typen-Objekt. 
        /// </summary>
        /// <remarks>
        /// Spiegelt die innere Instanz. 
        /// </remarks>
        public DtmMessageTypes UiMessageTypes { get { return innerMessaging.UiMessageTypes; } }

        /// <summary>
        /// Entspricht dem '<see cref="Fdt.TransactionStartedEventHandler"/> handle' in Fdt.Dtm.IDtmUiMessaging Interface
        /// </summary>
        /// <remarks>
        /// Wird als Wrapper ungesetzt
        /// </remarks>
        public event TransactionStartedEventHandler TransactionStarted
        {
            // Subscriptions are forwarded, so a handler added here receives the inner instance's
            // typed events directly, alongside the JSON versions raised by this class.
            add { innerMessaging.TransactionStarted += value; }
            remove { innerMessaging.TransactionStarted -= value; }
        }

        /// <summary>
        /// Entspricht dem '<see cref="Fdt.TransactionCommittedEventHandler"/> handle' in Fdt.Dtm.IDtmUiMessaging Interface
        /// </summary>
        /// <remarks>
        /// Wird als Wrapper ungesetzt
        /// </remarks>
        public event TransactionCommittedEventHandler TransactionCommitted
        {
            add { innerMessaging.TransactionCommitted += value; }
            remove { innerMessaging.TransactionCommitted -= value; }
        }

        /// <summary>
        /// Entspricht dem '<see cref="Fdt.TransactionClosedEventHandler"/> handle' in Fdt.Dtm.IDtmUiMessaging Interface
        /// </summary>
        /// <remarks>
        /// Wird als Wrapper ungesetzt
        /// </remarks>
        public event TransactionClosedEventHandler TransactionClosed
        {
            add { innerMessaging.TransactionClosed += value; }
            remove { innerMessaging.TransactionClosed -= value; }
        }

        /// <summary>
        /// Entspricht dem '<see cref="Fdt.Dtm.DtmUiEventOccuredEventHandler"/> handle' in Fdt.Dtm.IDtmUiMessaging Interface
        /// </summary>
        /// <remarks>
        /// Wird als Wrapper ungesetzt
        /// </remarks>
        public event DtmUiEventOccuredEventHandler DtmSpecificEventOccured
        {
            add { innerMessaging.DtmSpecificEventOccured += value; }
            remove { innerMessaging.DtmSpecificEventOccured -= value; }
        }

        #endregion

        #region IDtmUiMessagingJson members

        /// <summary>
        /// Analog zu IDtmUiMessaging.DtmSpecificEventOccured-Event. Das sendende Programm empfängt Datenobjekte asynchron als JSON.
        /// </summary>
        public event Action<DtmWebUiMessage[]> DtmSpecificEventOccuredJson;

        /// <summary>
        /// Analog zu IDtmUiMessaging.TransactionCommitted-Event. Das sendende Programm empfängt Datenobjekte asynchron als JSON.
        /// </summary>
        public event Action<FdtFitsDataSubSetInfo[]> TransactionCommittedJson;

        public IAsyncResult BeginSendMessagesJson(FdtFitsRequest request, AsyncCallback callback, object asyncState)
        {
            this.LogDtmEvent(LogEventTypeEnum.Debug, LogContext, "BeginSendMessagesJson()");
            // A null serviceData yields a null request list, which is passed on to the inner send
            // as is.
            var requests = this.dtmMessageConvertor.Convert(request.serviceData);
            // The request id and per-message indices are captured now, because EndSendMessagesJson
            // builds the response from this state rather than from the request.
            var sendMessageJsonAsyncState = new SendMessageJsonAsyncState(request);
            // OnInnerCallback replaces the caller's callback for the inner call; the caller's
            // asyncState goes into the MiddleAsyncResult, while the inner call carries the
            // SendMessageJsonAsyncState.
            var middleAsyncResult = new MiddleAsyncResult(this.innerMessaging.BeginSendMessages(requests, null, this.OnInnerCallback, sendMessageJsonAsyncState), asyncState);
            // Registered only after the inner BeginSendMessages returns, because the inner
            // operation may already have completed, even synchronously; in that case SetCompletion
            // invokes the callback itself.
            sendMessageJsonAsyncState.SetCompletion(callback, middleAsyncResult);
            return middleAsyncResult;
        }

        public void CancelSendMessagesJson(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }
            // Only results from BeginSendMessagesJson are accepted, since cancelling needs the
            // inner IAsyncResult they wrap.
            var middleAsyncResult = asyncResult as MiddleAsyncResult;
            if (middleAsyncResult == null)
            {
                throw new InvalidOperationException("Der AsyncResult muss die Klasse "+typeof(MiddleAsyncResult).FullName+" implementieren, ist aber "+asyncResult.GetType().FullName);
            }

            this.LogDtmEvent(LogEventTypeEnum.Debug, LogContext, "CancelSendMessagesJson()");
            // The caller still ends the operation with EndSendMessagesJson, which turns an
            // FdtOperationCancelledException from the inner end call into a cancelled error
            // response.
            this.innerMessaging.CancelSendMessages(middleAsyncResult.InnerAsyncResult);
        }

        public FdtFitsResponse EndSendMessagesJson(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }
            var middleAsyncResult = asyncResult as MiddleAsyncResult;
            if (middleAsyncResult == null)
            {
                throw new InvalidOperationException("Der AsyncResult muss die Klasse " + typeof(MiddleAsyncResult).FullName + " implementieren, ist aber " + asyncResult.GetType().FullName);
            }

            this.LogDtmEvent(LogEventTypeEnum.Debug, LogContext, "CancelSendMessagesJson()");
            // The state is read from the inner result because that is where BeginSendMessagesJson
            // stored it; the caller's own state sits on the outer result.
            var state = (SendMessageJsonAsyncState)middleAsyncResult.InnerAsyncResult.AsyncState;
            try
			{
                this.LogDtmEvent(LogEventTypeEnum.Debug, LogContext, "EndSendMessages()");
                // Any exception from the inner end call or from the conversion below is caught and
                // returned inside the response instead of reaching the caller.
                var responses = this.innerMessaging.EndSendMessages(middleAsyncResult.InnerAsyncResult);

                var webUiMessages = this.dtmMessageConvertor.Convert(responses);

                return state.BuildResponse(webUiMessages);
			}
            catch (FdtOperationCancelledException)
            {
                this.LogDtmEvent(LogEventTypeEnum.Debug, LogContext, "catch (FdtOperationCancelledException e)");

                // Cancellation is reported by response code alone, without a message.
                FdtFitsError error = new FdtFitsError { responseCode = FdtFitsResponseCode.FdtOperationCancelledError };
                return state.BuildErrorResponse(error);
            }
            catch (Exception e)
            {
                this.LogDtmEvent(LogEventTypeEnum.Error, LogContext, "catch (Exception e). "+e.GetType().FullName, e);

                // Other failures carry a JSON description of the whole exception chain, with the
                // operation-failed response code.
                var fdtFitsError = DtmMessageConvertor.BuildErrorOfOperationFailed(e);
                return state.BuildErrorResponse(fdtFitsError);
            }

        }

        #endregion IDtmUiMessagingJson members
        #region Private Members

        /// <summary>
        /// Holds what the response needs, namely the request id and each request message's
        /// messageIndex in order, and links inner completion to the outer callback.
        /// </summary>
        private sealed class SendMessageJsonAsyncState
        {
            private readonly string requestId;

            private readonly int[] requestIndex;
            private AsyncCallback outerCallback;
            private IAsyncResult outerAsyncResult;
            private bool completed;
            private readonly object sync = new object();

            public SendMessageJsonAsyncState(FdtFitsRequest request)
            {
                this.requestId = request.id;
                this.requestIndex = this.GetRequestMessageIndex(request.serviceData);
            }

            /// <summary>
            /// Registration and completion can happen in either order on different threads. The
            /// completed flag and the stored callback are read and written under one lock, so with
            /// a single Complete call the outer callback runs once, from whichever of the two
            /// methods runs second.
            /// </summary>
            public void SetCompletion(AsyncCallback callback, IAsyncResult asyncResult)
            {
                bool alreadyCompleted;
                lock (this.sync)
                {
                    this.outerCallback = callback;
                    this.outerAsyncResult = asyncResult;
                    alreadyCompleted = this.completed;
                }
                if (alreadyCompleted)
                {
                    callback?.Invoke(asyncResult);
                }
            }

            public void Complete()
            {
                AsyncCallback callback;
                IAsyncResult asyncResult;
                lock (this.sync)
                {
                    this.completed = true;
                    callback = this.outerCallback;
                    asyncResult = this.outerAsyncResult;
                }
                // If SetCompletion has not run yet, it notifies the caller once it does.
                callback?.Invoke(asyncResult);
            }

            public FdtFitsResponse BuildResponse(DtmWebUiMessage[] webUiMessages)
            {
                this.AssignMessageIndex(webUiMessages);
                return new FdtFitsResponse
                {
                    id = this.requestId,
                    responseData = webUiMessages
                };
            }

            public FdtFitsResponse BuildErrorResponse(FdtFitsError fdtFitsError)
            {
                return new FdtFitsResponse
                {
                    id = this.requestId,
                    error = fdtFitsError
                };
            }

            /// <summary>
            /// A null serviceData gives null here, which later keeps AssignMessageIndex from
            /// assigning anything.
            /// </summary>
            private int[] GetRequestMessageIndex(DtmWebUiMessage[] webUiMessages)
            {
                if (webUiMessages == null)
                {
                    return null;
                }
                return webUiMessages.Select(m => m.messageIndex).ToArray();
            }

            /// <summary>
            /// Indices are copied by position, and only when the counts match: requests with
            /// indices [7, 3] and two responses give those responses 7 and 3, while three responses
            /// leave every messageIndex untouched. A null response array counts as 0, and a null
            /// index array never matches.
            /// </summary>
            private void AssignMessageIndex(DtmWebUiMessage[] webUiMessages)
            {
                int count = webUiMessages?.Length ?? default;
                if (this.requestIndex?.Length != count)
                {
                    return;
                }
                for (int i = 0; i < count; i++)
                {
                    webUiMessages[i].messageIndex = this.requestIndex[i];
                }
            }
        }

        /// <summary>
        /// Runs as the inner operation's completion callback, possibly on another thread. It only
        /// signals completion and leaves collecting the result to EndSendMessagesJson. If it
        /// throws, Complete is not reached and the outer callback is not invoked.
        /// </summary>
        private void OnInnerCallback(IAsyncResult a)
		{
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            else
            {
                object asyncState = a.AsyncState;
                if (asyncState == null)
                {
                    throw new InvalidOperationException("AsyncState muss gesezt sein");
                }
                else
                {
                    var sendMessageJsonAsyncState = asyncState as SendMessageJsonAsyncState;

                    if (!(asyncState is SendMessageJsonAsyncState))
                    {
                        throw new InvalidOperationException("Der AsyncState muss auf " + typeof(SendMessageJsonAsyncState).FullName + " gesetzt sein. Ist aber " + asyncState.GetType().FullName);
                    }
                    else
                    {
                        this.LogDtmEvent(LogEventTypeEnum.Debug, LogContext, "NotifyAsyncOperationCompleted()");
                        sendMessageJsonAsyncState.Complete();                        
                    }
                }
            }
		}
		
        private void InnerMessaging_DtmSpecificEventOccured(FdtList<DtmEventMessage> events)
        {
            var handle = this.DtmSpecificEventOccuredJson;
            // With no subscriber, the null-conditional call skips the conversion of the event
            // batch.
            handle?.Invoke(this.dtmMessageConvertor.Convert(events));
        }
        #endregion Private Methods
        #region Logging

        protected void LogDtmEvent(LogEventTypeEnum type, string context, string message, params object[] data)
		{
		}
        #endregion
    }
}
