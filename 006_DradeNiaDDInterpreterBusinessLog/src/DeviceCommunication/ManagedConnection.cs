/*
 * Holds the shared state of one device connection: its ConnectionState, the communication
 * reference obtained by ConnectionController on connect, and the synchronous communication
 * provider. Each IO-Link operation first checks the reference. An empty Guid means no session, so
 * the operation throws CommunicationAbortException. Otherwise it wraps the arguments and the
 * reference in a RequestItem and forwards it to the provider. Writes to the state, and access to
 * the reference and provider, use one lock, and state changes raise ConnectionStateChanged.
 */
using System;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Represents a managed connection.
    /// </summary>
    internal class ManagedConnection : IManagedConnection
    {
        /// <summary>
        /// Guid.Empty means there is no session; the controller sets this after a successful
        /// connect and clears it on disconnect or abort.
        /// </summary>
        private Guid _communicationReference;
        private ConnectionState _connectionState;
        /// <summary>
        /// One lock serves the reference, the provider and state changes, and it is also held while
        /// ConnectionStateChanged handlers run.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly ILanguageService _languageService;
        private readonly ILoggingService _loggingService;

        private ISynchronousCommunicationProvider _synchronousCommunicationProvider;

        private readonly string _typeName = typeof(ManagedConnection).FullName;

        internal ManagedConnection(ILoggingService loggingService, ILanguageService languageService)
        {
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            if (languageService == null)
            {
                throw new ArgumentNullException("languageService");
            }

            _loggingService = loggingService;
            _languageService = languageService;
        }

        #region IManagedConnection members

        /// <summary>
        /// Occurs if the ConnectionState has been changed.
        /// </summary>
        public event EventHandler ConnectionStateChanged;

        /// <summary>
        /// Gets the connection state.
        /// </summary>
        public ConnectionState ConnectionState
        {
            // Reads without the lock; only writes are synchronized.
            get { return _connectionState; }

            // Setting the current value again raises no event. For example, assigning Disconnected
            // while already Disconnected is a no-op.
            internal set
            {
                lock (_lockObject)
                {
                    if (_connectionState == value)
                    {
                        return;
                    }

                    _connectionState = value;

                    // Copying to a local avoids a race with a subscriber removing itself between
                    // the null check and the call.
                    var handler = ConnectionStateChanged;
                    if (handler != null)
                    {
                        // Handlers run with the lock held, so other threads reading the reference
                        // or provider wait until the handlers return.
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Executes the IO-Link read communication operation.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="subindex">Subindex.</param>
        /// <param name="processDataValid">This parameter has no functionality for the
        /// respective server.</param>
        /// <param name="communicationData">Communication data.</param>
        public IResponseItem Read(ushort index, byte subindex, bool processDataValid, string communicationData)
        {
            // Reads must not be sent without a session; the localized exception tells callers the
            // connection was aborted or never established.
            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, index, subindex, processDataValid, communicationData);
            return SynchronousCommunicationProvider.Read(request);
        }

        /// <summary>
        /// Executes the IO-Link ReadAppearedEvents communication operation.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="subindex">Subindex.</param>
        /// <param name="processDataValid">This parameter has no functionality for the
        /// respective server.</param>
        /// <param name="communicationData">Communication data.</param>
        public IResponseItem ReadAppearedEvents(ushort index, byte subindex, bool processDataValid, string communicationData)
        {
            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, index, subindex, processDataValid, communicationData);
            return SynchronousCommunicationProvider.ReadAppearedEvents(request);
        }


        /// <summary>
        /// Same pattern as Read, but the request is forwarded to the provider's process-data-in
        /// read.
        /// </summary>
        public IResponseItem ReadProcessDataIn(ushort index, byte subindex, bool processDataValid, string communicationData)
        {
            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, index, subindex, processDataValid, communicationData);
            return SynchronousCommunicationProvider.ReadProcessDataIn(request);
        }

        /// <summary>
        /// Same pattern as Read, targeting the provider's process-data-out read.
        /// </summary>
        public IResponseItem ReadProcessDataOut(ushort index, byte subindex, bool processDataValid, string communicationData)
        {
            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, index, subindex, processDataValid, communicationData);
            return SynchronousCommunicationProvider.ReadProcessDataOut(request);
        }

        /// <summary>
        /// Executes the IO-Link subscribe communication opertion
        /// </summary>
        /// <param name="callback">Delegate called with the asynchronous published data.</param>
        public IResponseItem Subscribe(SubscribeCallback callback)
        {
            // Subscribe carries no index or data of its own: it sends index 0, subindex 0, an
            // empty string and the callback for published data.
            var communicationData = string.Empty;

            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, 0x0000, 0x00, false, communicationData);
            return SynchronousCommunicationProvider.Subscribe(request, callback);
        }

        /// <summary>
        /// Executes the IO-Link unsubscribe communication operation.
        /// </summary>
        public IResponseItem Unsubscribe()
        {
            // Mirrors Subscribe with the same zero index and empty data, so the provider can
            // identify the subscription by the reference alone.
            var communicationData = string.Empty;

            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, 0x0000, 0x00, false, communicationData);
            return SynchronousCommunicationProvider.Unsubscribe(request);
        }

        /// <summary>
        /// Executes the IO-Link write communication operation.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="subindex">Subindex.</param>
        /// <param name="processDataValid">This parameter has no functionality for the
        /// respective server.</param>
        /// <param name="communicationData">Communication data.</param>
        public IResponseItem Write(ushort index, byte subindex, bool processDataValid, string communicationData)
        {
            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, index, subindex, processDataValid, communicationData);
            return SynchronousCommunicationProvider.Write(request);
        }

        /// <summary>
        /// Same pattern as Write, targeting the provider's process-data-out write.
        /// </summary>
        public IResponseItem WriteProcessDataOut(ushort index, byte subindex, bool processDataValid, string communicationData)
        {
            if (CommunicationReference == Guid.Empty)
            {
                throw new CommunicationAbortException(_languageService.GetText(_typeName + ".ExceptionCommunicationAbort"));
            }

            var request = new RequestItem(CommunicationReference, index, subindex, processDataValid, communicationData);
            return SynchronousCommunicationProvider.WriteProcessDataOut(request);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Only ConnectionController sets this, after connect and when dropping a session.
        /// </summary>
        internal Guid CommunicationReference
        {
            get
            {
                lock (_lockObject)
                {
                    return _communicationReference;
                }
            }

            set
            {
                lock (_lockObject)
                {
                    _communicationReference = value;
                }
            }
        }

        /// <summary>
        /// Assigns the field directly, so the starting state raises no ConnectionStateChanged
        /// event.
        /// </summary>
        internal void Initialize(ConnectionState initialConnectionState)
        {
            _connectionState = initialConnectionState;

            if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, _typeName))
            {
                var messageTemplate = string.Format("Managed connection initialized");
                _loggingService.LogMessage(LoggingLevel.Trace, _loggingService.GetMetaInfo("S"), _typeName, messageTemplate, string.Empty);
            }
        }

        /// <summary>
        /// ConnectionController replaces this on each InitializeCommunication and sets it to null
        /// on termination.
        /// </summary>
        internal ISynchronousCommunicationProvider SynchronousCommunicationProvider
        {
            get
            {
                lock (_lockObject)
                {
                    return _synchronousCommunicationProvider;
                }
            }

            set
            {
                lock (_lockObject)
                {
                    _synchronousCommunicationProvider = value;
                }
            }
        }

        /// <summary>
        /// Clears the reference, so every later operation throws CommunicationAbortException.
        /// </summary>
        internal void Terminate()
        {
            _communicationReference = Guid.Empty;
        }

        #endregion
    }
}
