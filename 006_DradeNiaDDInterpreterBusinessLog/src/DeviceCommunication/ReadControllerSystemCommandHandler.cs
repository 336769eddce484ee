using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	/// <summary>
	/// Brackets a block parameter read with upload start and end commands, or a break command when
	/// the read is aborted.
	/// </summary>
	internal class ReadControllerSystemCommandHandler : SystemCommandHandler
	{
		#region constructors

		internal ReadControllerSystemCommandHandler (ILoggingService loggingService, IMessageService messageService, ILanguageService languageService,
			IVariable systemCommandVariable, bool useBlockParameterTransmissionFeature)
			: base (loggingService, messageService, languageService, systemCommandVariable, useBlockParameterTransmissionFeature)
		{
		} // ReadControllerSystemCommandHandler()

		#endregion

		#region internal methods

		/// <summary>
		/// Specifies the processing of task finished <see cref="SystemCommandHandler"/>.
		/// </summary>
		/// <param name="writeTransmissionApartment">The communication apartment object.</param>
		/// <param name="exceptions">List of <see cref="Exception"/> filled by the parameter server. May be null.</param>
		/// <param name="communicationTaskResult">The communicationTask result.</param>
		/// <param name="numberOfApartmentMembers">The number of communication apartment members.</param>
		internal override void OnTaskFinished (IWriteTransmissionApartment writeTransmissionApartment, List<Exception> exceptions, CommunicationTaskResult communicationTaskResult, int numberOfApartmentMembers)
		{
			// OK (success) and OKwithErrors (failure) end the block read with the upload end
			// command, Aborted with the break command; CommunicationTaskResult has no other value.
			switch (communicationTaskResult)
			{
				case CommunicationTaskResult.OK:
				case CommunicationTaskResult.OKwithErrors:

					// The end command is sent only when block transmission is enabled, a command
					// variable exists and the apartment holds more than one member, the same guard
					// as in OnTaskStarted, so start and end stay paired.
					if (UseBlockParameterTransmissionFeature && SystemCommandVariable != null && numberOfApartmentMembers > 1)
					{
						WriteSystemCommand (SystemCommandVariable, SystemCommandName.ParamUploadEnd, writeTransmissionApartment, exceptions);
					}

					break;
				case CommunicationTaskResult.Aborted:
					// An aborted block read is closed with a break command instead of the upload
					// end command.
					if (UseBlockParameterTransmissionFeature && SystemCommandVariable != null && numberOfApartmentMembers > 1)
					{
						WriteSystemCommand (SystemCommandVariable, SystemCommandName.ParamBreak, writeTransmissionApartment, exceptions);
					} // if

					break;
				default:
					throw new ArgumentOutOfRangeException ("communicationTaskResult");
			} // switch
		} // OnTaskFinished

		/// <summary>
		/// Specifies the processing of task started <see cref="SystemCommandHandler"/>.
		/// </summary>
		/// <param name="writeTransmissionApartment">The communication apartment object.</param>
		/// <param name="exceptions">List of <see cref="Exception"/> filled by the parameter server. May be null.</param>
		/// <param name="numberOfApartmentMembers">The number of communication apartment members.</param>
		internal override void OnTaskStarted (IWriteTransmissionApartment writeTransmissionApartment, List<Exception> exceptions, int numberOfApartmentMembers)
		{
			// A single-member apartment gets no start command, and OnTaskFinished sends no end
			// command for it either.
			if (UseBlockParameterTransmissionFeature && SystemCommandVariable != null && numberOfApartmentMembers > 1)
			{
				WriteSystemCommand (SystemCommandVariable, SystemCommandName.ParamUploadStart, writeTransmissionApartment, exceptions);
			}
		} // OnTaskStarted

		#endregion
	} // ReadControllerSystemCommandHandler
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
