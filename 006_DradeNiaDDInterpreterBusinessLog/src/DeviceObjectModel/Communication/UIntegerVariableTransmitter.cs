/*
 * Moves an unsigned integer variable between the device and its data-package value, held in
 * Target. A read fetches the variable's index at subindex 0 and hands the response to the shared
 * error handler. It then converts the communication string to UInt64 with the variable's bit
 * length and stores the result in Target. A write converts Target's value the other way, writes it
 * to the same index at subindex 0 and, once the handler has seen the response, stores the sent
 * value back.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    /// <summary>
    /// Binds UIntegerVariable metadata to UInt64, so Target here holds unsigned 64-bit values.
    /// </summary>
    internal sealed class UIntegerVariableTransmitter : SimpleTypeTransmitter<UIntegerVariable, UInt64>
    {
        /// <summary>
        /// Only formats the current Target value and transfers nothing; BitLength is handed to the
        /// UnsignedIntegerConverter as its extra UInt16 argument.
        /// </summary>
        protected override string CreateCommunicationDataForTransmissionValue(UIntegerVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if(metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            return CreateCommunicationDataForTransmissionValue<UnsignedIntegerConverter, UInt16>(metaData.BitLength,
                                                                                                 transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, UIntegerVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }

            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            UInt16 index = metaData.Index;
            // Subindex 0 addresses the whole variable; a read sends an empty string as its data.
            IResponseItem responseItem = managedConnection.Read(index, 0, false, String.Empty);
            // The handler sees the response, the read apartment and the index with subindex 0
            // before CommunicationData is used.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment,
                                                           CommunicationDirection.Read, index, 0);
            string communicationData = responseItem.CommunicationData;

            var converter = new UnsignedIntegerConverter();
            try
            {
                UInt64 convertedValue = converter.ConvertFromCommunicationData(communicationData, metaData.BitLength);
                // The flag is true only for CurrentValueAndDeviceReplicationValue; any other
                // target gives false.
                Target.SetTransmissionValue(convertedValue,
                                            transmissionValueTarget ==
                                            TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException exception)
            {
                // ArgumentException and its subclasses become a TransmitterException holding the
                // raw data and a text looked up under this type's full name plus
                // TransmitterInvalidCommunicationDataFormat.
                throw new TransmitterException(metaData, communicationData,
                                               SessionInfrastructure.LanguageService.GetText(
                                                   GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), exception);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, UIntegerVariable metaData,
                                             TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }

            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            UInt16 index = metaData.Index;

            // Bestimmung zu sendender Wert
            UInt64 dataToSend = Target.GetTransmissionValue(transmissionValueTarget ==
                                                            TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string stringToSend;
            try
            {
                var converter = new UnsignedIntegerConverter();
                // Only ArgumentOutOfRangeException is wrapped, with a TransmitterException that
                // has no communication data because none exists yet.
                stringToSend = converter.ConvertToCommunicationData(dataToSend, metaData.BitLength);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(
                    GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
            }

            // Aufruf der Schnittstelle zum Senden
            // Writes the whole variable at subindex 0.
            IResponseItem responseItem = managedConnection.Write(index, 0, false, stringToSend);

            // Same handler as the read path, but with WriteTransmissionApartment and the Write
            // direction.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment,
                                                           CommunicationDirection.Write, index, 0);
            // Only reached after the write call and the handler return; the flag is false
            // regardless of transmissionValueTarget.
            Target.SetTransmissionValue(dataToSend, false);
        }
    }
}
