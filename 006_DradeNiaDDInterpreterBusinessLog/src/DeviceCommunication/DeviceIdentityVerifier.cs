using System;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>   This class performs a read transmission of specific parameters in order to check whether the
    ///  device type of a previously connected an IO-Link device (during startup of the master) is
    ///  compatible with the device description language file of such device. </summary>
    internal sealed class DeviceIdentityVerifier : IReadTransmissionApartment, IDeviceIdentityVerifier
    {
        /// <summary>   Constructor. </summary>
        internal DeviceIdentityVerifier()
        {
            // The verifier always acts as a connect task; it reads the device directly and does
            // not follow the read task type rules of TransmissionApartmentSupporter.
            TaskType = TaskType.Connect;
        }

        /// <summary>   Initializes this instance. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when the
        ///  <paramref name="sessionInfrastructure"/> is null. </exception>
        /// <exception cref="ArgumentNullException">    Thrown when the
        ///  <paramref name="deviceIdentity"/> is null. </exception>
        /// <exception cref="ArgumentNullException">    Thrown when the
        ///  <paramref name="errorTypeInfoCollection"/> is null. </exception>
        ///
        /// <param name="sessionInfrastructure">    The session infrastructure. </param>
        /// <param name="deviceIdentity">           The IODD device identification. </param>
        /// <param name="errorTypeInfoCollection">  The error type information collection. </param>
        public void Initialize(ISessionInfrastructure sessionInfrastructure, IDeviceIdentity deviceIdentity, IErrorTypeInfoCollection errorTypeInfoCollection)
        {
            if (sessionInfrastructure == null)
            {
                throw new ArgumentNullException("sessionInfrastructure");
            }

            if (deviceIdentity == null)
            {
                throw new ArgumentNullException("deviceIdentity");
            }

            if (errorTypeInfoCollection == null)
            {
                throw new ArgumentNullException("errorTypeInfoCollection");
            }

            _sessionInfrastructure = sessionInfrastructure;
            _languageService = sessionInfrastructure.LanguageService;
            _deviceIdentity = deviceIdentity;
            _loggingService = sessionInfrastructure.InterpreterInfrastructure.LoggingService;
            _messageService = sessionInfrastructure.InterpreterInfrastructure.MessageService;
            ErrorTypeInfoCollection = errorTypeInfoCollection;

            // When this setting is present, VerifyDeviceIdentity returns true without reading the
            // device.
            _omitVerificationOfDeviceType = _sessionInfrastructure.Settings.AdditionalSettings.Contains("CommunicationManager.OmitDeviceIdentityVerification");
        }

        /// <summary>   Verify device identity. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when the
        ///  <paramref name="managedConnection"/> is null. </exception>
        ///
        /// <param name="managedConnection">    The managed connection. </param>
        ///
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public bool VerifyDeviceIdentity(IManagedConnection managedConnection)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }

            if (_loggingService.IsLoggerEnabled(LoggingLevel.Trace, GetType().FullName))
            {
                _loggingService.LogMessage(LoggingLevel.Trace, string.Empty, GetType().FullName, "Verifying device identity.", string.Empty);
            }

            // Set communication parameters
            ManagedConnection = managedConnection;

            // The connection is stored before this early return, so it is set even when
            // verification is skipped.
            if (_omitVerificationOfDeviceType)
            {
                // We pretend that the verification was successfully. So the connectivity is established.
                return true;
            }

            // Create "Variable" that performs distinct read transmission of the direct parameter page
            var variable = new RecordVariable()
            {
                Index = 0,
                BitLength = 16 * 8, // First 16 octets
            };

            // Create first "Parameter" [VendorID] to be read from device
            var vendorId = new UIntegerRecordItem(variable)
            {
                SubIndex = 8,
                BitOffset = 7u * 8u,
                BitLength = 2 * 8,
            };
            // Create first "Parameter Value" for [VendorID]
            vendorId.ConnectValue(new PrimitiveValue<UInt64>());

            // Create second "Parameter" [DeviceID] to be read from device
            var deviceId = new UIntegerRecordItem(variable)
            {
                SubIndex = 10,
                BitOffset = 4u * 8u,
                BitLength = 3 * 8,
            };
            // Create second "Parameter Value" for [DeviceID]
            deviceId.ConnectValue(new PrimitiveValue<UInt64>());

            // Create collection of "Parameter"s with [VendorID] and [DeviceID]
            var collection = new RecordItemCollection
            {
                vendorId,
                deviceId,
            };

            // Assign collection to the variable to be read from device
            variable.SetRecordItems(collection);

            // Create "Parameter Transmitter" and assign it to the variable
            var t = new RecordVariableBlockTransmitter();
            t.SessionInfrastructure = _sessionInfrastructure;
            // Metadata must be set from the variable before the transmitter is attached and
            // activated.
            t.InitializeMetaData(variable);
            variable.Transmitter = t;
            variable.Active = true;   // Make sure the transmitter connection is established

            // Create the apartment for a distinct read transmission of [VendorID] and [DeviceID].
            // This transmission is a distinct read transmission since it includes only one single read type transmitter.
            var readTransmissionApartment = (IReadTransmissionApartmentMember)t;
            // If the transmitter refuses to join, verification fails without any message to the
            // user.
            if (!readTransmissionApartment.JoinReadApartment(this))
            {
                return false;
            }

            // This method never leaves the read apartment, so the transmitter stays joined after
            // the read, on both success and failure.
            try
            {
                // Request device to provide the parameter values
                readTransmissionApartment.ReadRequest();

                // Both the vendor and device identifiers must match; a mismatch in either fails
                // the check.
                bool result = (vendorId.Value == _deviceIdentity.VendorId) && (deviceId.Value == _deviceIdentity.DeviceId);

                // Display message to the user
                if (_deviceIdentity.VendorId == Constants.VendorDefaultId && _deviceIdentity.DeviceId == Constants.DeviceDefaultId)
                {
                    // This is a place holder IODD to be used in an initial commissioning of a device. The verification will be neglected in that case
                    result = true;
                }
                else
                {
                    // A mismatch is both logged as an error and shown to the user, with the read
                    // values first and the expected values after them.
                    if (!result)
                    {
                        string message = string.Format(_languageService.GetText(GetType().FullName + ".DeviceIdentityMismatch"), vendorId.Value, deviceId.Value, _deviceIdentity.VendorId, _deviceIdentity.DeviceId);
                        _loggingService.LogMessage(LoggingLevel.Error, string.Empty, GetType().FullName, message, string.Empty);
                        _messageService.ShowMessageBox(MessageBoxType.Exclamation, _languageService.GetText(GetType().FullName + ".DeviceIdentityError"), message);
                    }
                }

                return result;
            }
            catch (TransmitterException exception)
            {
                TaskUtilities.LogTransmitterException(_languageService, _loggingService, exception);

                // Only transmitter errors are caught; any other exception from the read passes to
                // the caller.
                string message = string.Format(_languageService.GetText(GetType().FullName + ".DeviceIdentityCommunicationError"));
                _messageService.ShowMessageBox(MessageBoxType.Exclamation, _languageService.GetText(GetType().FullName + ".CommunicationNotPossible"), message);

                // A communication error counts as failed verification, not as a mismatch.
                return false;
            }
        }

        /// <summary>   Gets the error type information collection. </summary>
        ///
        /// <value> The error type information collection. </value>
        public IErrorTypeInfoCollection ErrorTypeInfoCollection { get; set; }

        /// <summary>   Gets the managed connection. </summary>
        ///
        /// <value> The managed connection. </value>
        public IManagedConnection ManagedConnection { get; set; }

        /// <summary>   Assigns the ProcessDataCollection state. </summary>
        ///
        /// <value> The ProcessDataCollection state. </value>
        public ProcessDataState ProcessDataState
        {
            // This apartment has no process data, so setting the state always throws.
            set { throw new NotSupportedException(); }
        }

        /// <summary>   Gets the type of the task. </summary>
        ///
        /// <value> The type of the task. </value>
        public TaskType TaskType { get; private set; }

        #region Fields

        private IDeviceIdentity _deviceIdentity;
        private ILanguageService _languageService;
        private ILoggingService _loggingService;
        private IMessageService _messageService;
        private bool _omitVerificationOfDeviceType;
        private ISessionInfrastructure _sessionInfrastructure;

        #endregion Fields
    }
}
