using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>   Write controller system command handler. </summary>
    internal class WriteControllerSystemCommandHandler : SystemCommandHandler
    {
        /// <summary>   Constructor. </summary>
        ///
        /// <exception cref="ArgumentNullException">   Thrown when one or more required arguments are
        ///  null. </exception>
        ///
        /// <param name="loggingService">   The logging service. </param>
        /// <param name="messageService">   The message service. </param>
        /// <param name="languageService">  The language service. </param>
        /// <param name="systemCommandVariable">    The system command variable. </param>
        /// <param name="useBlockParameterTransmissionFeature">     True to use the block parameter
        ///  transmission feature. </param>
        /// <param name="useDataStorageFeature">    True to use the data storage feature. </param>
        internal WriteControllerSystemCommandHandler(ILoggingService loggingService, IMessageService messageService, ILanguageService languageService, IVariable systemCommandVariable, bool useBlockParameterTransmissionFeature, bool useDataStorageFeature)
            : base(loggingService, messageService, languageService, systemCommandVariable, useBlockParameterTransmissionFeature)
        {
            // Data storage is independent of the block transfer flag; with only data storage
            // enabled, the store command is still sent after every download.
            UseDataStorageFeature = useDataStorageFeature;
        }

        /// <summary>   Handles a write task finished. </summary>
        ///
        /// <param name="writeTransmissionApartment">   The write transmission apartment. </param>
        /// <param name="exceptions">                   The exceptions. </param>
        /// <param name="communicationTaskResult">      The communication task result. </param>
        /// <param name="numberOfApartmentMembers">     The number of apartment members. </param>
        internal override void OnTaskFinished(IWriteTransmissionApartment writeTransmissionApartment, List<Exception> exceptions, CommunicationTaskResult communicationTaskResult, int numberOfApartmentMembers)
        {
            switch (communicationTaskResult)
            {
                // Success and failure both end the block transfer normally, so the device gets the
                // end command even when some parameters failed.
                case CommunicationTaskResult.Succeeded:
                case CommunicationTaskResult.Failed:
                    {
                        // Block commands are sent only for more than one member; a single
                        // parameter is written without start or end, matching the check in
                        // OnTaskStarted.
                        if (UseBlockParameterTransmissionFeature && SystemCommandVariable != null && numberOfApartmentMembers > 1)
                        {
                            // Stop block parameter transmission
                            WriteSystemCommand(SystemCommandVariable, SystemCommandName.ParamDownloadEnd, writeTransmissionApartment, exceptions);
                        }

                        // The store command follows the end or break command, so the device stores
                        // only after the block transfer is closed.
                        if (UseDataStorageFeature && SystemCommandVariable != null)
                        {
                            // Store parameters
                            WriteSystemCommand(SystemCommandVariable, SystemCommandName.ParamDownloadStore, writeTransmissionApartment, exceptions);
                        }
                    }

                    break;

                // An abort sends the break command instead of end, but the store command is still
                // sent afterwards.
                case CommunicationTaskResult.Canceled:
                    {
                        if (UseBlockParameterTransmissionFeature && SystemCommandVariable != null && numberOfApartmentMembers > 1)
                        {
                            // Abort block parameter transmission
                            WriteSystemCommand(SystemCommandVariable, SystemCommandName.ParamBreak, writeTransmissionApartment, exceptions);
                        }

                        if (UseDataStorageFeature && SystemCommandVariable != null)
                        {
                            // Store parameters
                            WriteSystemCommand(SystemCommandVariable, SystemCommandName.ParamDownloadStore, writeTransmissionApartment, exceptions);
                        }
                    }

                    break;
                default:
                    // Any other result value throws, after no command has been written.
                    throw new ArgumentOutOfRangeException("communicationTaskResult");
            }
        }

        /// <summary>   Handles a write task started event. </summary>
        ///
        /// <param name="writeTransmissionApartment">   The write transmission apartment. </param>
        /// <param name="exceptions">                   The exceptions. </param>
        /// <param name="numberOfApartmentMembers">     The number of apartment members. </param>
        internal override void OnTaskStarted(IWriteTransmissionApartment writeTransmissionApartment, List<Exception> exceptions, int numberOfApartmentMembers)
        {
            // The start command is sent only under the same conditions as end or break, so every
            // started block transfer is also closed.
            if (UseBlockParameterTransmissionFeature && SystemCommandVariable != null && numberOfApartmentMembers > 1)
            {
                WriteSystemCommand(SystemCommandVariable, SystemCommandName.ParamDownloadStart, writeTransmissionApartment, exceptions);
            }
        }

        /// <summary>   Gets a value indicating whether we should use the data storage feature. </summary>
        ///
        /// <value> True if use data storage feature, false if not. </value>
        private bool UseDataStorageFeature { get; set; }
    }
}
