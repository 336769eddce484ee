#region Using directives

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using BasicComponents.BasicDeviceModel.Datatypes;
using System;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
	#region Class TimeProcessDataItemTransmitter

	/// <summary>Realizes a <see cref="TimeProcessDataItem"/> transmitter.</summary>
	internal sealed class TimeProcessDataItemTransmitter : SimpleTypeTransmitter<TimeProcessDataItem, HighGranularityDateTime>
	{
		#region Methods declaration

		/// <summary>Determines the data to be sent to the device to write a new transmission value.</summary>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be converted to communication data.</param>
		/// <returns>The communication data to be sent to the device to write a new transmission value.</returns>
		/// <exception cref="System.ArgumentNullException">If one of the parameters is a null reference (<i>Nothing</i> in Visual Basic).</exception>
		protected override string CreateCommunicationDataForTransmissionValue(TimeProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (metaData == null)
				throw new ArgumentNullException("metaData");

			// For process data the width comes from the item's ProcessDataBitLength, not a fixed
			// 64 bits.
			return CreateCommunicationDataForTransmissionValue<TimeConverter, ushort>(metaData.ProcessDataBitLength, transmissionValueTarget);
		}

		/// <summary>Reads the parameter's value from the device and updates the transmission value.</summary>
		/// <param name="managedConnection">The connection object used when addressing IO-Link field devices for communication purposes.</param>
		/// <param name="metaData">The parameter's meta data.</param>
		/// <param name="transmissionValueTarget">The transmission value target, i.e. the data item whose transmission value is to
		/// be set after conversion to the proper format and validation.</param>
		/// <exception cref="System.ArgumentNullException">If one of the parameters is a null reference (<i>Nothing</i> in Visual Basic).</exception>
		protected override void PerformRead(IManagedConnection managedConnection, TimeProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");
			// An inactive item is skipped without touching the connection or the process data
			// state.
			if (!metaData.Active)
				return;

			var direction = metaData.Direction;
			IResponseItem responseItem = null;
			try
			{
				// A DeviceOut item is read from process data in, and any other direction from
				// process data out, so the channel is the opposite of the item's direction name.
				responseItem = direction == ProcessDataDirection.In ? managedConnection.ReadProcessDataIn(0, 0, false, string.Empty) : managedConnection.ReadProcessDataOut(0, 0, false, string.Empty);
			}
			finally
			{
				// If the read throws, the state is marked NotAvailable before the exception
				// propagates, so a stale Ok never remains.
				if (responseItem == null)
					ReadTransmissionApartment.ProcessDataState = ProcessDataState.Invalid;
			}
			// Validity is recorded before error handling, so the state reflects the response even
			// if error handling then throws.
			ReadTransmissionApartment.ProcessDataState = responseItem.ProcessDataValid ? ProcessDataState.Valid : ProcessDataState.Invalid;

			HandleDradeNiaSpecificProcessDataCommunicationError(
				metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read);
			var communicationData = responseItem.CommunicationData;
			var transmitter = new TimeConverter();
			try
			{
				var transmissionValue = transmitter.ConvertFromCommunicationData(communicationData, metaData.ProcessDataBitLength);
				Target.SetTransmissionValue(transmissionValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			}
			catch (ArgumentException argumentException)
			{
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
		protected override void PerformWrite(IManagedConnection managedConnection, TimeProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
		{
			if (managedConnection == null)
				throw new ArgumentNullException("managedConnection");
			if (metaData == null)
				throw new ArgumentNullException("metaData");
			// Only an active item whose direction is not DeviceOut is written; the rest return
			// silently without writing anything.
			if (!metaData.Active || metaData.Direction == ProcessDataDirection.In)
				return;

			var transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
			string communicationData;
			try
			{
				var converter = new TimeConverter();
				communicationData = converter.ConvertToCommunicationData(transmissionValue, metaData.ProcessDataBitLength);
			}
			catch (ArgumentOutOfRangeException exception)
			{
				var invalidDataFormatException = new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
				throw invalidDataFormatException;
			}

			// Process data writes carry no index or subindex, only the encoded payload.
			var responseItem = managedConnection.WriteProcessDataOut(0, 0, true, communicationData);
			HandleDradeNiaSpecificProcessDataCommunicationError(
				metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write);
			// The local value is updated only after error handling passes for the write.
			Target.SetTransmissionValue(transmissionValue);
		}

		#endregion
	}

	#endregion
}
