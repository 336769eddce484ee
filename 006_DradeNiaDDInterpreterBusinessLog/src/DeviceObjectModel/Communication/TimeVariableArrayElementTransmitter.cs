#region Using directives

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Datatypes;
using System;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
	#region Class TimeVariableArrayElementTransmitter

	/// <summary>Realizes a <see cref="TimeArrayElement"/> transmitter.</summary>
	internal sealed class TimeVariableArrayElementTransmitter : SimpleTypeTransmitter<TimeArrayElement, HighGranularityDateTime>
	{
		#region Fields

		/// <summary>Identifies the device variable index.</summary>
		private readonly ushort _index;

		#endregion

		#region Methods declaration

		/// <summary>Initializes a new instance of the <see cref="TimeVariableArrayElementTransmitter"/> class.</summary>
		/// <param name="index">The device variable index.</param>
		public TimeVariableArrayElementTransmitter(ushort index)
		{
			_index = index;
		}

		/// <summary>Determines the data to be sent to the device to write a new transmission value.</summary>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be converted to communication data.</param>
		/// <returns>The communication data to be sent to the device to write a new transmission value.</returns>
		protected override string CreateCommunicationDataForTransmissionValue(TimeArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
		{
			// Time-of-day values also use a fixed 64-bit width, the same width as the read and
			// write paths below.
			return CreateCommunicationDataForTransmissionValue<TimeConverter, ushort>(64, transmissionValueTarget);
		}

		/// <summary>Reads the parameter's value from the device and updates the transmission value.</summary>
		/// <param name="managedConnection">The connection object used when addressing IO-Link field devices for communication purposes.</param>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be set after conversion to the proper format and validation.</param>
		/// <exception cref="System.ArgumentNullException">If one of the parameters is a null reference (<i>Nothing</i> in Visual Basic).</exception>
		protected override void PerformRead(IManagedConnection managedConnection, TimeArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			// The array element supplies the subindex and the constructor supplies the variable
			// index, so one instance is bound to one array variable.
			var subIndex = metaData.SubIndex; // Assumed to be used from an array element.
			var responseItem = managedConnection.Read(_index, subIndex, false, string.Empty);
			// Device errors are handled before the response data is decoded, so a failed read
			// never reaches the converter.
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, subIndex);
			var communicationData = responseItem.CommunicationData;
			var transmitter = new TimeConverter();
			try
			{
				// Only an ArgumentException from conversion becomes a format error; other
				// exceptions pass through unchanged.
				var transmissionValue = transmitter.ConvertFromCommunicationData(communicationData, 64);
				Target.SetTransmissionValue(transmissionValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			}
			catch (ArgumentException argumentException)
			{
				// The raw communication data is kept in the exception for diagnosis of malformed
				// device data.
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
		protected override void PerformWrite(IManagedConnection managedConnection, TimeArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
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
				var converter = new TimeConverter();
				// An out-of-range time fails here, before anything is sent to the device.
				communicationData = converter.ConvertToCommunicationData(transmissionValue, 64);
			}
			catch (ArgumentOutOfRangeException exception)
			{
				var invalidDataFormatException = new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
				throw invalidDataFormatException;
			}

			// The target is updated only after a successful write, so a failed write leaves the
			// local value unchanged.
			var responseItem = managedConnection.Write(_index, subIndex, false, communicationData);
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, _index, subIndex);
			Target.SetTransmissionValue(transmissionValue);
		}

		#endregion
	}

	#endregion
}
