/*
 * Drives the JSON bridge for a DTM's WebUI messages against a fake typed DTM. JSON messages
 * carrying a type name and data become typed requests, which the fake records and answers later.
 * The bridge turns the typed answers, failures and raised events back into JSON. Send begins a
 * request, lets the fake finish it, waits for the callback and ends it, so Finish must always
 * follow the begin call. xUnit builds the class anew for each test, so every test gets a new fake
 * and bridge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Fdt;
using Fdt.Dtm;
using Fdt.Fits;
using Fdt.Frame.Storage;
using Newtonsoft.Json.Linq;
using OEMFDTContainer.Runtime.Utilities.Fdt3.Ui;
using Xunit;

namespace RuntimeUtilities.Tests
{
    /// <summary>The WebUI JSON bridge (048) in front of a DTM's typed messaging.</summary>
    public class WebUiJsonTests
    {
        private readonly DtmMessaging dtm = new DtmMessaging();

        private readonly DtmUiMessagingJson bridge;

        public WebUiJsonTests()
        {
            bridge = new DtmUiMessagingJson(dtm);
        }

        private FdtFitsResponse Send(params DtmWebUiMessage[] messages)
        {
            using (var done = new ManualResetEvent(false))
            {
                // The fake keeps its task open until Finish, so the callback cannot fire before
                // this call returns.
                var asyncResult = bridge.BeginSendMessagesJson(new FdtFitsRequest { id = "r1", serviceData = messages }, r => done.Set(), null);
                // Finish completes the task made by the begin call. The callback then runs as a
                // continuation, so the wait below is needed before ending.
                dtm.Finish();
                // The five-second bound makes a callback that never comes fail the test instead of
                // hanging it.
                Assert.True(done.WaitOne(5000));
                return bridge.EndSendMessagesJson(asyncResult);
            }
        }

        private static DtmWebUiMessage Message(int index, string type, string data)
        {
            return new DtmWebUiMessage { messageIndex = index, messageType = type, messageData = data };
        }

        [Fact]
        public void JsonRequestsReachTheDtmTypedAndResponsesComeBackAsJson()
        {
            DtmWebUiMessage[] events = null;
            FdtFitsDataSubSetInfo[] committed = null;
            bridge.DtmSpecificEventOccuredJson += e => events = e;
            bridge.TransactionCommittedJson += c => committed = c;

            // The first message names its type by short name and the second by full name; both
            // resolve to EchoRequest. Indices 4 and 9 must come back on the matching responses.
            var response = Send(Message(4, "EchoRequest", "{\"Text\":\"a\"}"), Message(9, typeof(EchoRequest).FullName, "{\"Text\":\"b\"}"));
            // Events are raised only after the handlers above are attached, so both variables get
            // set.
            dtm.RaiseEvents();

            Assert.Equal(new[] { "a", "b" }, dtm.Received.Select(r => r.Text));
            Assert.Equal("r1", response.id);
            Assert.Null(response.error);
            Assert.Equal(new[] { 4, 9 }, response.responseData.Select(m => m.messageIndex));
            Assert.Equal("EchoResponse", response.responseData[1].messageType);
            // The fake upper-cases the text, so "b" comes back as "B", and the response type is
            // named by its short name.
            Assert.Equal("B", (string)JObject.Parse(response.responseData[1].messageData)["Text"]);
            Assert.Equal("Echoed", events.Single().messageType);
            // The typed commit info maps to the FITS dictionary and action of the same name.
            Assert.Equal(FdtFitsSubsetDictionary.BulkData, committed.Single().dictionary);
            Assert.Equal(FdtFitsDataSubsetModificationAction.Deleted, committed.Single().modificationAction);
        }

        [Fact]
        public void FailedCancelledAndUnknownRequestsComeBackAsErrors()
        {
            // The outer exception has an inner one. The error message is JSON whose details list
            // each exception as "Type: message", joined by CRLF.
            dtm.Failure = new InvalidOperationException("outer", new FormatException("inner"));
            var failed = Send(Message(1, "EchoRequest", "{}"));
            dtm.Failure = new FdtOperationCancelledException();
            // A cancellation maps to its own response code and carries no response data.
            var cancelled = Send(Message(1, "EchoRequest", "{}"));

            Assert.Equal("r1", failed.id);
            Assert.Equal(FdtFitsResponseCode.FdtOperationFailedError, failed.error.responseCode);
            var details = JObject.Parse(failed.error.message);
            Assert.Equal(typeof(InvalidOperationException).FullName, (string)details["exceptionFullName"]);
            Assert.Equal("InvalidOperationException: outer\r\nFormatException: inner", (string)details["exceptionDetails"]);
            Assert.Equal(FdtFitsResponseCode.FdtOperationCancelledError, cancelled.error.responseCode);
            Assert.Null(cancelled.responseData);
            // A type name that maps to no request type throws as soon as the request is begun.
            Assert.Throws<FdtOperationFailedException>(() => bridge.BeginSendMessagesJson(
                new FdtFitsRequest { serviceData = new[] { Message(1, "Unknown", "{}") } }, r => { }, null));
            // The bridge's typed begin call is refused.
            Assert.Throws<InvalidOperationException>(() => bridge.BeginSendMessages(null, null, null, null));
        }

        [Fact]
        public void ADtmThatAnswersAtOnceStillCallsTheCallerBack()
        {
            // With AnswerAtOnce the fake completes the task and calls back inside
            // BeginSendMessages.
            dtm.AnswerAtOnce = true;
            IAsyncResult called = null;

            var asyncResult = bridge.BeginSendMessagesJson(new FdtFitsRequest { id = "r2", serviceData = new[] { Message(3, "EchoRequest", "{\"Text\":\"c\"}") } }, r => called = r, null);

            // The caller's callback receives the same IAsyncResult the begin call returns, even
            // though it ran before that call returned.
            Assert.Same(asyncResult, called);
            Assert.Equal("C", (string)JObject.Parse(bridge.EndSendMessagesJson(asyncResult).responseData.Single().messageData)["Text"]);
        }

        /// <summary>A DTM's typed messaging that answers each EchoRequest once the test lets it finish, or at once.</summary>
        private sealed class DtmMessaging : IDtmUiMessaging
        {
            /// <summary>
            /// Set by each BeginSendMessages and completed by Finish; calling Finish before any
            /// begin call finds it null.
            /// </summary>
            private TaskCompletionSource<FdtList<DtmResponseMessage>> pending;

            /// <summary>
            /// Grows across calls, so Finish answers every request received so far, not only the
            /// latest batch.
            /// </summary>
            public readonly List<EchoRequest> Received = new List<EchoRequest>();

            public Exception Failure;

            public bool AnswerAtOnce;

            /// <summary>
            /// The event type name resolves to no loaded type; the bridge is built over it all the
            /// same.
            /// </summary>
            public DtmMessageTypes UiMessageTypes => new DtmMessageTypes
            {
                RequestMessageTypes = new FdtList<MessageType>(new MessageType { MsgType = typeof(EchoRequest).AssemblyQualifiedName }),
                ResponseMessageTypes = new FdtList<MessageType>(new MessageType { MsgType = typeof(EchoResponse).AssemblyQualifiedName }),
                EventMessageTypes = new FdtList<MessageType>(new MessageType { MsgType = "Missing.Event, Missing" }),
            };

            public event TransactionStartedEventHandler TransactionStarted;

            public event TransactionCommittedEventHandler TransactionCommitted;

            public event TransactionClosedEventHandler TransactionClosed;

            public event DtmUiEventOccuredEventHandler DtmSpecificEventOccured;

            public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState)
            {
                // Every request must be an EchoRequest; the cast throws for any other type.
                Received.AddRange(requests.Cast<EchoRequest>());
                // asyncState is handed to the task, which reports it as its AsyncState.
                pending = new TaskCompletionSource<FdtList<DtmResponseMessage>>(asyncState);
                if (AnswerAtOnce)
                {
                    Finish();
                    callback(pending.Task);
                    return pending.Task;
                }

                // Otherwise the callback runs as a continuation once Finish completes the task.
                pending.Task.ContinueWith(t => callback(t));
                return pending.Task;
            }

            public void Finish()
            {
                if (Failure != null)
                {
                    // A set Failure takes precedence over answering; the exception surfaces when
                    // the response is ended.
                    pending.SetException(Failure);
                    return;
                }
                pending.SetResult(new FdtList<DtmResponseMessage>(Received.Select(r => new EchoResponse { Text = r.Text.ToUpperInvariant() })));
            }

            public void RaiseEvents()
            {
                // The events are invoked directly, and raising one with no handler attached throws
                // a NullReferenceException.
                DtmSpecificEventOccured(new FdtList<DtmEventMessage>(new Echoed()));
                TransactionCommitted(new FdtList<DataSubsetInfo>(new DataSubsetInfo
                {
                    Dictionary = DataSubsetDictionary.BulkData,
                    Key = "k",
                    ModificationAction = DataSubsetModificationAction.Deleted
                }));
            }

            public void CancelSendMessages(IAsyncResult asyncResult)
            {
            }

            public FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult)
            {
                // GetResult rethrows the task's own exception rather than an AggregateException,
                // so the bridge sees Failure itself.
                return ((Task<FdtList<DtmResponseMessage>>)asyncResult).GetAwaiter().GetResult();
            }
        }
    }

    /// <summary>
    /// The bridge's JSON maps to and from these data contract members; Text is the one field that
    /// is echoed.
    /// </summary>
    [DataContract]
    public class EchoRequest : DtmRequestMessage
    {
        [DataMember]
        public string Text { get; set; }
    }

    [DataContract]
    public class EchoResponse : DtmResponseMessage
    {
        [DataMember]
        public string Text { get; set; }
    }

    /// <summary>
    /// Has no members; only its type name reaches the JSON event.
    /// </summary>
    public class Echoed : DtmEventMessage
    {
    }
}
