/*
 * Reads and writes one string item of a record by itself, instead of the whole record block. The
 * record's index comes from the constructor and the item's SubIndex and Length from its metadata.
 * Reading decodes the response to Length and stores it in Target. Writing encodes Target's value,
 * writes it to the same address, and stores the sent value with false after the error check.
 */
using System;

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    sealed class StringVariableRecordItemTransmitter :
        SimpleTypeTransmitter<StringRecordItem, string>
    {
        /// <summary>
        /// Index of the owning record, shared by all accesses of this instance; the metadata
        /// supplies only the sub-index.
        /// </summary>
        readonly UInt16 _index;

        public StringVariableRecordItemTransmitter(UInt16 index)
        {
            _index = index;
        }

        protected override string CreateCommunicationDataForTransmissionValue(StringRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            // Encoding goes through the base class with StringConverter and the item's Length.
            return CreateCommunicationDataForTransmissionValue<StringConverter, UInt32>(metaData.Length,
                                                                                        transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, StringRecordItem 
metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            var subIndex = metaData.SubIndex;
            var isRetryAllowed = false; // retries are handled by the HAIMA
            // The single-item read addresses (_index, SubIndex); the error check runs before the
            // response data is used.
            IResponseItem responseItem = managedConnection.Read(_index, subIndex, isRetryAllowed, string.Empty);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, subIndex);

            string communicationData = responseItem.CommunicationData;
            var converter = new StringConverter();
            try
            {
                // Length is passed on to the converter as the expected string size.
                // ArgumentException from decoding or assigning leads to the TransmitterException
                // below.
                var convertedItem = converter.ConvertFromCommunicationData(communicationData, metaData.Length);
                Target.SetTransmissionValue(convertedItem,
                                            transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException argumentException)
            {
                throw new TransmitterException(metaData, communicationData,
                                               SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"),
                                               argumentException);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, StringRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            var subIndex = metaData.SubIndex;
            // The flag is true only for CurrentValueAndDeviceReplicationValue, which decides which
            // stored value of the target is encoded.
            var value = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);

            string communicationData;

            try
            {
                var converter = new StringConverter();
                // An ArgumentOutOfRangeException here is turned into a TransmitterException before
                // the connection is used.
                communicationData = converter.ConvertToCommunicationData(value, metaData.Length);
            }
            catch (ArgumentOutOfRangeException argumentOutOfRangeException)
            {
                throw new TransmitterException(metaData,
                                               SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"),
                                               argumentOutOfRangeException);
            }

            var isRetryAllowed = false; // retries are handled by the HAIMA
            IResponseItem responseItem = managedConnection.Write(_index, subIndex, isRetryAllowed, communicationData);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, _index, subIndex);
            // Reached only when the error check returns normally. The encoded value is stored
            // again with false.
            Target.SetTransmissionValue(value, false);
        }
    }
}
