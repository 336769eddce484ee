/*
 * Matches responses to earlier requests and hands them on, by transaction type, to
 * ResponseReceiverBackend on a background thread. HandleRequest stores a copy of each request in a
 * pending-request list. HandleResponse finds the first pending request with the same type and
 * invoke id and moves it, with the response attached, to a pending-response list; keep-alive
 * entries stay in place and a copy is queued instead. The thread started in the constructor drains
 * that list about every 10 ms and dispatches each item. Connect and subscribe responses add
 * keep-alive Abort and ReadAppearedEvents entries, while abort, disconnect and communication
 * errors clear both lists and the connected flag, which gates the data responses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {
    internal sealed class TransactionItemAccounting : ITransactionItemAccounting, ITerminatable {
        /// <summary>
        /// Requests still waiting for a response; it also holds keep-alive Abort and
        /// ReadAppearedEvents entries, which stay until unsubscribe removes one or the list is
        /// cleared.
        /// </summary>
        private IList<ITransactionItem> _pendingRequests;
        /// <summary>
        /// Matched transactions, each with its ResponseItem set, waiting for the delivery thread;
        /// HandleResponse fills it and DeliverResponses empties it.
        /// </summary>
        private IList<ITransactionItem> _pendingResponses;
        /// <summary>
        /// Trace messages are written only when the logger is enabled for this combined level.
        /// </summary>
        private const LoggingLevel TRACELEVEL = LoggingLevel.Trace | LoggingLevel.CommunicationData;
        /// <summary>
        /// Set by a connect response and cleared by abort, disconnect or a communication error;
        /// while it is false, read, write, process-data, event, subscribe and unsubscribe responses
        /// are not forwarded.
        /// </summary>
        private bool _connected;
        /// <summary>
        /// Loop condition of DeliverResponses; Terminate clears it.
        /// </summary>
        private bool _deliveringActive;
        private ILoggingService _loggingService;
        /// <summary>
        /// Single lock for both lists; every access to them in this class takes it.
        /// </summary>
        private readonly object _synchronizer;
        private Thread _responseDeliveringThread;

        /// <summary>
        /// Creates its own lock and two empty lists, so of the private constructor's null checks
        /// only the logging service one can fail through this path.
        /// </summary>
        internal TransactionItemAccounting(ILoggingService loggingService)
            : this(new object(),
                   new List<ITransactionItem>(),
                   new List<ITransactionItem>(),
                   loggingService) {}

        private TransactionItemAccounting(object synchronizer,
                                          IList<ITransactionItem> pendingRequests,
                                          IList<ITransactionItem> pendingResponses,
                                          ILoggingService loggingService) {
            if (synchronizer == null) {
                throw new ArgumentNullException("synchronizer");
            }
            if (pendingRequests == null) {
                throw new ArgumentNullException("pendingRequests");
            }
            if (pendingResponses == null) {
                throw new ArgumentNullException("pendingResponses");
            }
            if (loggingService == null) {
                throw new ArgumentNullException("loggingService");
            }
            _synchronizer = synchronizer;
            _pendingRequests = pendingRequests;
            _pendingResponses = pendingResponses;
            _loggingService = loggingService;

            // The flag must be true before Start, otherwise the new thread could read false and
            // leave its loop at once.
            _deliveringActive = true;
            // As a background thread it does not keep the process running after the foreground
            // threads end.
            _responseDeliveringThread = new Thread(ResponseDeliverer) {
                                                                    Name = string.Format("{0}: Response deliverer thread",
                                                                                         GetType().Namespace),
                                                                    IsBackground = true
                                                                };
            // The instance travels in an object array that the static ResponseDeliverer unpacks
            // before calling DeliverResponses on it.
            _responseDeliveringThread.Start(new object[] {this});
        }

        /// <summary>
        /// Used both for Abort responses and for any response that carries a
        /// CommunicationErrorException. It drops every pending request, including the keep-alive
        /// ones, and every undelivered response, then notifies the backend; data responses that
        /// this pass had already taken into its queue still reach the switch but are filtered by
        /// the connected check.
        /// </summary>
        private void DeliverAbortResponse(IResponseItem responseItem) {
            // clear pending request/response lists
            lock (_synchronizer) {
                _pendingRequests.Clear();
                _pendingResponses.Clear();
                _connected = false;
            }

            // send io-link abort response
            ResponseReceiverBackend.AbortResponse(responseItem);
        }

        private void DeliverConnectResponse(IResponseItem responseItem) {
            // we have to set this flag before OnConnectResponse
            // is called, otherwise other responses will not be delivered
            _connected = true;

            // send io-link connect response
            ResponseReceiverBackend.ConnectResponse(responseItem);

            // put abort transaction into pending request list
            lock (_synchronizer) {
                // Registers a keep-alive Abort transaction with an empty invoke id on this
                // communication reference, so every abort response with that empty id matches in
                // HandleResponse and is delivered each time it arrives.
                _pendingRequests.Add(new TransactionItem(TransactionType.Abort) {
                                                                                     RequestItem = new RequestItem(Guid.Empty,
                                                                                                                   responseItem.CommunicationReference,
                                                                                                                   0,
                                                                                                                   0,
                                                                                                                   false,
                                                                                                                   null),
                                                                                     KeepAlive = true
                                                                                 });
            }
        }

        /// <summary>
        /// Clears state the same way as an abort, but it is only reached for a Disconnect
        /// transaction without a communication error.
        /// </summary>
        private void DeliverDisconnectResponse(IResponseItem responseItem) {
            // first, clear pending request/response lists
            lock (_synchronizer) {
                _pendingRequests.Clear();
                _pendingResponses.Clear();
                _connected = false;
            }

            // then, send io-link disconnect response
            ResponseReceiverBackend.DisconnectResponse(responseItem);
        }

        /// <summary>
        /// Like the other plain delivery methods, it forwards only while connected; a response
        /// arriving after an abort or disconnect is dropped without any log entry.
        /// </summary>
        private void DeliverReadAppearedEventsResponse(IResponseItem responseItem) {
            if (_connected) {
                ResponseReceiverBackend.ReadAppearedEventsResponse(responseItem);
            }
        }

        private void DeliverReadProcessDataInResponse(IResponseItem responseItem) {
            if (_connected) {
                ResponseReceiverBackend.ReadProcessDataInResponse(responseItem);
            }
        }

        private void DeliverReadProcessDataOutResponse(IResponseItem responseItem) {
            if (_connected) {
                ResponseReceiverBackend.ReadProcessDataOutResponse(responseItem);
            }
        }

        private void DeliverReadResponse(IResponseItem responseItem) {
            if (_connected) {
                ResponseReceiverBackend.ReadResponse(responseItem);
            }
        }

        /// <summary>
        /// After forwarding, it adds a keep-alive ReadAppearedEvents request that reuses the
        /// subscribe's invoke id, so event responses with that id keep matching in HandleResponse
        /// until an unsubscribe removes the entry.
        /// </summary>
        private void DeliverSubscribeResponse(IResponseItem responseItem) {
            if (!_connected) {
                return;
            }

            // send io-link response
            ResponseReceiverBackend.SubscribeResponse(responseItem);

            // put read appeared event transaction into pending request list
            lock (_synchronizer) {
                _pendingRequests.Add(new TransactionItem(TransactionType.ReadAppearedEvents) {
                                                                                                 RequestItem = new RequestItem(responseItem.InvokeId,
                                                                                                                               responseItem.CommunicationReference,
                                                                                                                               0,
                                                                                                                               0,
                                                                                                                               false,
                                                                                                                               null),
                                                                                                 KeepAlive = true
                                                                                             });
            }
        }

        /// <summary>
        /// The search matches on type and KeepAlive only, not on invoke id, so it removes the
        /// earliest added entry; with two active subscriptions, one unsubscribe leaves one entry in
        /// place.
        /// </summary>
        private void DeliverUnsubscribeResponse(IResponseItem responseItem) {
            if (!_connected) {
                return;
            }

            // send io-link response
            ResponseReceiverBackend.UnsubscribeResponse(responseItem);

            // remove one appeared event
            lock (_synchronizer) {
                ITransactionItem transactionItem = null;

                foreach (ITransactionItem item in _pendingRequests) {
                    if (item.Type == TransactionType.ReadAppearedEvents &&
                        item.KeepAlive) {
                        transactionItem = item;
                        break;
                    }
                }

                // Nothing is removed when no entry exists, for example after an abort has cleared
                // the list.
                if (transactionItem != null) {
                    _pendingRequests.Remove(transactionItem);
                }
            }
        }

        private void DeliverWriteProcessDataOutResponse(IResponseItem responseItem) {
            if (_connected) {
                ResponseReceiverBackend.WriteProcessDataOutResponse(responseItem);
            }
        }

        private void DeliverWriteResponse(IResponseItem responseItem) {
            if (_connected) {
                ResponseReceiverBackend.WriteResponse(responseItem);
            }
        }

        /// <summary>
        /// Each pass moves all pending responses into a local queue under the lock and then
        /// dispatches them outside it, so HandleResponse can keep adding responses while backend
        /// callbacks run.
        /// </summary>
        public void DeliverResponses() {
            string loggerName = GetType().FullName;

            while (_deliveringActive) {
                // A timed Join on the current thread cannot see that thread end, so it returns
                // after 10 ms and acts as the pause between polls.
                Thread.CurrentThread.Join(10);

                try {
                    // A fresh queue on each pass; responses added after the move wait for the next
                    // pass.
                    Queue<ITransactionItem> responseQueue = new Queue<ITransactionItem>();

                    lock (_synchronizer) {
                        if (_pendingResponses.Count > 0) {
                            // log
                            if (_loggingService.IsLoggerEnabled(TRACELEVEL, loggerName)) {
                                string message = Resources.ResponsesMoving;
                                _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                            }

                            // move pending response items into response queue
                            foreach (ITransactionItem transacationItem in _pendingResponses) {
                                responseQueue.Enqueue(transacationItem);
                            }

                            // Cleared under the same lock as the copy, so a response added
                            // meanwhile cannot be queued twice or skipped.
                            _pendingResponses.Clear();

                            // log
                            if (_loggingService.IsLoggerEnabled(TRACELEVEL, loggerName)) {
                                string message = Resources.ResponsesMoved;
                                _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                            }
                        }
                    }

                    while (responseQueue.Count > 0) {
                        ITransactionItem transacationItem = responseQueue.Dequeue();
                        TransactionType transactionType = transacationItem.Type;
                        IResponseItem responseItem = transacationItem.ResponseItem;
                        Guid invokeId = responseItem.InvokeId;

                        // log
                        if (_loggingService.IsLoggerEnabled(TRACELEVEL, loggerName)) {
                            string message = string.Format(CultureInfo.InvariantCulture, Resources.ResponseDelivering,
                                                           transactionType, invokeId);
                            _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                        }

                        // A CommunicationErrorException, or a subclass of it, overrides the
                        // transaction type: whatever the response answered, it is delivered as an
                        // abort and resets the connection state.
                        if (responseItem.Exception is CommunicationErrorException) {
                            // log warning
                            {
                                string message = string.Format(CultureInfo.InvariantCulture,
                                                               Resources.ResponseWithErrorReceived, transactionType,
                                                               invokeId, responseItem.Exception.Message);
                                _loggingService.LogMessage(LoggingLevel.Warning, string.Empty, loggerName, message,
                                                           string.Empty);
                            }

                            // handle io-link abort
                            DeliverAbortResponse(responseItem);
                        } else {
                            // handle response by type
                            switch (transactionType) {
                                case TransactionType.Connect:
                                    DeliverConnectResponse(responseItem);
                                    break;
                                case TransactionType.Disconnect:
                                    DeliverDisconnectResponse(responseItem);
                                    break;
                                case TransactionType.Read:
                                    DeliverReadResponse(responseItem);
                                    break;
                                case TransactionType.Write:
                                    DeliverWriteResponse(responseItem);
                                    break;
                                case TransactionType.ReadProcessDataIn:
                                    DeliverReadProcessDataInResponse(responseItem);
                                    break;
                                case TransactionType.ReadProcessDataOut:
                                    DeliverReadProcessDataOutResponse(responseItem);
                                    break;
                                case TransactionType.WriteProcessDataOut:
                                    DeliverWriteProcessDataOutResponse(responseItem);
                                    break;
                                case TransactionType.ReadAppearedEvents:
                                    DeliverReadAppearedEventsResponse(responseItem);
                                    break;
                                case TransactionType.Subscribe:
                                    DeliverSubscribeResponse(responseItem);
                                    break;
                                case TransactionType.Unsubscribe:
                                    DeliverUnsubscribeResponse(responseItem);
                                    break;
                                case TransactionType.Abort:
                                    DeliverAbortResponse(responseItem);
                                    break;
                                default:
                                    // The throw leaves the inner loop for the catch below, which
                                    // logs it; items still in this pass's queue are not
                                    // dispatched, because the next pass starts with a new queue.
                                    throw new EnumOutOfRangeException(typeof (TransactionType),
                                                                      transactionType.ToString());
                            }
                        }

                        // log
                        if (_loggingService.IsLoggerEnabled(TRACELEVEL, loggerName)) {
                            string message = string.Format(CultureInfo.InvariantCulture, Resources.ResponseDelivered,
                                                           transactionType, invokeId);
                            _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                        }
                    }
                } catch (Exception e) {
                    // A ThreadAbortException, raised by Terminate, ends the loop; any other
                    // exception is logged and polling continues.
                    if (e is ThreadAbortException) {
                        break;
                    }

                    if (_loggingService.IsLoggerEnabled(LoggingLevel.Error, loggerName)) {
                        _loggingService.LogException(e, loggerName);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first pending request with the same type and invoke id, keep-alive entries
        /// included; with no match nothing changes. Removing inside the foreach works only because
        /// the break leaves the enumeration straight after.
        /// </summary>
        public void DiscardPendingRequest(TransactionType transactionType, IRequestItem requestItem) {
            if (requestItem == null) {
                throw new ArgumentNullException("requestItem");
            }

            lock (_synchronizer) {
                string loggerName = GetType().FullName;
                bool traceEnabled = _loggingService.IsLoggerEnabled(TRACELEVEL, loggerName);

                if (traceEnabled) {
                    string message = string.Format(CultureInfo.InvariantCulture, Resources.PendingRequestDiscarding,
                                                   transactionType);
                    _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                }

                // Failures are logged, not thrown, so only a null requestItem reaches the caller
                // as an exception.
                try {
                    foreach (ITransactionItem item in _pendingRequests) {
                        if (item.Type == transactionType &&
                            item.RequestItem.InvokeId == requestItem.InvokeId) {
                            _pendingRequests.Remove(item);
                            break;
                        }
                    }

                    if (traceEnabled) {
                        string message = string.Format(CultureInfo.InvariantCulture, Resources.PendingRequestDiscarded,
                                                       transactionType);
                        _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                    }
                } catch (Exception e) {
                    if (_loggingService.IsLoggerEnabled(LoggingLevel.Error, loggerName)) {
                        _loggingService.LogException(e, loggerName);
                    }
                }
            }
        }


        /// <summary>
        /// Appends a copy of the caller's request as a one-shot transaction. Duplicates with the
        /// same type and invoke id are all kept, and each later response consumes one of them in
        /// insertion order.
        /// </summary>
        public void HandleRequest(TransactionType transactionType, IRequestItem requestItem) {
            if (requestItem == null) {
                throw new ArgumentNullException("requestItem");
            }

            lock (_synchronizer) {
                string loggerName = GetType().FullName;
                bool traceEnabled = _loggingService.IsLoggerEnabled(TRACELEVEL, loggerName);

                // log
                if (traceEnabled) {
                    string message = string.Format(CultureInfo.InvariantCulture, Resources.RequestHandling,
                                                   transactionType);
                    _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                }

                try {
                    // insert transaction into pending request list
                    _pendingRequests.Add(new TransactionItem(transactionType) {
                                                                                  RequestItem = new RequestItem(requestItem)
                                                                              });

                    // log
                    if (traceEnabled) {
                        string message = string.Format(CultureInfo.InvariantCulture, Resources.RequestHandled,
                                                       transactionType);
                        _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                    }
                } catch (Exception e) {
                    if (_loggingService.IsLoggerEnabled(LoggingLevel.Error, loggerName)) {
                        _loggingService.LogException(e, loggerName);
                    }
                }
            }
        }

        /// <summary>
        /// A response with no matching pending request is dropped after the trace log; errors
        /// inside the lock are logged rather than thrown.
        /// </summary>
        public void HandleResponse(TransactionType transactionType, IResponseItem responseItem) {
            if (responseItem == null) {
                throw new ArgumentNullException("responseItem");
            }

            lock (_synchronizer) {
                string loggerName = GetType().FullName;

                try {
                    bool traceEnabled = _loggingService.IsLoggerEnabled(TRACELEVEL, loggerName);

                    // log
                    if (traceEnabled) {
                        string message = string.Format(CultureInfo.InvariantCulture, Resources.ResponseHandling,
                                                       transactionType);
                        _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                    }

                    // get response item data
                    responseItem = new ResponseItem(responseItem);

                    // Iterates over a snapshot array so the list can be changed inside the loop.
                    ITransactionItem[] items = new ITransactionItem[_pendingRequests.Count];
                    _pendingRequests.CopyTo(items, 0);

                    foreach (ITransactionItem item in items) {
                        if (item.Type == transactionType &&
                            item.RequestItem.InvokeId == responseItem.InvokeId) {
                            // Keep-alive items stay pending so they can match again. Each
                            // match of a keep-alive item queues a copy with its own response.
                            ITransactionItem matchedItem = item;
                            if (!item.KeepAlive) {
                                _pendingRequests.Remove(item);
                            } else {
                                matchedItem = new TransactionItem(item.Type) {
                                                                                 RequestItem = new RequestItem(item.RequestItem),
                                                                                 KeepAlive = true
                                                                             };
                            }

                            // For a one-shot request the original item itself carries the
                            // response; it is already out of _pendingRequests, so a second
                            // response with the same id finds nothing unless another request was
                            // added.
                            matchedItem.ResponseItem = responseItem;

                            _pendingResponses.Add(matchedItem);

                            break;
                        }
                    }

                    // log
                    if (traceEnabled) {
                        string message = string.Format(CultureInfo.InvariantCulture, Resources.ResponseHandled,
                                                       transactionType);
                        _loggingService.LogMessage(TRACELEVEL, string.Empty, loggerName, message, string.Empty);
                    }
                } catch (Exception e) {
                    if (_loggingService.IsLoggerEnabled(LoggingLevel.Error, loggerName)) {
                        _loggingService.LogException(e, loggerName);
                    }
                }
            }
        }

        /// <summary>
        /// Thread entry point; it expects the array built in the constructor, with the instance at
        /// index 0.
        /// </summary>
        private static void ResponseDeliverer(object obj) {
            object[] objs = (object[]) obj;
            ((ITransactionItemAccounting) objs[0]).DeliverResponses();
        }


        #region ITransactionItemAccounting Members

        /// <summary>
        /// Receiver of every delivered response; it must be set before the first response reaches
        /// the delivery thread, because every dispatch method calls it directly.
        /// </summary>
        public ICommunicationResponseProvider ResponseReceiverBackend { get; set; }

        #endregion

        #region ITerminatable Members

        /// <summary>
        /// Stops delivery, then clears and releases both lists and the logging service; later calls
        /// to the other methods find them null.
        /// </summary>
        public void Terminate() {
            // let deliverer thread finish
            _deliveringActive = false;

            // abort deliverer thread
            if (_responseDeliveringThread != null) {
                // Abort raises a ThreadAbortException in the delivery thread, which the catch in
                // DeliverResponses turns into a loop exit.
                _responseDeliveringThread.Abort();
                _responseDeliveringThread = null;
            }

            // free memory
            lock (_synchronizer) {
                _pendingRequests.Clear();
                _pendingRequests = null;
                _pendingResponses.Clear();
                _pendingResponses = null;
                _loggingService = null;
            }
        }

        #endregion
    }
}
