#region Using directives

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Datatypes;
using System;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
	#region Class TimeSpanVariableRecordItemTransmitter

	/// <summary>Realizes a <see cref="TimeSpanRecordItem"/> transmitter.</summary>
	internal sealed class TimeSpanVariableRecordItemTransmitter : SimpleTypeTransmitter<TimeSpanRecordItem, HighGranularityTimeSpan>
	{
		#region Fields

		/// <summary>Identifies the device variable index.</summary>
		private readonly ushort _index;

		#endregion

		#region Methods declaration

		/// <summary>Initializes a new instance of the <see cref="TimeSpanVariableRecordItemTransmitter"/> class.</summary>
		/// <param name="index">The device variable index.</param>
		public TimeSpanVariableRecordItemTransmitter(ushort index)
		{
			_index = index;
		}

		/// <summary>Determines the data to be sent to the device to write a new transmission value.</summary>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be converted to communication data.</param>
		/// <returns>The communication data to be sent to the device to write a new transmission value.</returns>
		protected override string CreateCommunicationDataForTransmissionValue(TimeSpanRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
		{
			// The width is fixed at 64 bits here, so a variable's encoding never depends on
			// metadata; the read and write paths below use the same width and must stay in step
			// with this one.
			return CreateCommunicationDataForTransmissionValue<TimeSpanConverter, ushort>(64, transmissionValueTarget);
		}

		/// <summary>Reads the parameter's value from the device and updates the transmission value.</summary>
		/// <param name="managedConnection">The connection object used when addressing IO-Link field devices for communication purposes.</param>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be set after conversion to the proper format and validation.</param>
		/// <exception cref="System.ArgumentNullException">If one of the parameters is a null reference (<i>Nothing</i> in Visual Basic).</exception>
		protected override void PerformRead(IManagedConnection managedConnection, TimeSpanRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			// The record item supplies the subindex, while the variable index comes from the
			// constructor, so one transmitter instance serves only one device variable.
			var subIndex = metaData.SubIndex; // Assumed to be used from a record item.
			var responseItem = managedConnection.Read(_index, subIndex, false, string.Empty);
			// Error handling runs before the response data is touched, so a failed read never
			// reaches the converter.
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, subIndex);
			var communicationData = responseItem.CommunicationData;
			var transmitter = new TimeSpanConverter();
			try
			{
				// The width passed here must match the width used when writing, or values would
				// not round-trip between write and read.
				var transmissionValue = transmitter.ConvertFromCommunicationData(communicationData, 64);
				// The second argument is true only for CurrentValueAndDeviceReplicationValue, so
				// any other target updates only the current value.
				Target.SetTransmissionValue(transmissionValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			}
			catch (ArgumentException argumentException)
			{
				// The raw communication data travels with the exception so the report shows what
				// the device actually sent.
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
		protected override void PerformWrite(IManagedConnection managedConnection, TimeSpanRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			var subIndex = metaData.SubIndex; // Assumed to be used from a record item.
			var transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			string communicationData;
			try
			{
				var converter = new TimeSpanConverter();
				// Conversion happens before any device access, so a value outside the 64-bit range
				// fails without sending a write.
				communicationData = converter.ConvertToCommunicationData(transmissionValue, 64);
			}
			catch (ArgumentOutOfRangeException exception)
			{
				var invalidDataFormatException = new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
				throw invalidDataFormatException;
			}

			// The transmission value is written back to the target only after the device accepts
			// it and error handling has passed.
			var responseItem = managedConnection.Write(_index, subIndex, false, communicationData);
			HandleDradeNiaSpecificVariableCommunicationError(
				metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, _index, subIndex);
			// This overload passes no replication flag, unlike the read path, so only its default
			// behaviour applies after a write.
			Target.SetTransmissionValue(transmissionValue);
		}

		#endregion
	}

	#endregion
}
