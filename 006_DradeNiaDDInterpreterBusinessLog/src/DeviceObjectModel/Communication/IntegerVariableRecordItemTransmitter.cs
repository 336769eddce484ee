/*
 * Transfers one signed integer item of a record variable, addressed by the record's index given to
 * the constructor and the item's own SubIndex. Both directions follow the same sequence: the
 * connection call, the variable error handler with index and subindex, SignedIntegerConverter
 * sized by the item's BitLength, and then the target update. Apart from the metadata type, this is
 * the same code path the integer array element transmitter takes. Conversion errors surface as
 * TransmitterException carrying a localized text keyed by this type's full name.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

   internal sealed class IntegerVariableRecordItemTransmitter
        : SimpleTypeTransmitter<IntegerRecordItem, long>
    {
        /// <summary>
        /// Holds the record's index, read-only after construction and shared by every item this
        /// instance transfers.
        /// </summary>
        readonly UInt16 _index;
        public IntegerVariableRecordItemTransmitter(UInt16 index)
          {
              _index = index;
          }
        protected override string CreateCommunicationDataForTransmissionValue(IntegerRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // The item's BitLength gives the width used for both encoding and decoding.
            return this.CreateCommunicationDataForTransmissionValue<SignedIntegerConverter, UInt16>(metaData.BitLength, transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, IntegerRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            UInt16 variableIndex = _index;
            Byte subIndex = metaData.SubIndex;

            // A read sends an empty data string. The response must pass the error handler before
            // its CommunicationData is decoded.
            IResponseItem responseItem = managedConnection.Read(variableIndex, subIndex, false, string.Empty);
            this.HandleDradeNiaSpecificVariableCommunicationError(
                metaData,
                responseItem,
                this.ReadTransmissionApartment,
                CommunicationDirection.Read,
                variableIndex,
                subIndex);

            string communicationData = responseItem.CommunicationData;
            SignedIntegerConverter c = new SignedIntegerConverter();

            try
            {
                // The decode width matches the encode width. Any ArgumentException, including
                // ArgumentOutOfRangeException, is rethrown as TransmitterException with the
                // received string.
                long transmissionValue = c.ConvertFromCommunicationData(communicationData, metaData.BitLength);
                this.Target.SetTransmissionValue(
                    transmissionValue,
                    (transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            }
            catch (ArgumentException ae)
            {
                throw new TransmitterException(metaData, communicationData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ae);
            }
        }


        /// <exception cref="System.ArgumentNullException">Occurs if <paramref name="managedConnection"/> or <paramref name="metaData"/> are <see langword="null"/>.</exception>
        /// <exception cref="TransmitterException">Occurs if transmission detected an error caused by the device/connection.</exception>
        protected override void PerformWrite(IManagedConnection managedConnection, IntegerRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }


            // Only the subindex comes from metaData; the index is the constructor value.
            Byte subIndex = metaData.SubIndex;

            // The value is true-selected exactly when transmissionValueTarget is
            // CurrentValueAndDeviceReplicationValue, matching the flag the read passes when
            // storing.
            long transmissionValue = this.Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string communicationData;
            try
            {
                SignedIntegerConverter c = new SignedIntegerConverter();
                // Encoding happens before the connection is used, so a value the converter rejects
                // as out of range never reaches the device.
                communicationData = c.ConvertToCommunicationData(transmissionValue, metaData.BitLength);
            }
            catch (ArgumentOutOfRangeException aoor)
            {
                throw new TransmitterException(metaData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidDataFormat"), aoor);
            }

            // The write uses the same index and subindex pair that the read addresses, so a read
            // after a write targets the same record item.
            IResponseItem responseItem = managedConnection.Write(_index, subIndex, false, communicationData);
            this.HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, this.WriteTransmissionApartment, CommunicationDirection.Write, _index, subIndex);

            // The sent value is stored back only after the error handler returns, with false as
            // the second argument regardless of the requested target.
            this.Target.SetTransmissionValue(transmissionValue, false);
        }
    }
}
