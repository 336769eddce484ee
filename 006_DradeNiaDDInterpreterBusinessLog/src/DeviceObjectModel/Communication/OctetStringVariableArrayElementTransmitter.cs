/*
 * Transfers one byte-array element of an array variable, addressed by the array index fixed at
 * construction and the element's SubIndex. The element's Length, a uint, sizes
 * OctetStringConverter in both directions in the same parameter position where the process data
 * transmitter passes a rounded byte count. A read goes connection, then variable error handler,
 * then decode, then target. A write goes value, then encode, then connection, then error handler,
 * then target.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

   internal sealed class OctetStringVariableArrayElementTransmitter
        : SimpleTypeTransmitter<OctetStringArrayElement, Byte[]>
    {
        /// <summary>
        /// Holds the array index, fixed for the lifetime of the instance. Each element contributes
        /// only its subindex.
        /// </summary>
        readonly UInt16 _index;
        public OctetStringVariableArrayElementTransmitter(UInt16 index)
        {
            _index = index;
        }

        protected override string CreateCommunicationDataForTransmissionValue(OctetStringArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // The length type argument is uint here because Length is passed directly, whereas the
            // integer transmitters use UInt16 with a bit length.
            return this.CreateCommunicationDataForTransmissionValue<OctetStringConverter, uint>(metaData.Length, transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, OctetStringArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            UInt16 variableIndex =_index;
            Byte subIndex = metaData.SubIndex;

            // The response is checked against both address parts before its data is used.
            IResponseItem responseItem = managedConnection.Read(variableIndex, subIndex, false, string.Empty);
            this.HandleDradeNiaSpecificVariableCommunicationError(
                metaData,
                responseItem,
                this.ReadTransmissionApartment,
                CommunicationDirection.Read,
                variableIndex,
                subIndex);

            string communicationData = responseItem.CommunicationData;
            OctetStringConverter c = new OctetStringConverter();

            try
            {
                // Decoding uses metaData.Length. A data string that does not fit makes the
                // converter throw ArgumentException, which is rethrown as TransmitterException
                // with the string attached.
                byte[] transmissionValue = c.ConvertFromCommunicationData(communicationData, metaData.Length);
                this.Target.SetTransmissionValue(
                    transmissionValue,
                    (transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            }
            catch (ArgumentException ae)
            {
                throw new TransmitterException(metaData, communicationData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ae);
            }
        }


        protected override void PerformWrite(IManagedConnection managedConnection, OctetStringArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }


            // The index and subindex are copied up front so the connection call and the error
            // handler receive identical values.
            UInt16 variableIndex = _index;
            Byte subIndex = metaData.SubIndex;

            byte[] transmissionValue = this.Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string communicationData;
            try
            {
                OctetStringConverter c = new OctetStringConverter();
                // Encoding to Length bytes happens before the device is contacted. An
                // ArgumentOutOfRangeException stops the write with a TransmitterException.
                communicationData = c.ConvertToCommunicationData(transmissionValue, metaData.Length);
            }
            catch (ArgumentOutOfRangeException aoor)
            {
                throw new TransmitterException(metaData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidDataFormat"), aoor);
            }

            // Like the read, the write passes false as the third argument, unlike the process-data
            // write.
            IResponseItem responseItem = managedConnection.Write(variableIndex, subIndex, false, communicationData);
            this.HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, this.WriteTransmissionApartment, CommunicationDirection.Write, variableIndex, subIndex);

            // The sent array is stored on the target with false as the second argument, and only
            // after the error handler returns.
            this.Target.SetTransmissionValue(transmissionValue, false);
        }

    }
}
