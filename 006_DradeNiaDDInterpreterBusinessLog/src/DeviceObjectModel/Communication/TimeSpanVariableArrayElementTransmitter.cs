#region Using directives

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Datatypes;
using System;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
	#region Class TimeSpanVariableArrayElementTransmitter

	/// <summary>Realizes a <see cref="TimeSpanArrayElement"/> transmitter.</summary>
	internal sealed class TimeSpanVariableArrayElementTransmitter : SimpleTypeTransmitter<TimeSpanArrayElement, HighGranularityTimeSpan>
	{
		#region Fields

		/// <summary>Identifies the device variable index.</summary>
		private readonly ushort _index;

		#endregion

		#region Methods declaration

		/// <summary>Initializes a new instance of the <see cref="TimeSpanVariableArrayElementTransmitter"/> class.</summary>
		/// <param name="index">The device variable index.</param>
		public TimeSpanVariableArrayElementTransmitter(ushort index)
		{
			_index = index;
		}

		/// <summary>Determines the data to be sent to the device to write a new transmission value.</summary>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be converted to communication data.</param>
		/// <returns>The communication data to be sent to the device to write a new transmission value.</returns>
		protected override string CreateCommunicationDataForTransmissionValue(TimeSpanArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
		{
			// The fixed 64-bit width must match the width used in the read and write paths below.
			return CreateCommunicationDataForTransmissionValue<TimeSpanConverter, ushort>(64, transmissionValueTarget);
		}

		/// <summary>Reads the parameter's value from the device and updates the transmission value.</summary>
		/// <param name="managedConnection">The connection object used when addressing IO-Link field devices for communication purposes.</param>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be set after conversion to the proper format and validation.</param>
		/// <exception cref="System.ArgumentNullException">If one of the parameters is a null reference (<i>Nothing</i> in Visual Basic).</exception>
		protected override void PerformRead(IManagedConnection managedConnection, TimeSpanArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			// The array element supplies the subindex and the constructor supplies the variable
			// index.
			var subIndex = metaData.SubIndex; // Assumed to be used from a array element.
			var responseItem = managedConnection.Read(_index, subIndex, false, string.Empty);
			// Errors are handled before the payload is decoded, so a failed read never reaches the
			// converter.
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, subIndex);
			var communicationData = responseItem.CommunicationData;
			var transmitter = new TimeSpanConverter();
			try
			{
				// The width must equal the one used when writing, or durations would not
				// round-trip.
				var transmissionValue = transmitter.ConvertFromCommunicationData(communicationData, 64);
				Target.SetTransmissionValue(transmissionValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			}
			catch (ArgumentException argumentException)
			{
				// The raw device data is kept in the exception so a bad payload can be inspected.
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
		protected override void PerformWrite(IManagedConnection managedConnection, TimeSpanArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			var subIndex = metaData.SubIndex; // Assumed to be used from an array element.
			var transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			string communicationData;
			try
			{
				var converter = new TimeSpanConverter();
				// An out-of-range duration fails here, before any write request is sent.
				communicationData = converter.ConvertToCommunicationData(transmissionValue, 64);
			}
			catch (ArgumentOutOfRangeException exception)
			{
				var invalidDataFormatException = new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
				throw invalidDataFormatException;
			}

			// The transmission value is stored only after the device accepts the write.
			var responseItem = managedConnection.Write(_index, subIndex, false, communicationData);
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, _index, subIndex);
			Target.SetTransmissionValue(transmissionValue);
		}

		#endregion
	}

	#endregion
}
