/*
 * Moves a signed integer variable between the device and its data-package value, held in Target. A
 * read requests the variable's index at subindex 0 and passes the response to the shared error
 * handler. It then converts the communication string to Int64 using the variable's bit length and
 * stores the result in Target. A write goes the other way: it converts Target's value, writes it
 * to the same index and subindex, and stores the sent value back once the handler has seen the
 * response.
 */
using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    /// <summary>
    /// Binds IntegerVariable metadata to Int64, so Target here holds signed 64-bit values.
    /// </summary>
    internal sealed class IntegerVariableTransmitter : SimpleTypeTransmitter<IntegerVariable, Int64>
    {
        /// <summary>
        /// Only formats the current Target value and transfers nothing; BitLength goes to the
        /// SignedIntegerConverter as its extra UInt16 argument.
        /// </summary>
        protected override String CreateCommunicationDataForTransmissionValue(IntegerVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            return CreateCommunicationDataForTransmissionValue<SignedIntegerConverter, UInt16>(metaData.BitLength,
                                                                                              transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, IntegerVariable metaData, TransmissionValueTarget transmissionValueTarget)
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
            // Subindex 0 addresses the variable as a whole, and a read sends an empty string as
            // its data.
            IResponseItem responseItem = managedConnection.Read(index, 0, false, String.Empty);
            // The handler gets the response, the read apartment and the index with subindex 0
            // before CommunicationData is used, so it sees the response ahead of any conversion.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment,
                                                           CommunicationDirection.Read, index, 0);
            string communicationData = responseItem.CommunicationData;

            var converter = new SignedIntegerConverter();
            try
            {
                Int64 convertedValue = converter.ConvertFromCommunicationData(communicationData, metaData.BitLength);
                // The flag is true only for CurrentValueAndDeviceReplicationValue; any other
                // target gives false.
                Target.SetTransmissionValue(convertedValue,
                                            transmissionValueTarget ==
                                            TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException exception)
            {
                // Catching ArgumentException also catches its subclasses, such as
                // ArgumentOutOfRangeException. The text key is the concrete type's full name plus
                // a suffix, e.g.
                // DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.IntegerVariableTransmitter.TransmitterInvalidCommunicationDataFormat,
                // and the raw data is kept in the exception.
                throw new TransmitterException(metaData, communicationData,
                                               SessionInfrastructure.LanguageService.GetText(
                                                   GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), exception);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, IntegerVariable metaData,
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
            Int64 dataToSend = Target.GetTransmissionValue(transmissionValueTarget ==
                                                           TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string stringToSend;
            try
            {
                var converter = new SignedIntegerConverter();
                // Only ArgumentOutOfRangeException is wrapped here, and its TransmitterException
                // carries no communication data because none has been produced yet.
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
            // Reached only after the write call and the handler have returned; the flag is false
            // whatever transmissionValueTarget was.
            Target.SetTransmissionValue(dataToSend, false);
        }
    }
}
