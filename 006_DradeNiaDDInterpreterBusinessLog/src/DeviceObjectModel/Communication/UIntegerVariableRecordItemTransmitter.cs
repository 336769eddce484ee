/*
 * Transfers one unsigned member of a record. The record's index is fixed by the constructor, and
 * the member's subindex comes from each metadata item, so every access addresses the pair of
 * _index and SubIndex. A read passes the response to the shared variable error handler and
 * converts the string to UInt64 using BitLength before storing it in Target. A write converts
 * Target's value, writes it to that subindex and stores the sent value back after the handler has
 * seen the response.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal sealed class UIntegerVariableRecordItemTransmitter :
        SimpleTypeTransmitter<UIntegerRecordItem, UInt64>
    {
        /// <summary>
        /// Record index used for every read and write; unlike the variable transmitters, it is not
        /// taken from the metadata.
        /// </summary>
        private readonly UInt16 _index;


        public UIntegerVariableRecordItemTransmitter(UInt16 index)
        {
            _index = index;
        }

        /// <summary>
        /// Only formats the current Target value and transfers nothing, using the member's
        /// BitLength as the UnsignedIntegerConverter's extra argument.
        /// </summary>
        protected override string CreateCommunicationDataForTransmissionValue(UIntegerRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            return CreateCommunicationDataForTransmissionValue<UnsignedIntegerConverter, UInt16>(metaData.BitLength,
                                                                                                 transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, UIntegerRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }

            if(metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            byte subIndex = metaData.SubIndex;
            // Reads just this member, addressed by the constructor's index and the item's
            // subindex, with an empty string as data.
            IResponseItem responseItem = managedConnection.Read(_index, subIndex, false, String.Empty);
            // The handler receives the same index and subindex, so it can identify the member
            // before CommunicationData is converted.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment,
                                                           CommunicationDirection.Read, _index, subIndex);
            string communicationData = responseItem.CommunicationData;

            var converter = new UnsignedIntegerConverter();
            try
            {
                UInt64 convertedValue = converter.ConvertFromCommunicationData(communicationData, metaData.BitLength);
                // The flag is true only for CurrentValueAndDeviceReplicationValue.
                Target.SetTransmissionValue(convertedValue,
                                            transmissionValueTarget ==
                                            TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch(ArgumentException exception)
            {
                // ArgumentException and its subclasses become a TransmitterException that keeps
                // the raw data. Its text key is this type's full name plus
                // TransmitterInvalidCommunicationDataFormat.
                throw new TransmitterException(metaData, communicationData,
                                               SessionInfrastructure.LanguageService.GetText(
                                                   GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), exception);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, UIntegerRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }

            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            byte subIndex = metaData.SubIndex;

            // Bestimmung zu sendender Wert
            UInt64 dataToSend = Target.GetTransmissionValue(transmissionValueTarget ==
                                                            TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string stringToSend;
            try
            {
                var converter = new UnsignedIntegerConverter();
                // Only ArgumentOutOfRangeException is wrapped here; other exceptions from the
                // converter pass through unchanged.
                stringToSend = converter.ConvertToCommunicationData(dataToSend, metaData.BitLength);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(
                    GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
            }

            // Aufruf der Schnittstelle zum Senden
            // Writes the single subindex, leaving other record members as they are on the device.
            IResponseItem responseItem = managedConnection.Write(_index, subIndex, false, stringToSend);

            // Same handler as the read path, but with WriteTransmissionApartment, the Write
            // direction and the member's index and subindex.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment,
                                                           CommunicationDirection.Write, _index, subIndex);
            // Reached only after the write call and the handler have returned; the flag is false
            // whatever transmissionValueTarget was.
            Target.SetTransmissionValue(dataToSend, false);
        }
    }
}
