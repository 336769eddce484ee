/*
 * Reads and writes a byte-array variable addressed only by the index in its metadata, always with
 * subindex 0. A read checks the reply for errors, converts its data to bytes of the metadata
 * length and hands the result to Target. A write converts Target's value, sends it and, once the
 * reply passes the error check, stores the same value back with the flag set to false. Converter
 * exceptions are rethrown as TransmitterException carrying a localized message.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    /// <summary>
    /// Transmitter implementation for <cc>OctetStringVariable</cc> type.
    /// </summary>
    internal sealed class OctetStringVariableTransmitter : SimpleTypeTransmitter<OctetStringVariable, byte[]>
    {
        protected override string CreateCommunicationDataForTransmissionValue(OctetStringVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null) { throw new ArgumentNullException("metaData"); }

            // The metadata Length is the only parameter the converter gets.
            return CreateCommunicationDataForTransmissionValue<OctetStringConverter, uint>(metaData.Length, transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, OctetStringVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null) { throw new ArgumentNullException("managedConnection"); }
            if (metaData == null) { throw new ArgumentNullException("metaData"); }

            ushort index = metaData.Index;

            // Subindex 0 is used, because the variable is addressed by its index alone.
            var response = managedConnection.Read(index, 0, false, string.Empty);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, response, ReadTransmissionApartment, CommunicationDirection.Read, index, 0);
            string communicationData = response.CommunicationData;
            var converter = new OctetStringConverter();
            try
            {
                byte[] convertedValue = converter.ConvertFromCommunicationData(communicationData, metaData.Length);
                // The second argument is true only when the caller asked for
                // CurrentValueAndDeviceReplicationValue.
                Target.SetTransmissionValue(convertedValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is turned into TransmitterException; other exceptions
                // pass through unchanged.
                throw new TransmitterException(metaData, communicationData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ex);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, OctetStringVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null) { throw new ArgumentNullException("managedConnection"); }
            if (metaData == null) { throw new ArgumentNullException("metaData"); }

            ushort index = metaData.Index;

            var value = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string converted;
            try
            {
                var converter = new OctetStringConverter();
                // An ArgumentOutOfRangeException from this conversion stops the write before
                // anything is sent.
                converted = converter.ConvertToCommunicationData(value, metaData.Length);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), ex);
            }
            var response = managedConnection.Write(index, 0, false, converted);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, response, WriteTransmissionApartment, CommunicationDirection.Write, index, 0);
            // Reached only when Write and the error check both return normally; otherwise Target
            // keeps no new value.
            Target.SetTransmissionValue(value, false);
        }
    }
}
