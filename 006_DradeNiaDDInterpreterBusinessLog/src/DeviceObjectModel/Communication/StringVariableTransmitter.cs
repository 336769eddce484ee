/*
 * Reads and writes a string variable addressed by its own Index with sub-index 0. Reading decodes
 * the response with the variable's Length and stores the result in Target. Writing encodes
 * Target's value to Length, writes it, and after the error check stores the value again with
 * false. Encoding errors and decoding errors are each turned into a TransmitterException with
 * different localized texts.
 */
using System;

using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    sealed class StringVariableTransmitter :
        SimpleTypeTransmitter<StringVariable, string>
    {
        protected override string CreateCommunicationDataForTransmissionValue(StringVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            // The base class performs the encoding with StringConverter and the variable's Length.
            return CreateCommunicationDataForTransmissionValue<StringConverter, UInt32>(metaData.Length, transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, StringVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            var index = metaData.Index;
            var subIndex = (byte)0; // does not care for a variable
            var isRetryAllowed = false; // retries are handled by the HAIMA
            // A plain variable is read in one access at (Index, 0), and the response is checked
            // before its data is decoded.
            IResponseItem responseItem = managedConnection.Read(index, subIndex, isRetryAllowed, string.Empty);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, index, subIndex);
            
            string communicationData = responseItem.CommunicationData;
            var converter = new StringConverter();
            try
            {
                // Decoding uses Length as the string size; an ArgumentException here or in the
                // assignment becomes the TransmitterException below, carrying the raw data.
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

        protected override void PerformWrite(IManagedConnection managedConnection, StringVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }
            
            var index = metaData.Index;
            var subIndex = (byte)0; // does not care for a variable
            // The flag is true only for CurrentValueAndDeviceReplicationValue and selects which
            // stored value is encoded.
            var value = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);

            string communicationData;

            try
            {
                var converter = new StringConverter();
                // Only ArgumentOutOfRangeException from encoding is translated, so nothing is
                // written for a value that cannot be encoded.
                communicationData = converter.ConvertToCommunicationData(value, metaData.Length);
            }
            catch (ArgumentOutOfRangeException argumentOutOfRangeException)
            {
                throw new TransmitterException(metaData,
                                               SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"),
                                               argumentOutOfRangeException);
            }

            var isRetryAllowed = false; // retries are handled by the HAIMA
            IResponseItem responseItem = managedConnection.Write(index, subIndex, isRetryAllowed, communicationData);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, index, subIndex);
            // The encoded value is stored back with false, and only if the error check after the
            // write returns normally.
            Target.SetTransmissionValue(value, false);
        }
    }
}
