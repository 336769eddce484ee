#region Using directives

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Datatypes;
using System;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
	#region Class TimeSpanVariableTransmitter

	/// <summary>Realizes a <see cref="TimeSpanVariable"/> transmitter.</summary>
	internal sealed class TimeSpanVariableTransmitter : SimpleTypeTransmitter<TimeSpanVariable, HighGranularityTimeSpan>
	{
		#region Methods declaration

		/// <summary>Determines the data to be sent to the device to write a new transmission value.</summary>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be converted to communication data.</param>
		/// <returns>The communication data to be sent to the device to write a new transmission value.</returns>
		protected override string CreateCommunicationDataForTransmissionValue(TimeSpanVariable metaData, TransmissionValueTarget transmissionValueTarget)
		{
			return CreateCommunicationDataForTransmissionValue<TimeSpanConverter, ushort>(64, transmissionValueTarget);
		}
		
		/// <summary>Reads the parameter's value from the device and updates the transmission value.</summary>
		/// <param name="managedConnection">The connection object used when addressing IO-Link field devices for communication purposes.</param>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be set after conversion to the proper format and validation.</param>
		/// <exception cref="System.ArgumentNullException">If one of the parameters is a null reference (<i>Nothing</i> in Visual Basic).</exception>
		protected override void PerformRead(IManagedConnection managedConnection, TimeSpanVariable metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			// A plain variable has no subindex, so 0 is passed wherever a subindex is required.
			var index = metaData.Index; // Assumed to be used from Parameter element, thus has no sub index.
			var responseItem = managedConnection.Read(index, 0, false, string.Empty);
			// Error handling runs before decoding, so a failed read never reaches the converter.
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, index, 0);
			var communicationData = responseItem.CommunicationData;
			var transmitter = new TimeSpanConverter();
			try
			{
				// The fixed 64-bit width must match CreateCommunicationDataForTransmissionValue
				// and PerformWrite.
				var transmissionValue = transmitter.ConvertFromCommunicationData(communicationData, 64);
				Target.SetTransmissionValue(transmissionValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			}
			catch (ArgumentException argumentException)
			{
				// The raw device data is kept in the exception for diagnosing malformed responses.
				var exception = new TransmitterException(metaData, communicationData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), argumentException);
				throw exception;
			}
		}

		/// <summary>Writes the parameter's transmission value to the device.</summary>
		/// <param name="managedConnection">The connection object used when addressing IO-Link field devices for communication purposes.</param>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value should be
		/// transmitted to the device.</param>
		/// <exception cref="System.ArgumentNullException">If one of the parameters is a null reference (<i>Nothing</i> in Visual Basic).</exception>
		protected override void PerformWrite(IManagedConnection managedConnection, TimeSpanVariable metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			var index = metaData.Index; // Assumed to be used from Parameter element, thus has no sub index.
			var transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			string communicationData;
			try
			{
				var converter = new TimeSpanConverter();
				// An out-of-range duration is rejected here, before any device write.
				communicationData = converter.ConvertToCommunicationData(transmissionValue, 64);
			}
			catch (ArgumentOutOfRangeException exception)
			{
				var invalidDataFormatException = new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
				throw invalidDataFormatException;
			}

			// Subindex 0 addresses the whole variable.
			var responseItem = managedConnection.Write(index, 0, false, communicationData);
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, index, 0);
			// The local value changes only after the write is accepted by the device.
			Target.SetTransmissionValue(transmissionValue);
		}

		#endregion
	}

	#endregion
}
