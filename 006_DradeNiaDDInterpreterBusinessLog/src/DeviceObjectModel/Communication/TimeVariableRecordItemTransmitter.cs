/*
 * Reads and writes one time-valued item of a variable record on the device. The item is addressed
 * by the record index given at construction and by the item's own SubIndex. TransmitterBase checks
 * the apartment and connection, chooses the transmission value target and then calls PerformRead
 * or PerformWrite. Both methods use a TimeConverter with the fixed additional info 64 to convert
 * between the device's communication string and the HighGranularityDateTime held in Target. A
 * response with a nonzero error or additional code raises an exception before its data is used.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;

    using BasicComponents.BasicDeviceModel.Datatypes;

    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

    using Globalization = System.Globalization;

    /// <summary>
    /// Interaction logic for VariableRecordItem access.
    /// </summary>
    internal sealed class TimeVariableRecordItemTransmitter : SimpleTypeTransmitter<TimeRecordItem, HighGranularityDateTime>
    {
        /// <summary>
        /// The variable record's index.
        /// </summary>
        private readonly UInt16 _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeVariableRecordItemTransmitter"/> class.
        /// </summary>
        /// <param name="index">Index of the variable record to access.</param>
        public TimeVariableRecordItemTransmitter(UInt16 index)
        {
            // This index stays fixed for the life of the transmitter and is used by every read and
            // write, while the subindex comes from each call's metadata. For example, an index of
            // 100 with an item SubIndex of 2 reads through Read(100, 2, false, String.Empty).
            _index = index;
        }

        protected override string CreateCommunicationDataForTransmissionValue(TimeRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            // metaData is not consulted here, and the converter input is the same 64 that
            // PerformRead and PerformWrite use.
            return CreateCommunicationDataForTransmissionValue<TimeConverter, UInt16>(64, transmissionValueTarget);
        }

        protected override void PerformRead(DeviceCommunication.IManagedConnection managedConnection, TimeRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (null == managedConnection) throw new ArgumentNullException("managedConnection");
            if (null == metaData) throw new ArgumentNullException("metaData");

            // Build and send read request.
            Byte index = metaData.SubIndex;
            var responseItem = managedConnection.Read(_index, index, false, String.Empty);
            // If the response carries a nonzero error or additional code, this throws before the
            // answer is touched, so the conversion below only sees data from a successful
            // response.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, index);

            // Retrieve answer and convert to transmission value type.
            String answerData = responseItem.CommunicationData;
            var timeConverter = new TimeConverter();
            try
            {
                var receivedValue = timeConverter.ConvertFromCommunicationData(answerData, 64);

                // Set value into target property.
                Target.SetTransmissionValue(receivedValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException e)
            {
                // Any ArgumentException raised while parsing is rewrapped together with the raw
                // answer string, so the caller can see which device data could not be converted.
                throw new TransmitterException(metaData, answerData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), e);
            }
        }

        protected override void PerformWrite(DeviceCommunication.IManagedConnection managedConnection, TimeRecordItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (null == managedConnection) throw new ArgumentNullException("managedConnection");
            if (null == metaData) throw new ArgumentNullException("metaData");

            // Retrieve transmission value.
            Byte index = metaData.SubIndex;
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
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), e);
            }

            // The request goes out only after conversion has succeeded. The error check that
            // follows throws on a rejected write, so the final SetTransmissionValue runs only when
            // the device accepted the value.
            var responseItem = managedConnection.Write(_index, index, false, requestData);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, _index, index);

            // Switch off need for direct write.
            Target.SetTransmissionValue(transmissionValue, false);
        }
    }
}
