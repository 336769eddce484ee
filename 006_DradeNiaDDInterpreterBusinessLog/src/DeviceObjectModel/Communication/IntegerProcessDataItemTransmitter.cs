/*
 * Transfers a signed integer process data item whose width comes from ProcessDataBitLength. A read
 * picks the process-data-in or process-data-out call by the item's Direction, records on the read
 * apartment whether the process data is valid, runs the process-data error handler and then
 * decodes. A write goes only through the process-data-out call. Inactive items are skipped in both
 * directions, items with Direction In are never written, and index and subindex are always passed
 * as 0.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

    internal sealed class IntegerProcessDataItemTransmitter
        : SimpleTypeTransmitter<IntegerProcessDataItem, long>
    {

        protected override string CreateCommunicationDataForTransmissionValue(IntegerProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // Unlike the variable transmitters, the width comes from ProcessDataBitLength rather
            // than a BitLength property.
            return this.CreateCommunicationDataForTransmissionValue<SignedIntegerConverter, UInt16>(metaData.ProcessDataBitLength, transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, IntegerProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // An inactive item returns without calling the connection and without changing
            // ProcessDataState.
            if (!metaData.Active)
            {
                return;
            }

            // actually there are two Read functions in the subAdapter layer now - ProcessDataIn and ProcessDataOut
            // use always a different set of index and subindex but the same PDDataDirection
            ProcessDataDirection dataDirection = metaData.Direction;
           
            // responseItem starts as null so the finally block can tell whether the read produced
            // a response. If the read call throws, the state is set to Invalid and the exception
            // then propagates.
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

            // The validity flag reported by the response decides the state. It is set before the
            // error handler is called, so the state reflects this response whatever the handler
            // then does.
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
            SignedIntegerConverter c = new SignedIntegerConverter();

            try
            {
                // Decoding uses ProcessDataBitLength, the same width that PerformWrite uses for
                // encoding.
                long transmissionValue = c.ConvertFromCommunicationData(communicationData, metaData.ProcessDataBitLength);
                this.Target.SetTransmissionValue(
                    transmissionValue,
                    (transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            }
            catch (ArgumentException ae)
            {
                throw new TransmitterException(metaData, communicationData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ae);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, IntegerProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }


            // Inactive items and items with Direction In return silently, so the caller gets no
            // error for a write that was never sent.
            if (!metaData.Active)
            {
                return;
            }

            // ignore ReadOnly PD
            if (metaData.Direction == ProcessDataDirection.In)
            {
                return;
            }
            
            long transmissionValue = this.Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string communicationData;
            try
            {
                SignedIntegerConverter c = new SignedIntegerConverter();
                communicationData = c.ConvertToCommunicationData(transmissionValue, metaData.ProcessDataBitLength);
            }
            catch (ArgumentOutOfRangeException aoor)
            {
                throw new TransmitterException(metaData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidDataFormat"), aoor);
            }

            // Writes always use the out call with index and subindex 0. Unlike the reads, the
            // third argument is true here.
            IResponseItem responseItem = managedConnection.WriteProcessDataOut(0, 0, true,communicationData);

            this.HandleDradeNiaSpecificProcessDataCommunicationError(metaData, responseItem, this.WriteTransmissionApartment, CommunicationDirection.Write);

            // The sent value is stored back only after the write's error check has returned.
            this.Target.SetTransmissionValue(transmissionValue, false);
        }

        
    }
}
