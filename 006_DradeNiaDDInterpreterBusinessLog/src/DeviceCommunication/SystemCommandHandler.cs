/*
 * Abstract base for handlers that write a numeric system command into a device variable around a
 * task that sends several parameters. The task calls OnTaskStarted and OnTaskFinished, and each
 * subclass decides there which SystemCommandName to send. For example, the read handler sends
 * ParamUploadStart, then ParamUploadEnd or ParamBreak, and only when block transmission is on, a
 * command variable exists and the apartment has more than one member. WriteSystemCommand puts the
 * code into the variable and sends it through the variable's own transmitter inside the caller's
 * write apartment. Transmission failures are logged and added to the caller's exception list, not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	internal abstract class SystemCommandHandler
	{
		#region nested types

		/// <summary>
		/// Each member's numeric value is what goes to the device: WriteSystemCommand casts it to
		/// ulong, so ParamBreak writes 6.
		/// </summary>
		protected enum SystemCommandName
		{
			ParamUploadStart = 0x01,
			ParamUploadEnd = 0x02,
			ParamDownloadStart = 0x03,
			ParamDownloadEnd = 0x04,
			ParamDownloadStore = 0x05,
			ParamBreak = 0x06
		} // SystemCommandName

		#endregion

		#region protected fields

		protected readonly ILanguageService LanguageService;
		protected readonly ILoggingService LoggingService;
		protected readonly IMessageService MessageService;
		/// <summary>
		/// Holds the runtime type, so log entries name the concrete subclass rather than this base
		/// class.
		/// </summary>
		protected readonly string TypeName;

		#endregion

		#region protected properties

		/// <summary>
		/// May be null because the constructor does not check it; the read handler tests it for
		/// null before calling WriteSystemCommand.
		/// </summary>
		protected IVariable SystemCommandVariable
		{
			get;
			private set;
		} // SystemCommandVariable

		protected bool UseBlockParameterTransmissionFeature
		{
			get;
			private set;
		} // UseBlockParameterTransmissionFeature

		#endregion

		#region internal constructors

		/// <summary>
		/// Throws ArgumentNullException for any of the three services, but accepts a null command
		/// variable.
		/// </summary>
		internal SystemCommandHandler (ILoggingService loggingService, IMessageService messageService, ILanguageService languageService,
			IVariable systemCommandVariable, bool useBlockParameterTransmissionFeature)
		{
			if (loggingService == null)
			{
				throw new ArgumentNullException ("loggingService");
			} // if

			if (messageService == null)
			{
				throw new ArgumentNullException ("messageService");
			} // if

			if (languageService == null)
			{
				throw new ArgumentNullException ("languageService");
			} // if

			TypeName = GetType ().FullName;
			LoggingService = loggingService;
			MessageService = messageService;
			LanguageService = languageService;

			SystemCommandVariable = systemCommandVariable;
			UseBlockParameterTransmissionFeature = useBlockParameterTransmissionFeature;
		} // SystemCommandHandler()

		#endregion

		#region internal Methods

		/// <summary>
		/// Specifies the processing of task finished <see cref="SystemCommandHandler"/>.
		/// </summary>
		/// <param name="writeTransmissionApartment">The communication apartment object.</param>
		/// <param name="exceptions">List of <see cref="Exception"/> filled by the parameter server. May be null.</param>
		/// <param name="communicationTaskResult">The communicationTask result.</param>
		/// <param name="numberOfApartmentMembers">The number of communication apartment members.</param>
		internal abstract void OnTaskFinished (IWriteTransmissionApartment writeTransmissionApartment, List<Exception> exceptions, CommunicationTaskResult communicationTaskResult, int numberOfApartmentMembers);

		/// <summary>
		/// Specifies the processing of task started <see cref="SystemCommandHandler"/>.
		/// </summary>
		/// <param name="writeTransmissionApartment">The communication apartment object.</param>
		/// <param name="exceptions">List of <see cref="Exception"/> filled by the parameter server. May be null.</param>
		/// <param name="numberOfApartmentMembers">The number of communication apartment members.</param>
		internal abstract void OnTaskStarted (IWriteTransmissionApartment writeTransmissionApartment, List<Exception> exceptions, int numberOfApartmentMembers);

		#endregion

		#region protected Methods

		protected void WriteSystemCommand (IVariable systemCommandVariable, SystemCommandName systemCommandName,
			IWriteTransmissionApartment writeTransmissionApartment, List<Exception> exceptions)
		{
			try
			{
				// The variable must implement IUIntegerType and IParameter, and its transmitter
				// must implement IWriteTransmissionApartmentMember. A failed cast is not one of
				// the exception types caught below, so it reaches the caller.
				var systemCommand = (IUIntegerType) systemCommandVariable;
				systemCommand.Value = (ulong) systemCommandName;
				// The same code goes into both the value and the device replication value, so they
				// agree after the write.
				systemCommand.DeviceReplicationValue = (ulong) systemCommandName;

				var transmitter = (IWriteTransmissionApartmentMember) ((IParameter) systemCommand).Transmitter;
				// If the transmitter cannot join, the TransmitterException thrown in the else
				// branch is handled by the second catch below. It is logged and recorded like a
				// failed write.
				if (transmitter.JoinWriteApartment (writeTransmissionApartment))
				{
					// The finally block makes the transmitter leave the apartment even when
					// WriteRequest throws; the exception then reaches the catch blocks.
					try
					{
						transmitter.WriteRequest ();
					}
					finally
					{
						transmitter.LeaveWriteApartment ();
					} // try -finally

					// Reached only after WriteRequest returned, so the info log marks a completed
					// write.
					var message = string.Format (CultureInfo.InvariantCulture, Resources.WriteSystemCommandFinished, systemCommandVariable.Id, systemCommandName);
					LoggingService.LogMessage (LoggingLevel.Info, string.Empty, TypeName, message, string.Empty);
				}
				else
				{
					throw new TransmitterException(string.Format(CultureInfo.InvariantCulture, Resources.TransmitterAlreadyInUse, systemCommandVariable.Id));
				} // if -else
			}
			catch (EnhancedTransmitterException exc)
			{
				// The verbose text is used only when both error info name and description are
				// non-empty; otherwise the text shows the error and additional codes. The logged
				// copy keeps exc as its inner exception, while the copy added to the list holds
				// only the message.
				TransmitterException transmitterException;
				if (!string.IsNullOrEmpty(exc.ErrorTypeInfoName) && !string.IsNullOrEmpty(exc.ErrorTypeInfoDescription))
				{
					transmitterException = new TransmitterException(string.Format(LanguageService.GetText(typeof(SystemCommandHandler).FullName + ".BlockTransmissionExceptionOccurredVerbose"), systemCommandName, exc.ErrorTypeInfoName, exc.ErrorTypeInfoDescription));
					TaskUtilities.LogTransmitterException (LanguageService, LoggingService, new TransmitterException (string.Format (LanguageService.GetText (typeof (SystemCommandHandler).FullName + ".BlockTransmissionExceptionOccurredVerbose"), systemCommandName, exc.ErrorTypeInfoName, exc.ErrorTypeInfoDescription), exc));
				}
				else
				{
					transmitterException = new TransmitterException(string.Format(LanguageService.GetText(typeof(SystemCommandHandler).FullName + ".BlockTransmissionExceptionOccurred"), systemCommandName, exc.ErrorCode, exc.AdditionalCode));
					TaskUtilities.LogTransmitterException (LanguageService, LoggingService, new TransmitterException (string.Format (LanguageService.GetText (typeof (SystemCommandHandler).FullName + ".BlockTransmissionExceptionOccurred"), systemCommandName, exc.ErrorCode, exc.AdditionalCode), exc));
				}
				// When the caller passes null, the failure is only logged, and the caller gets no
				// sign of it.
				if (exceptions != null)
				{
					exceptions.Add(transmitterException);
				} // if
			}
			catch (TransmitterException exc)
			{
				TaskUtilities.LogTransmitterException(LanguageService, LoggingService, exc);

				if (exceptions != null)
				{
					exceptions.Add (exc);
				} // if
			} // try-catch
		} // WriteSystemCommand

		#endregion
	} // SystemCommandHandler
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
