/*
 * Transfers a byte-array process data item whose byte length is derived from ProcessDataBitLength
 * by rounding up to whole bytes. A read chooses the in or out process-data call by Direction,
 * records validity on the read apartment, runs the process-data error handler and decodes with
 * OctetStringConverter. A write is sent only for active items whose Direction is not In. Each of
 * the three methods computes the same round-up on its own, so a change to that rule has to be
 * repeated in all of them.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

     internal sealed class OctetStringProcessDataItemTransmitter
        : SimpleTypeTransmitter<OctetStringProcessDataItem, byte[]>
    {
        protected override string CreateCommunicationDataForTransmissionValue(OctetStringProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // Unlike the other transmitters, this one fetches the value itself and passes it, with
            // the byte length, to the overload taking three type arguments.
            byte[] transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);

            // Integer division truncates, and the remainder check rounds up. For 16 bits, 16 / 8 =
            // 2 with remainder 0, so the length stays 2. For 17 bits, the division gives 2 and the
            // remainder 1 raises it to 3.
            uint transmissionValueByteLength = (uint)(metaData.ProcessDataBitLength / 8);
            if ((metaData.ProcessDataBitLength % 8) != 0)
            {
                // Example: ProcessDataBitLength = 1 must yield Length = 1;
                // but: ProcessDataBitLength = 10 must yield Length = 2 !!
                transmissionValueByteLength++;
            }

            return CreateCommunicationDataForTransmissionValue<OctetStringConverter, byte[], uint>(transmissionValue, transmissionValueByteLength);
        }

        protected override void PerformRead(IManagedConnection managedConnection, OctetStringProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // An inactive item returns before any connection call, and ProcessDataState stays as
            // it was.
            if (!metaData.Active)
            {
                return;
            }

            // actually there are two Read functions in the subAdapter layer now - ProcessDataIn and ProcessDataOut
            // use always a different set of index and subindex but the same PDDataDirection
            ProcessDataDirection dataDirection = metaData.Direction;

            // responseItem starts as null so the finally block can detect a read call that threw.
            // In that case the state is marked Invalid before the exception propagates.
            IResponseItem responseItem = null;
            try
            {
                responseItem = (dataDirection == ProcessDataDirection.In)
                ? managedConnection.ReadProcessDataIn(0, 0, false, string.Empty)
                : managedConnection.ReadProcessDataOut(0, 0, false, string.Empty);
            }
            finally
            {
                if (responseItem == null)
                {
                    this.ReadTransmissionApartment.ProcessDataState = Presentation.ProcessDataState.Invalid;
                }
            }

            // The response's own validity flag sets the state, and this happens before the error
            // handler is called.
            this.ReadTransmissionApartment.ProcessDataState =
                   responseItem.ProcessDataValid
                 ? Presentation.ProcessDataState.Valid
                 : Presentation.ProcessDataState.Invalid;
            
            this.HandleDradeNiaSpecificProcessDataCommunicationError(
                metaData,
                responseItem,
                this.ReadTransmissionApartment,
                CommunicationDirection.Read);

            string communicationData = responseItem.CommunicationData;

            // This is the same round-up as in CreateCommunicationDataForTransmissionValue. For 12
            // bits, 12 / 8 = 1 with remainder 4, so 2 bytes are expected.
            uint transmissionValueByteLength = (uint)(metaData.ProcessDataBitLength / 8);
            if ((metaData.ProcessDataBitLength % 8) != 0)
            {
                // Example: ProcessDataBitLength = 1 must yield Length = 1;
                // but: ProcessDataBitLength = 10 must yield Length = 2 !!
                transmissionValueByteLength++;
            }

            OctetStringConverter c = new OctetStringConverter();
            try
            {
                // Decoding is sized by the rounded byte count, not by the bit length. An
                // ArgumentException becomes TransmitterException carrying the raw data.
                byte[] transmissionValue = c.ConvertFromCommunicationData(communicationData, transmissionValueByteLength);
                this.Target.SetTransmissionValue(
                    transmissionValue,
                    (transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            }
            catch (ArgumentException ae)
            {
                throw new TransmitterException(metaData, communicationData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ae);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, OctetStringProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // Inactive items and items with Direction In return without sending anything and
            // without reporting an error.
            if (!metaData.Active)
            {
                return;
            }

            // ignore ReadOnlyData
            if (metaData.Direction == ProcessDataDirection.In)
            {
                return;
            }

            // The value is fetched before the length is computed. For 8 bits the remainder is 0,
            // so the length is exactly 1.
            byte[] transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            uint transmissionValueByteLength = (uint)(metaData.ProcessDataBitLength / 8);
            if ((metaData.ProcessDataBitLength % 8) != 0)
            {
                // Example: ProcessDataBitLength = 1 must yield Length = 1;
                // but: ProcessDataBitLength = 10 must yield Length = 2 !!
                transmissionValueByteLength++;
            }

            OctetStringConverter c = new OctetStringConverter();
            string communicationData;
            try
            {
                // Only ArgumentOutOfRangeException is translated, and it is thrown before the
                // connection is used.
                communicationData = c.ConvertToCommunicationData(transmissionValue, transmissionValueByteLength);
            }
            catch (ArgumentOutOfRangeException aoor)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), aoor);
            }

            // The write always goes through the out call with index and subindex 0 and true as the
            // third argument, unlike the reads.
            IResponseItem responseItem = managedConnection.WriteProcessDataOut(0, 0, true,communicationData);

            this.HandleDradeNiaSpecificProcessDataCommunicationError(metaData, responseItem, this.WriteTransmissionApartment, CommunicationDirection.Write);

            // The sent array is stored back only after the write's error check has returned.
            Target.SetTransmissionValue(transmissionValue, false);
        }
    }
}
