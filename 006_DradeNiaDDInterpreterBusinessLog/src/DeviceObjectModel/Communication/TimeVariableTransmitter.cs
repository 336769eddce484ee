/*
 * Reads and writes a standalone time variable on the device, addressed by the metadata's Index
 * with subindex 0. TransmitterBase picks the transmission value target and calls PerformRead or
 * PerformWrite. A TimeConverter with additional info 64 maps between the communication string and
 * the HighGranularityDateTime in Target.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;

    using BasicComponents.BasicDeviceModel.Datatypes;

    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

    using Globalization = System.Globalization;

    /// <summary>
    /// Reads or writes a certain time standard variable from/to the device.
    /// </summary>
    internal sealed class TimeVariableTransmitter : SimpleTypeTransmitter<TimeVariable, HighGranularityDateTime>
    {
        protected override String CreateCommunicationDataForTransmissionValue(TimeVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            // metaData is not used here, and the converter input is always 64, matching
            // PerformRead and PerformWrite.
            return CreateCommunicationDataForTransmissionValue<TimeConverter, UInt16>(64, transmissionValueTarget);
        }

        protected override void PerformRead(DeviceCommunication.IManagedConnection managedConnection, TimeVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (null == managedConnection) throw new ArgumentNullException("managedConnection");
            if (null == metaData) throw new ArgumentNullException("metaData");

            // Build and send read request.
            UInt16 readIndex = metaData.Index;
            // Subindex 0 is passed both to the request and to the error handler, so an error
            // report names the same address that was read.
            var responseItem = managedConnection.Read(readIndex, 0, false, String.Empty);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, readIndex, 0);

            // Retrieve answer and convert to transmission value type.
            String answerData = responseItem.CommunicationData;
            var timeConverter = new TimeConverter();
            try
            {
                // Parsing stays inside the try, so an ArgumentException or any subclass of it
                // becomes a TransmitterException that carries the raw answer. A
                // CommunicationException thrown by Read above is left for TransmitterBase to wrap.
                var receivedValue = timeConverter.ConvertFromCommunicationData(answerData, 64);

                // Set value into target property.
                Target.SetTransmissionValue(receivedValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException e)
            {
                throw new TransmitterException(metaData, answerData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), e);
            }
        }

        protected override void PerformWrite(DeviceCommunication.IManagedConnection managedConnection, TimeVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (null == managedConnection) throw new ArgumentNullException("managedConnection");
            if (null == metaData) throw new ArgumentNullException("metaData");

            // Retrieve transmission value.
            UInt16 writeIndex = metaData.Index;
            // The flag is true only for the CurrentValueAndDeviceReplicationValue target.
            // TransmitterBase picks DeviceReplicationValueOnly for a DeviceReplicationWrite task,
            // which makes the flag false.
            var transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);

            // Convert transmission value to communication data and send write request.
            String requestData;
            try
            {
                var timeConverter = new TimeConverter();
                requestData = timeConverter.ConvertToCommunicationData(transmissionValue, 64);
            }
            catch (ArgumentOutOfRangeException e)
            {
                // Only an out-of-range conversion failure is rewrapped here, and no raw device
                // string is attached because nothing has been received yet.
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), e);
            }

            var responseItem = managedConnection.Write(writeIndex, 0, false, requestData);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, writeIndex, 0);

            // Switch off need for direct write.
            Target.SetTransmissionValue(transmissionValue, false);
        }
    }
}
