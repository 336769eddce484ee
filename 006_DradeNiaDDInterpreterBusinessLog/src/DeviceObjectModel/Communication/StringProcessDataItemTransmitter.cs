/*
 * Transfers a string held in process data rather than in an indexed variable. Reads pick the input
 * or output process data according to Direction, record whether the device marked the data valid,
 * check the response, then decode it into a string of the computed byte size. Writes are skipped
 * for inactive items and for input data; otherwise they encode the string and send it as output
 * process data. Each method computes the byte size from ProcessDataBitLength, rounded up to whole
 * bytes.
 */
using System;

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    sealed class StringProcessDataItemTransmitter :
        SimpleTypeTransmitter<StringProcessDataItem, string>
    {
        /// <summary>
        /// Reads the target's value and leaves encoding to the base class, given StringConverter
        /// and the rounded-up byte size.
        /// </summary>
        protected override string CreateCommunicationDataForTransmissionValue(StringProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            var value = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            // Integer division drops a partial byte and the check below adds it back, so 20 bits
            // gives 2 + 1 = 3 bytes while 16 bits gives exactly 2.
            var size = (UInt32)(metaData.ProcessDataBitLength / 8);

            if (metaData.ProcessDataBitLength % 8 != 0)
            {
                size += 1;
            }

            return CreateCommunicationDataForTransmissionValue<StringConverter, string, UInt32>(value, size);
        }

        protected override void PerformRead(IManagedConnection managedConnection, StringProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            // An inactive item is left alone: no access is made, and neither the target nor
            // ProcessDataState changes.
            if (!metaData.Active)
            {
                return;
            }

            var direction = metaData.Direction;
            IResponseItem responseItem = null;
            try
            {
                // Both process data reads are called with 0 and 0 for the first two arguments,
                // false for the retry flag and an empty string as data.
                responseItem = direction == ProcessDataDirection.In
                                   ? managedConnection.ReadProcessDataIn(0, 0, false, string.Empty)
                                   : managedConnection.ReadProcessDataOut(0, 0, false, string.Empty);
            }
            finally
            {
                // If the read throws, responseItem is still null and the state is set to Invalid
                // before the exception propagates. On success this block does nothing and the next
                // line sets the state.
                if (responseItem is null)
                {
                    ReadTransmissionApartment.ProcessDataState = ProcessDataState.Invalid;
                }
            }
            // The validity flag is stored before the error check, so the state reflects the
            // response even if that check throws.
            ReadTransmissionApartment.ProcessDataState = responseItem.ProcessDataValid ? ProcessDataState.Valid : ProcessDataState.Invalid;
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read);

            string communicationData = responseItem.CommunicationData;
            // Same rounding as in CreateCommunicationDataForTransmissionValue: 20 bits gives 3
            // bytes.
            var size = (UInt32)(metaData.ProcessDataBitLength / 8);
            if (metaData.ProcessDataBitLength % 8 != 0)
            {
                size += 1;
            }

            var converter = new StringConverter();
            try
            {
                var convertedItem = converter.ConvertFromCommunicationData(communicationData, size);
                Target.SetTransmissionValue(convertedItem,
                                            transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException argumentException)
            {
                // Decoding or assignment errors surface as TransmitterException carrying the raw
                // data and the invalid-communication-data-format text.
                throw new TransmitterException(metaData, communicationData,
                                               SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"),
                                               argumentException);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, StringProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            if (!metaData.Active)
            {
                return;
            }

            var direction = metaData.Direction;

            // Input process data is only read, so a write request for it returns without any
            // access.
            if (direction == ProcessDataDirection.In)
            {
                return; // not writeable
            }

            var value = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            var size = (UInt32)(metaData.ProcessDataBitLength / 8);
            if (metaData.ProcessDataBitLength % 8 != 0)
            {
                size += 1;
            }

            string communicationData;
            try
            {
                var converter = new StringConverter();
                communicationData = converter.ConvertToCommunicationData(value, size);
            }
            catch (ArgumentOutOfRangeException argumentOutOfRangeException)
            {
                throw new TransmitterException(metaData,
                                               SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"),
                                               argumentOutOfRangeException);
            }
            // Unlike the reads here and the variable writes elsewhere, this call passes true for
            // the retry flag.
            var responseItem = managedConnection.WriteProcessDataOut(0, 0, true, communicationData);
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write);
            // After the error check, the sent value is stored with false, the same flag that
            // DeviceReplicationValueOnly produces in the record transmitter.
            Target.SetTransmissionValue(value, false);
        }
    }
}
