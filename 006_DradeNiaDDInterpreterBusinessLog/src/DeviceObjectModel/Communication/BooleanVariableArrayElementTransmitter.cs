/*
 * Transfers one boolean array element on its own, addressed by the index given at construction and
 * the element's subindex from its metadata. A read converts the response with BooleanConverter and
 * stores it on the base class's Target. A write converts Target's value, sends it, and then stores
 * it as the replication value only. Both directions pass the same constant 32 to the converter.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal sealed class BooleanVariableArrayElementTransmitter : SimpleTypeTransmitter<BooleanArrayElement, bool>
    {
        /// <summary>
        /// Index of the addressed variable, fixed for this transmitter's lifetime; the subindex is
        /// read from metadata on every call.
        /// </summary>
        private readonly ushort _index;


        public BooleanVariableArrayElementTransmitter(ushort index)
        {
            _index = index;
        }


        protected override string CreateCommunicationDataForTransmissionValue(BooleanArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            // Builds the wire string through the base helper, using the same converter and
            // constant as read and write.
            return CreateCommunicationDataForTransmissionValue<BooleanConverter, ushort>(32, transmissionValueTarget);
        }


        protected override void PerformRead(IManagedConnection managedConnection, BooleanArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
                throw new ArgumentNullException("managedConnection");
            if (metaData == null)
                throw new ArgumentNullException("metaData");

            // execute read
            var subIndex = metaData.SubIndex;
            // Reads only this element, at the constructor's index and the metadata subindex.
            var managedResponseItem = managedConnection.Read(_index, subIndex, false, string.Empty);

            HandleDradeNiaSpecificVariableCommunicationError(metaData, managedResponseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, subIndex);

            var communicationData = managedResponseItem.CommunicationData;

            // convert and update target
            var booleanConverter = new BooleanConverter();
            try
            {
                var converted = booleanConverter.ConvertFromCommunicationData(communicationData, 32);
                // The setter flag is true only for CurrentValueAndDeviceReplicationValue; any
                // other target value updates only the replication value.
                Target.SetTransmissionValue(converted, (transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            }
            catch (ArgumentException argEx)
            {
                // An ArgumentException from conversion or assignment is rewrapped with the raw
                // communication data and a localized message keyed by this type's full name.
                throw new TransmitterException(metaData, communicationData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), argEx);
            }
        }


        protected override void PerformWrite(IManagedConnection managedConnection, BooleanArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
                throw new ArgumentNullException("managedConnection");
            if (metaData == null)
                throw new ArgumentNullException("metaData");

            var subIndex = metaData.SubIndex;

            // value
            var transmissionValue = Target.GetTransmissionValue((transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));

            // convert
            string communicationData;
            try
            {
                var booleanConverter = new BooleanConverter();
                communicationData = booleanConverter.ConvertToCommunicationData(transmissionValue, 32);
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                // Only ArgumentOutOfRangeException from conversion is wrapped here, and no
                // communication data exists yet to attach.
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), argEx);
            }

            // write
            var managedResponseItem = managedConnection.Write(_index, subIndex, false, communicationData);

            // If error handling throws, the replication update below does not run.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, managedResponseItem, WriteTransmissionApartment, CommunicationDirection.Write, _index, subIndex);

            // updating replication value only (ExtRead after ExtWrite)
            Target.SetTransmissionValue(transmissionValue, false);
        }
    }
}
