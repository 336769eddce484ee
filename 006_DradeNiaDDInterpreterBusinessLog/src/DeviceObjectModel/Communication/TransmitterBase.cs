namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;
    using System.Globalization;

    using BasicComponents.BasicDeviceModel.Communication;
    using BasicComponents.BasicDeviceModel.Parameter;

    using static DradeNia.DDInterpreter.Constants.AdditionalSettings;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

    using Resources = DradeNia.DDInterpreter.BusinessLogic.Resources;

    /// <summary>
    /// Logic for the access to a certain device parameter.
    /// </summary>
    /// <typeparam name="T">The parameter type.</typeparam>
    internal abstract class TransmitterBase<T> : ITransmitter, IReadTransmissionApartmentMember, IWriteTransmissionApartmentMember where T : ParameterBase
    {
        /// <summary>
        /// Describes the direction of a communication, e. g. read or write.
        /// </summary>
        internal enum CommunicationDirection
        {
            /// <summary>
            /// Read communication.
            /// </summary>
            Read,

            /// <summary>
            /// Write communication.
            /// </summary>
            Write
        }

        /// <summary>
        /// Context of the logger.
        /// </summary>
        private readonly String _loggerContext;

        /// <summary>
        /// Indicates reading.
        /// </summary>
        private Boolean _reading;

        /// <summary>
        /// Provides access to common session infrastructures.
        /// </summary>
        private ISessionInfrastructure _sessionInfrastructure;

        /// <summary>
        /// Indicates writing.
        /// </summary>
        private Boolean _writing;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitterBase{T}"/> class.
        /// </summary>
        internal TransmitterBase()
        {
            // The full type name serves as the logger context, so logging can be switched on per
            // transmitter type.
            _loggerContext = GetType().FullName;

            // Activate raising of events for transmission in progress changed.
            TransmissionInProgressChangedEventsEnabled = true;
        }

        public ISessionInfrastructure SessionInfrastructure
        {
            get { return _sessionInfrastructure; }
            set { _sessionInfrastructure = value; }
        }

        /// <summary>
        /// Gets or sets the read transmission apartment this member is currently bound to.
        /// </summary>
        /// <value>
        /// The read transmission apartment or null.
        /// </value>
        protected IReadTransmissionApartment ReadTransmissionApartment { get; private set; }

        /// <summary>
        /// Gets or sets the write transmission apartment this member is currently bound to.
        /// </summary>
        /// <value>
        /// The write transmission apartment or null.
        /// </value>
        protected IWriteTransmissionApartment WriteTransmissionApartment { get; private set; }

        /// <summary>
        /// Gets the meta data.
        /// </summary>
        /// <value>The meta data.</value>
        private T MetaData { get; set; }

        #region Implementation of ITransmissionApartmentMember

        /// <summary>
        /// MetaData is set only in InitializeMetaData; these members must not be used before it has
        /// run.
        /// </summary>
        Boolean ITransmissionApartmentMember.IsActive
        {
            get
            {
                return MetaData.Active;
            }
        }

        #endregion

        #region Implementation of IReadTransmissionApartmentMember

        Boolean IReadTransmissionApartmentMember.IsCyclicReadRecommended
        {
            get
            {
                // Parameters the device may change on its own are recommended for cyclic reading.
                return MetaData.ValueChangeableByDevice;
            }
        }

        Boolean IReadTransmissionApartmentMember.JoinReadApartment(IReadTransmissionApartment transmissionApartment)
        {
            // A null apartment is a caller error and throws; the refusals below only return false.
            if (null == transmissionApartment) throw new ArgumentNullException("transmissionApartment");

            // Read-only parameter that does not allow read: Ignore silently because it is a frequent case in device descriptions.
            if (ParameterAccessRights.WriteOnly == MetaData.AccessRights) return false;

            // Fail, if join already completed.
            if (ReadTransmissionApartment != null)
            {
                // A transmitter belongs to at most one read apartment; a second join is refused
                // until LeaveReadApartment is called.
                return false;
            }

            // Add to apartment.
            ReadTransmissionApartment = transmissionApartment;
            return true;
        }

        void IReadTransmissionApartmentMember.LeaveReadApartment()
        {
            ReadTransmissionApartment = null;
        }

        void IReadTransmissionApartmentMember.ReadRequest()
        {
            // Inactive parameters are skipped silently, before any check or event, so no progress
            // events are raised for them.
            if (!MetaData.Active)
            {
                return;
            }

            if (null == ReadTransmissionApartment)
            {
                // Reading requires a prior successful JoinReadApartment.
                throw new TransmitterException(SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".NotPartOfAReadApartment"));
            }

            IManagedConnection managedConnection = ReadTransmissionApartment.ManagedConnection;
            if (null == managedConnection)
            {
                throw new TransmitterException(SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterNoCommunicationProviderFromReadApartment"));
            }

            // The flag is set before the event so that handlers already see TransmissionInProgress
            // as true.
            _reading = true;
            RaiseTransmissionInProgressChangedEvent(true);

            try
            {
                // Determine transmission value target.
                var transmissionValueTarget = TransmissionValueTarget.CurrentValueAndDeviceReplicationValue;
                // A device replication read stores the value only as replication value and leaves
                // the current value untouched.
                if (ReadTransmissionApartment.TaskType == TaskType.DeviceReplicationRead)
                {
                    transmissionValueTarget = TransmissionValueTarget.DeviceReplicationValueOnly;
                }

                // Perform read.
                PerformRead(managedConnection, MetaData, transmissionValueTarget);

                // Log info message.
                ILoggingService loggingService = _sessionInfrastructure.InterpreterInfrastructure.LoggingService;
                if (loggingService.IsLoggerEnabled(DradeNia.DDInterpreter.LoggingLevel.Info, _loggerContext))
                {
                    String message = String.Format(CultureInfo.InvariantCulture, Resources.TransmitterReadFinished, MetaData.Id, GetType().Name);
                    loggingService.LogMessage(DradeNia.DDInterpreter.LoggingLevel.Info, String.Empty, _loggerContext, message, String.Empty);
                }
            }
            catch (CommunicationException e)
            {
                // Only CommunicationException is wrapped; TransmitterException and argument
                // exceptions from PerformRead propagate unchanged.
                throw new TransmitterException(MetaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterCommunicationException"), e);
            }
            finally
            {
                // Reset in finally so that the flag and the false event follow every true event,
                // even when the read fails.
                _reading = false;
                RaiseTransmissionInProgressChangedEvent(false);
            }
        }

        #endregion

        #region Implementation of ITransmitter

        public String CommunicationDataForTransmissionValue
        {
            get
            {
                // Always uses the current value target, independent of any apartment's task type.
                return CreateCommunicationDataForTransmissionValue(MetaData, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
        }

        public String SuccessfulTransmissionNotificationMessage { get; set; }

        public Boolean TransmissionInProgress
        {
            get
            {
                // True while either a read or a write is running.
                return _reading || _writing;
            }
        }

        public event EventHandler TransmissionInProgressChanged;

        public Boolean TransmissionInProgressChangedEventsEnabled { get; set; }

        public String QueryTransmissionMessage { get; set; }

        #endregion

        #region Implementation of IWriteTransmissionApartmentMember

        Boolean IWriteTransmissionApartmentMember.JoinWriteApartment(IWriteTransmissionApartment transmissionApartment)
        {
            if (null == transmissionApartment) throw new ArgumentNullException("transmissionApartment");

            // Write-only parameter that does not allow write: Ignore silently because it is a frequent case in device descriptions.
            if (ParameterAccessRights.ReadOnly == MetaData.AccessRights) return false;

            // Fail, if join already completed.
            if (WriteTransmissionApartment != null)
            {
                // A transmitter belongs to at most one write apartment at a time.
                return false;
            }

            // Add to apartment.
            WriteTransmissionApartment = transmissionApartment;
            return true;
        }

        void IWriteTransmissionApartmentMember.LeaveWriteApartment()
        {
            WriteTransmissionApartment = null;
        }

        public Boolean NeedsDirectWrite { get; set; }

        public void WriteRequest()
        {
            if (!MetaData.Active)
            {
                return;
            }

            if (null == WriteTransmissionApartment)
            {
                throw new TransmitterException(SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".NotPartOfAWriteApartment"));
            }

            IManagedConnection managedConnection = WriteTransmissionApartment.ManagedConnection;
            if (null == managedConnection)
            {
                throw new TransmitterException(SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterNoCommunicationProviderFromWriteApartment"));
            }

            // Flag and event are set before the target is chosen; the finally below resets them,
            // but only for code inside the try.
            _writing = true;
            RaiseTransmissionInProgressChangedEvent(true);

            var transmissionValueTarget = TransmissionValueTarget.CurrentValueAndDeviceReplicationValue;
            // A device replication write sends only the replication value.
            if (WriteTransmissionApartment.TaskType == TaskType.DeviceReplicationWrite)
            {
                transmissionValueTarget = TransmissionValueTarget.DeviceReplicationValueOnly;
            }

            try
            {
                // Perform write.
                PerformWrite(managedConnection, MetaData, transmissionValueTarget);

                // Escalate modifier information in case of successful write.
                if (MetaData.ModifiesOtherParameters)
                {
                    // Counted only after PerformWrite returned without throwing, so failed writes
                    // are never reported as modifying other parameters.
                    WriteTransmissionApartment.IncrementCounterForSpecialMemberTransmission();
                }

                // Log info message.
                ILoggingService loggingService = _sessionInfrastructure.InterpreterInfrastructure.LoggingService;
                if (loggingService.IsLoggerEnabled(DradeNia.DDInterpreter.LoggingLevel.Info, _loggerContext))
                {
                    String message = String.Format(CultureInfo.InvariantCulture, Resources.TransmitterWriteFinished, MetaData.Id, GetType().Name);
                    loggingService.LogMessage(DradeNia.DDInterpreter.LoggingLevel.Info, String.Empty, _loggerContext, message, String.Empty);
                }
            }
            catch (CommunicationException e)
            {
                throw new TransmitterException(MetaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterCommunicationException"), e);
            }
            finally
            {
                // Always runs, so TransmissionInProgress never stays true after a failed write.
                _writing = false;
                RaiseTransmissionInProgressChangedEvent(false);
            }
        }

        #endregion

        /// <summary>
        /// Sets a new meta data.
        /// </summary>
        /// <param name="metaData">The new meta data.</param>
        internal virtual void InitializeMetaData(T metaData)
        {
            if (null == metaData) throw new ArgumentNullException("metaData");

            // Meta data is set before the event setting is read, and the setting is only changed
            // when a session infrastructure already exists; otherwise the constructor default
            // stays enabled.
            MetaData = metaData;

            if (null != _sessionInfrastructure)
            {
                TransmissionInProgressChangedEventsEnabled = TransmitterBase.ReadTransmissionInProgressChangedEventsEnabled(_sessionInfrastructure.Settings.AdditionalSettings);
            }
        }

        /// <summary>
        /// Creates the communication data for the current transmission value.
        /// </summary>
        /// <typeparam name="TConverter">The type of the converter.</typeparam>
        /// <typeparam name="TAdditionalInfo">The type of the arbitrary data element.</typeparam>
        /// <typeparam name="TTransmissionValue">The transmission value type.</typeparam>
        /// <param name="transmissionValue">The transmission value.</param>
        /// <param name="additionalInfo">The arbitrary data element.</param>
        /// <returns>
        /// The communication data or an error message if not convertible.
        /// </returns>
        protected virtual String CreateCommunicationDataForTransmissionValue<TConverter, TTransmissionValue, TAdditionalInfo>(TTransmissionValue transmissionValue, TAdditionalInfo additionalInfo) where TConverter : IConverter<TTransmissionValue, TAdditionalInfo>, new()
        {
            // The converter is created per call, which the new() constraint permits.
            var converter = new TConverter();

            return CreateCommunicationDataForTransmissionValue(converter, transmissionValue, additionalInfo);
        }

        /// <summary>
        /// Creates the communication data for the current transmission value.
        /// </summary>
        /// <typeparam name="TConverter">The type of the converter.</typeparam>
        /// <typeparam name="TAdditionalInfo">The type of the arbitrary data element.</typeparam>
        /// <typeparam name="TTransmissionValue">The transmission value type.</typeparam>
        /// <param name="converter">The converter.</param>
        /// <param name="transmissionValue">The transmission value.</param>
        /// <param name="additionalInfo">The arbitrary data element.</param>
        /// <returns>
        /// The communication data or an error message if not convertible.
        /// </returns>
        protected String CreateCommunicationDataForTransmissionValue<TConverter, TTransmissionValue, TAdditionalInfo>(TConverter converter, TTransmissionValue transmissionValue, TAdditionalInfo additionalInfo) where TConverter : IConverter<TTransmissionValue, TAdditionalInfo>
        {
            try
            {
                return converter.ConvertToCommunicationData(transmissionValue, additionalInfo);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Returns a localized message instead of throwing, so callers that display the
                // value get a text even for out-of-range values.
                return SessionInfrastructure.LanguageService.GetText("TransmitterConversionToCommunicationDataFailed");
            }
        }

        /// <summary>
        /// Handles an IO-Link-specific error while a communication.
        /// </summary>
        /// <param name="metaData">The meta data causing this error.</param>
        /// <param name="responseItem">The response returned by the last access to the device.</param>
        /// <param name="apartment">The current transmission apartment.</param>
        /// <param name="direction">The communication direction.</param>
        /// <exception cref="TransmitterException">Handled IO-Link specific error.</exception>
        protected void HandleDradeNiaSpecificProcessDataCommunicationError(Object metaData, IResponseItem responseItem, ITransmissionApartment apartment, TransmitterBase<T>.CommunicationDirection direction)
        {
            String shortErrorMessageNameId;
            String verboseErrorMessageNameId;
            // The message ids are picked before the error check, so an unknown direction throws
            // even for a successful response.
            switch (direction)
            {
                case TransmitterBase<T>.CommunicationDirection.Read:
                    shortErrorMessageNameId = ".TransmitterCommunicationErrorProcessDataRead";
                    verboseErrorMessageNameId = ".TransmitterCommunicationErrorProcessDataReadVerbose";
                    break;
                case TransmitterBase<T>.CommunicationDirection.Write:
                    shortErrorMessageNameId = ".TransmitterCommunicationErrorProcessDataWrite";
                    verboseErrorMessageNameId = ".TransmitterCommunicationErrorProcessDataWriteVerbose";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("direction");
            }

            Byte errorCode = responseItem.ErrorCode;
            Byte errorAdditionalCode = responseItem.AdditionalCode;
            // A response counts as failed when either the error code or the additional code is
            // nonzero.
            if ((0 != errorCode) || (0 != errorAdditionalCode))
            {
                // Evaluate response error.
                String message;
                var errorTypeInfo = apartment.ErrorTypeInfoCollection.GetErrorTypeInfo(responseItem.ErrorCode, responseItem.AdditionalCode);
                if (null != errorTypeInfo)
                {
                    // Error descriptor found.
                    var messageFormat = SessionInfrastructure.LanguageService.GetText(GetType().FullName + verboseErrorMessageNameId);
                    // A known error is reported by name and description; the raw codes are used
                    // only when no descriptor exists.
                    message = String.Format(CultureInfo.InvariantCulture, messageFormat, errorTypeInfo.NameTxt, errorTypeInfo.DescriptionTxt);
                }
                else
                {
                    // No error descriptor available.
                    var errorMessageFormat = SessionInfrastructure.LanguageService.GetText(GetType().FullName + shortErrorMessageNameId);
                    message = String.Format(CultureInfo.InvariantCulture, errorMessageFormat, errorCode, errorAdditionalCode);
                }

                throw new TransmitterException(metaData, message);
            }
        }

        /// <summary>
        /// Handles an IO-Link-specific error while a communication.
        /// </summary>
        /// <param name="metaData">The meta data causing this error.</param>
        /// <param name="responseItem">The response returned by the last access to the device.</param>
        /// <param name="apartment">The current transmission apartment.</param>
        /// <param name="direction">The communication direction.</param>
        /// <param name="index">The index of the device variable.</param>
        /// <param name="subindex">The subindex of the device variable.</param>
        /// <exception cref="TransmitterException">Handled IO-Link specific error.</exception>
        protected void HandleDradeNiaSpecificVariableCommunicationError(Object metaData, IResponseItem responseItem, ITransmissionApartment apartment, TransmitterBase<T>.CommunicationDirection direction, int index, int subindex)
        {
            Byte errorCode = responseItem.ErrorCode;
            Byte errorAdditionalCode = responseItem.AdditionalCode;
            // Unlike the process data variant, the direction is only checked when an error is
            // present.
            if ((0 != errorCode) || (0 != errorAdditionalCode))
            {
                String shortErrorMessageNameId;
                String verboseErrorMessageNameId;
                switch (direction)
                {
                    case CommunicationDirection.Read:
                        shortErrorMessageNameId = ".TransmitterCommunicationErrorVariableRead";
                        verboseErrorMessageNameId = ".TransmitterCommunicationErrorVariableReadVerbose";
                        break;
                    case CommunicationDirection.Write:
                        shortErrorMessageNameId = ".TransmitterCommunicationErrorVariableWrite";
                        verboseErrorMessageNameId = ".TransmitterCommunicationErrorVariableWriteVerbose";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("direction");
                }

                // Evaluate response error.
                String message;
                var errorTypeInfo = apartment.ErrorTypeInfoCollection.GetErrorTypeInfo(responseItem.ErrorCode, responseItem.AdditionalCode);
                if (null != errorTypeInfo)
                {
                    // Error descriptor found.
                    String messageFormat = SessionInfrastructure.LanguageService.GetText(GetType().FullName + verboseErrorMessageNameId);
                    // Index and subindex are appended as format arguments 2 and 3 so that the
                    // message names the accessed variable.
                    message = String.Format(CultureInfo.InvariantCulture, messageFormat, errorTypeInfo.NameTxt, errorTypeInfo.DescriptionTxt, index, subindex);
                    throw new EnhancedTransmitterException(metaData, message, errorCode, errorAdditionalCode)
                    {
                        ErrorTypeInfoName = errorTypeInfo.NameTxt,
                        ErrorTypeInfoDescription = errorTypeInfo.DescriptionTxt
                    };
                }

                // No error descriptor available.
                var errorMessageFormat = SessionInfrastructure.LanguageService.GetText(GetType().FullName + shortErrorMessageNameId);
                // Without a descriptor the raw codes fill format arguments 0 and 1, and index and
                // subindex fill 2 and 3.
                message = String.Format(CultureInfo.InvariantCulture, errorMessageFormat, errorCode, errorAdditionalCode, index, subindex);
                throw new EnhancedTransmitterException(metaData, message, errorCode, errorAdditionalCode)
                {
                    ErrorCode = errorCode,
                    AdditionalCode = errorAdditionalCode
                };
            }
        }

        /// <summary>
        /// Called, if the transmitter shall immediately perform its transmission.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void OnTriggerDirectTransmission(Object sender, EventArgs args)
        {
            // Only in synchronization task relevant.
            if (null == WriteTransmissionApartment)
            {
                return;
            }

            // A direct write is only requested in a write synchronization task; other task types
            // ignore the trigger.
            if (WriteTransmissionApartment.TaskType != TaskType.WriteSynchronization)
            {
                return;
            }

            NeedsDirectWrite = true;
        }

        /// <summary>
        /// Raises the transmission in progress changed event, if enabled.
        /// </summary>
        /// <param name="isTransmissionInProgress">Indicates if a transmissions if in progress.</param>
        protected void RaiseTransmissionInProgressChangedEvent(Boolean isTransmissionInProgress)
        {
            if (TransmissionInProgressChangedEventsEnabled)
            {
                // The handler is copied first so that an unsubscribe between the check and the
                // call cannot cause a null call.
                var handler = TransmissionInProgressChanged;
                if (handler != null)
                {
                    handler(this, new TransmissionInProgressEventArgs(isTransmissionInProgress));
                }
            }
        }

        /// <summary>
        /// Creates the communication data for the current transmission value of the given meta data.
        /// </summary>
        /// <param name="metaData">The meta data.</param>
        /// <param name="transmissionValueTarget">The transmission value target.</param>
        /// <returns>The communication data or an error message if not convertible.</returns>
        protected abstract String CreateCommunicationDataForTransmissionValue(T metaData, TransmissionValueTarget transmissionValueTarget);

        /// <summary>
        /// Performs the read.
        /// </summary>
        /// <param name="managedConnection">The managed connection.</param>
        /// <param name="metaData">The meta data.</param>
        /// <param name="transmissionValueTarget">The transmission value target.</param>
        /// <exception cref="ArgumentNullException">In parameter managedConnection or metaData are null.</exception>
        /// <exception cref="DDInterpreter.CommunicationException">Communication exception while access to device's parameter.</exception>
        /// <exception cref="TransmitterException">Transmitter could not handle the provided meta data. Or value received from device provides unexpected data.</exception>
        protected abstract void PerformRead(IManagedConnection managedConnection, T metaData, TransmissionValueTarget transmissionValueTarget);

        /// <summary>
        /// Performs the write.
        /// </summary>
        /// <param name="managedConnection">The managed connection.</param>
        /// <param name="metaData">The meta data.</param>
        /// <param name="transmissionValueTarget">The transmission value target.</param>
        /// <exception cref="ArgumentNullException">In parameter managedConnection or metaData are null.</exception>
        /// <exception cref="DDInterpreter.CommunicationException">Communication exception while access to device's parameter.</exception>
        protected abstract void PerformWrite(IManagedConnection managedConnection, T metaData, TransmissionValueTarget transmissionValueTarget);
    }
}
