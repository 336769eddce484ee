/*
 * Reads and writes a byte-array value held in a record item, addressing the device with an index
 * fixed at construction and a subindex taken from the item's metadata. On a read, the reply goes
 * through the shared error check, is converted to bytes using the metadata length, and is stored
 * in Target. On a write, the value is taken from Target, converted and sent, and after the reply
 * is checked it is stored again with the flag set to false. Conversion failures in either
 * direction are rethrown as TransmitterException with localized text.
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
    internal sealed class OctetStringVariableRecordItemTransmitter : SimpleTypeTransmitter<OctetStringRecordItem, byte[]>
    {
        /// <summary>
        /// The same index is used for every read and write of this instance; only the subindex
        /// changes, per record item.
        /// </summary>
        private readonly ushort _index;

        public OctetStringVariableRecordItemTransmitter(ushort index)
        {
            _index = index;
        }

        protected override string CreateCommunicationDataForTransmissionValue(OctetStringRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null) { throw new ArgumentNullException("metaData"); }

            // Delegates to the base helper, passing the item's Length as the converter argument.
            return CreateCommunicationDataForTransmissionValue<OctetStringConverter, uint>(metaData.Length, transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, OctetStringRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null) { throw new ArgumentNullException("managedConnection"); }
            if (metaData == null) { throw new ArgumentNullException("metaData"); }

            byte subindex = metaData.SubIndex;

            var response = managedConnection.Read(_index, subindex, false, string.Empty);
            // The reply is checked before its CommunicationData is taken, so conversion only runs
            // on a reply that got past this check.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, response, ReadTransmissionApartment, CommunicationDirection.Read, _index, subindex);
            string communicationData = response.CommunicationData;
            var converter = new OctetStringConverter();
            try
            {
                byte[] convertedValue = converter.ConvertFromCommunicationData(communicationData, metaData.Length);
                // The flag is true only for CurrentValueAndDeviceReplicationValue; every other
                // target passes false.
                Target.SetTransmissionValue(convertedValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException from the converter is wrapped here; the message key is
                // the full type name plus the suffix.
                throw new TransmitterException(metaData, communicationData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ex);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, OctetStringRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null) { throw new ArgumentNullException("managedConnection"); }
            if (metaData == null) { throw new ArgumentNullException("metaData"); }

            byte subindex = metaData.SubIndex;

            var value = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string converted;
            try
            {
                var converter = new OctetStringConverter();
                // An ArgumentOutOfRangeException from here is wrapped below, and the device is
                // never contacted.
                converted = converter.ConvertToCommunicationData(value, metaData.Length);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), ex);
            }
            var response = managedConnection.Write(_index, subindex, false, converted);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, response, WriteTransmissionApartment, CommunicationDirection.Write, _index, subindex);
            // This runs only after Write and the error check have returned, so an exception from
            // either of them skips this store.
            Target.SetTransmissionValue(value, false);
        }
    }
}
