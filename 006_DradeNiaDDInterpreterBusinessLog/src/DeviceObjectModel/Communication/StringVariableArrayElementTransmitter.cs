/*
 * Reads and writes one string element of an array variable. The array's index is fixed per
 * instance by the constructor, while each element supplies its own SubIndex and Length. Reading
 * decodes the response into a string of Length and stores it in Target. Writing encodes Target's
 * value, sends it, and stores the sent value with false once the response check returns.
 */
using System;

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    sealed class StringVariableArrayElementTransmitter : SimpleTypeTransmitter<StringArrayElement, string>
    {
        /// <summary>
        /// Index of the containing array, used for every read and write of this instance; only the
        /// sub-index varies per element.
        /// </summary>
        readonly UInt16 _index;

        public StringVariableArrayElementTransmitter(UInt16 index)
        {
            _index = index;
        }

        protected override string CreateCommunicationDataForTransmissionValue(StringArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            // Encoding is left to the base class, given StringConverter and the element's Length.
            return CreateCommunicationDataForTransmissionValue<StringConverter, UInt32>(metaData.Length,
                                                                                        transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, StringArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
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
            // One access per element at (_index, SubIndex). The response goes through the error
            // check before its data is decoded.
            IResponseItem responseItem = managedConnection.Read(_index, subIndex, isRetryAllowed, string.Empty);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, subIndex);


            string communicationData = responseItem.CommunicationData;
            var converter = new StringConverter();
            try
            {
                // Any ArgumentException from decoding or assigning is rethrown below as
                // TransmitterException with the raw data attached.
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

        protected override void PerformWrite(IManagedConnection managedConnection, StringArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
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
            // The value is read with the caller's choice of target, so the same call can write
            // either the current value or another stored value.
            var value = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);

            string communicationData;

            try
            {
                var converter = new StringConverter();
                // Only ArgumentOutOfRangeException from encoding becomes a TransmitterException,
                // and it is thrown before anything is written.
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
            // The target is updated only if the error check returns normally, and only with false,
            // using the value that was encoded rather than reading it again.
            Target.SetTransmissionValue(value, false);
        }
    }
}
