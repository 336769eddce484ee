using System;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {
    /// <summary>
    /// Turns each request into a blocking call. Every public request method holds one lock for its
    /// whole run, so only one transaction is ever in flight through this instance.
    /// </summary>
    internal sealed class SynchronousCommunicationProvider : ISynchronousCommunicationProvider, ITerminatable {
        #region Private Delegates

        /// <summary>
        /// Supplies the optional verbose text for a response log entry. Returning null means no
        /// verbose entry.
        /// </summary>
        private delegate string InfoFunction();

        #endregion

        #region Private Constants

        /// <summary>
        /// Failure messages are logged under this combined Debug, XmlIn and XmlOut level. Request
        /// and response lines use the Info level below.
        /// </summary>
        private const LoggingLevel LogLevel = LoggingLevel.Trace | LoggingLevel.CommunicationData | LoggingLevel.CommunicationData;
        private const LoggingLevel TransactionLogLevel = LoggingLevel.Info;

        #endregion

        #region Private Fields

        private readonly object _lockSynchronizer;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Used as the logger name for every entry, and to ask whether a level is enabled.
        /// </summary>
        private readonly string _typeName = typeof (SynchronousCommunicationProvider).FullName;

        /// <summary>
        ///     Holds the instance of an <see cref="ICommunicationRequestProvider" />. Contains methods to send different kind of
        ///     requests.
        /// </summary>
        private ICommunicationRequestProvider _requestSender;

        private ResponseReceiverBackend _responseReceiverBackend;
        private ITransactionItemAccounting _transactionItemAccounting;

        #endregion

        #region Constructors

        internal SynchronousCommunicationProvider(ICommunicationService communicationService, ILoggingService loggingService,
            ILanguageService languageService, ISettings settings)
        {
            if (communicationService == null)
                throw new ArgumentNullException("communicationService");
            if (loggingService == null)
                throw new ArgumentNullException("loggingService");
            if (languageService == null)
                throw new ArgumentNullException("languageService");
            if (settings == null)
                throw new ArgumentNullException("settings");

            // The accounting object is created first because the request sender is given it. The
            // same instance is used to discard failed requests.
            _transactionItemAccounting = new TransactionItemAccounting(loggingService);
            _requestSender = new RequestSender(communicationService, _transactionItemAccounting, loggingService, languageService);
            _loggingService = loggingService;
            _lockSynchronizer = new object();
            _responseReceiverBackend = new ResponseReceiverBackend(loggingService, languageService, settings);
            // This handler is detached again in Terminate.
            _responseReceiverBackend.Aborted += OnAbortedResponseReceiverBackend;
        }

        #endregion
        public event EventHandler<AbortEventArgs> Aborted;

        #region Public Methods

        /// <summary>
        ///     Aborts a running communication communication.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public void Abort(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            // Abort takes the same lock as the request methods. It therefore runs only between
            // transactions, never in the middle of a send and wait made on another thread.
            lock (_lockSynchronizer)
            {
                // A live subscription is cancelled first, before the abort request goes out.
                if (_responseReceiverBackend.SubscribeCallback != null)
                {
                    // A failed unsubscribe is only logged. Abort still goes on to send the abort
                    // request.
                    try
                    {
                        LogRequest(TransactionType.Unsubscribe, requestItem);
                        _requestSender.UnsubscribeRequest(requestItem);
                    }
                    catch (CommunicationException communicationException)
                    {
                        _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                            communicationException.Message, String.Empty);
                    }
                    finally
                    {
                        // The callback is cleared even when the unsubscribe request failed, so no
                        // subscription callback stays set after Abort.
                        _responseReceiverBackend.SubscribeCallback = null;
                    }
                }

                try
                {
                    LogRequest(TransactionType.Abort, requestItem);
                    // Abort sends without PrepareForResponse or WaitForResponseItem, so it returns
                    // without waiting for a reply. Unlike the unsubscribe step, a failure here is
                    // logged and then rethrown to the caller.
                    _requestSender.Abort(requestItem);
                }
                catch (CommunicationException communicationException)
                {
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Connects to the master (port) the given device is conntected.
        /// </summary>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem Connect()
        {
            lock (_lockSynchronizer)
            {
                // This stays ahead of the send. The backend is prepared for this transaction type
                // before the request goes out, and only then does the call block in
                // WaitForResponseItem. The same order is used in every request method.
                _responseReceiverBackend.PrepareForResponse(TransactionType.Connect);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.Connect, null);
                    _requestSender.ConnectRequest(_responseReceiverBackend);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.Connect);
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    // Connect has no caller-supplied request item. The pending Connect is
                    // discarded using a placeholder item with empty GUIDs, zeros, false and null.
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.Connect,
                        new RequestItem(Guid.Empty, Guid.Empty, 0, 0, false, null));
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    // This runs on success and on failure alike. When no response arrived,
                    // responseItem is still null and the log shows NoResponseReceived. A null info
                    // function result means no verbose line is written.
                    LogResponse(TransactionType.Connect, responseItem, () => null);
                }
            }
        }

        /// <summary>
        ///     Disconnects from the master (port) the given device is conntected.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem Disconnect(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.Disconnect);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.Disconnect, requestItem);
                    _requestSender.DisconnectRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.Disconnect);
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    // Every CommunicationException follows the same path: discard the pending
                    // request, log the message, then rethrow with the original stack.
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.Disconnect, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.Disconnect, responseItem, () => null);
                }
            }
        }

        /// <summary>
        ///     Reads a parameter indexed by index and subindex.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem Read(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.Read);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.Read, requestItem);
                    _requestSender.ReadRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.Read);
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.Read, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    // The format arguments are evaluated only if verbose logging is on. The lambda
                    // reads responseItem after the try block, so it sees null when no response was
                    // received.
                    LogResponse(TransactionType.Read, responseItem, () =>
                        String.Format(
                            CultureInfo.InvariantCulture,
                            Resources.ReadFinished,
                            requestItem.Index,
                            requestItem.SubIndex,
                            responseItem != null ? responseItem.CommunicationData : Resources.NoResponseReceived));
                }
            }
        }

        /// <summary>
        ///     Reads any appeared events.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem ReadAppearedEvents(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.ReadAppearedEvents);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.ReadAppearedEvents, requestItem);
                    _requestSender.ReadAppearedEventsRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.ReadAppearedEvents);
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.ReadAppearedEvents, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.ReadAppearedEvents, responseItem, () => null);
                }
            }
        }

        /// <summary>
        ///     Reads the process input data.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem ReadProcessDataIn(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.ReadProcessDataIn);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.ReadProcessDataIn, requestItem);
                    _requestSender.ReadProcessDataInRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.ReadProcessDataIn);
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.ReadProcessDataIn, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.ReadProcessDataIn, responseItem, () =>
                        String.Format(
                            CultureInfo.InvariantCulture,
                            Resources.ReadProcessDataInFinished,
                            responseItem != null ? responseItem.CommunicationData : Resources.NoResponseReceived));
                }
            }
        }

        /// <summary>
        ///     Reads the process output data.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem ReadProcessDataOut(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.ReadProcessDataOut);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.ReadProcessDataOut, requestItem);
                    _requestSender.ReadProcessDataOutRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.ReadProcessDataOut);
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.ReadProcessDataOut, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.ReadProcessDataOut, responseItem, () =>
                        String.Format(
                            CultureInfo.InvariantCulture,
                            Resources.ReadProcessDataOutFinished,
                            responseItem != null ? responseItem.CommunicationData : Resources.NoResponseReceived));
                }
            }
        }

        /// <summary>
        ///     Subscribes a parameter indexed by index and subindex.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <param name="callback"><see cref="SubscribeCallback" /> delegate to the function to be called in case of an event.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        ///     The value of 'callback' cannot be null. Parameter name: callback
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem Subscribe(IRequestItem requestItem, SubscribeCallback callback)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");
            if (callback == null)
                throw new ArgumentNullException("callback");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.Subscribe);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.Subscribe, requestItem);
                    _requestSender.SubscribeRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.Subscribe);
                    // The callback is stored only after the wait returned without an exception,
                    // and it is stored whatever the response's error code. If sending or waiting
                    // fails, the callback is never set.
                    _responseReceiverBackend.SubscribeCallback = callback;
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.Subscribe, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.Subscribe, responseItem, () => null);
                }
            }
        }

        /// <summary>
        ///     Unsubscribes a subscribed parameter indexed by index and subindex.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem Unsubscribe(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.Unsubscribe);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.Unsubscribe, requestItem);
                    _requestSender.UnsubscribeRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.Unsubscribe);

                    // The callback is cleared only on error code 0. After a failed unsubscribe,
                    // the earlier callback stays in place.
                    if (responseItem.ErrorCode == 0)
                        _responseReceiverBackend.SubscribeCallback = null;
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.Unsubscribe, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.Unsubscribe, responseItem, () => null);
                }
            }
        }

        /// <summary>
        ///     Writes a parameter indexed by index and subindex.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem Write(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.Write);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.Write, requestItem);
                    _requestSender.WriteRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.Write);
                    return responseItem;
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.Write, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.Write, responseItem, () =>
                        String.Format(
                            CultureInfo.InvariantCulture,
                            Resources.WriteFinished,
                            requestItem.Index,
                            requestItem.SubIndex,
                            responseItem != null ? requestItem.CommunicationData : Resources.NoResponseReceived));
                }
            }
        }

        /// <summary>
        ///     Writes the process output data.
        /// </summary>
        /// <param name="requestItem">An <see cref="IRequestItem" /> that contains the information of the request.</param>
        /// <returns>An <see cref="IResponseItem" /> that contains the information of the response.</returns>
        /// <exception cref="ArgumentNullException">
        ///     The value of 'requestItem' cannot be null. Parameter name: requestItem
        /// </exception>
        /// <exception cref="CommunicationException">A communication problem occurred.</exception>
        public IResponseItem WriteProcessDataOut(IRequestItem requestItem)
        {
            if (requestItem == null)
                throw new ArgumentNullException("requestItem");

            lock (_lockSynchronizer)
            {
                _responseReceiverBackend.PrepareForResponse(TransactionType.WriteProcessDataOut);
                IResponseItem responseItem = null;

                try
                {
                    LogRequest(TransactionType.WriteProcessDataOut, requestItem);
                    _requestSender.WriteProcessDataOutRequest(requestItem);
                    responseItem = _responseReceiverBackend.WaitForResponseItem(TransactionType.WriteProcessDataOut);
                }
                catch (CommunicationException communicationException)
                {
                    _transactionItemAccounting.DiscardPendingRequest(TransactionType.WriteProcessDataOut, requestItem);
                    _loggingService.LogMessage(LogLevel, _loggingService.GetMetaInfo("S"), _typeName,
                        communicationException.Message, String.Empty);
                    throw;
                }
                finally
                {
                    LogResponse(TransactionType.WriteProcessDataOut, responseItem, () =>
                        String.Format(
                            CultureInfo.InvariantCulture,
                            Resources.WriteProcessDataOutFinished,
                            responseItem != null ? requestItem.CommunicationData : Resources.NoResponseReceived));
                }

                // The return sits after the finally block. The response is therefore logged before
                // the value is returned, which has the same effect as returning inside the try in
                // the other methods.
                return responseItem;
            }
        }
        /// <summary>
        /// The teardown can be called more than once. Each part is nulled or checked after its
        /// first teardown, so a second call does nothing. The backend is terminated and disposed
        /// before its Aborted handler is detached.
        /// </summary>
        public void Terminate()
        {
            if (_responseReceiverBackend != null)
            {
                _responseReceiverBackend.Terminate();
                _responseReceiverBackend.Dispose();
                _responseReceiverBackend.Aborted -= OnAbortedResponseReceiverBackend;
                _responseReceiverBackend = null;
            }

            // The request sender is terminated only when it implements ITerminatable. Its
            // reference is dropped either way.
            var terminatable = _requestSender as ITerminatable;
            if (terminatable != null)
                terminatable.Terminate();

            if (_transactionItemAccounting != null)
            {
                _transactionItemAccounting.Terminate();
                _transactionItemAccounting = null;
            }

            _requestSender = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Connect passes a null request item, which is logged as "None" for both ids.
        /// </summary>
        private void LogRequest(TransactionType transactionType, IRequestItem requestItem)
        {
            if (_loggingService.IsLoggerEnabled(TransactionLogLevel, _typeName))
            {
                string message = String.Format(CultureInfo.InvariantCulture, "{0}...   InvokeId = {1}   CommunicationReference = {2}",
                    transactionType,
                    requestItem != null ? requestItem.InvokeId.ToString() : "None",
                    requestItem != null ? requestItem.CommunicationReference.ToString() : "None");

                _loggingService.LogMessage(TransactionLogLevel, _loggingService.GetMetaInfo("S"), _typeName, message, String.Empty);
            }
        }

        /// <summary>
        /// The info function is called only when Verbose logging is enabled. This keeps the cost of
        /// String.Format off the normal path.
        /// </summary>
        private void LogResponse(TransactionType transactionType, IResponseItem responseItem, InfoFunction infoFunction)
        {
            if (_loggingService.IsLoggerEnabled(TransactionLogLevel, _typeName))
            {
                string message = String.Format(CultureInfo.InvariantCulture, "...{0}   InvokeId = {1}   CommunicationReference = {2}",
                    transactionType,
                    responseItem != null ? responseItem.InvokeId.ToString() : Resources.NoResponseReceived,
                    responseItem != null ? responseItem.CommunicationReference.ToString() : Resources.NoResponseReceived);

                _loggingService.LogMessage(TransactionLogLevel, _loggingService.GetMetaInfo("S"), _typeName, message, String.Empty);
            }

            if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
            {
                string info = infoFunction();
                if (info != null)
                    _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName,
                        info, String.Empty);
            }
        }

        /// <summary>
        /// Aborted handlers run under the transaction lock, so they never overlap a request made on
        /// another thread. Monitor locks are reentrant, so a handler can call back into this
        /// instance on the same thread.
        /// </summary>
        private void OnAbortedResponseReceiverBackend(object sender, AbortEventArgs e)
        {
            lock (_lockSynchronizer)
            {
                // The handler is copied to a local before the null check, so a concurrent removal
                // cannot turn it null between the check and the call.
                EventHandler<AbortEventArgs> handler = Aborted;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds one request, its response and a keep-alive flag. Type is fixed when the item is
    /// constructed. The other members can be changed at any time.
    /// </summary>
    internal sealed class TransactionItem : ITransactionItem {
        #region Constructors
        internal TransactionItem(TransactionType type) {
            Type = type;
        }
        #endregion
        public bool KeepAlive { get; set; }

        public IRequestItem RequestItem { get; set; }
        public IResponseItem ResponseItem { get; set; }
        public TransactionType Type { get; private set; }
    }
}
