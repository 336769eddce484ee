/*
 * Reads and writes one unsigned integer element of a variable array on the device. The element is
 * addressed by the array index given at construction and by the element's SubIndex. The element's
 * BitLength is passed to an UnsignedIntegerConverter when parsing a response, when encoding a
 * write and when building the displayed communication data. TransmitterBase drives the calls: it
 * selects the transmission value target and wraps communication exceptions, while this class
 * checks the response codes and moves the UInt64 value between Target and the device.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;

    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

    using Globalization = System.Globalization;

    /// <summary>
    /// Reads or writes a UInteger variable array's element.
    /// </summary>
    internal sealed class UIntegerVariableArrayElementTransmitter : SimpleTypeTransmitter<UIntegerArrayElement, UInt64>
    {
        /// <summary>
        /// The UInteger variable array's index.
        /// </summary>
        private readonly UInt16 _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIntegerVariableArrayElementTransmitter"/> class.
        /// </summary>
        /// <param name="index">Index of the UInteger variable array to access.</param>
        public UIntegerVariableArrayElementTransmitter(UInt16 index)
        {
            // Used as the array index for every element handled by this instance, and passed as
            // int into error messages together with the byte SubIndex.
            _index = index;
        }

        protected override String CreateCommunicationDataForTransmissionValue(UIntegerArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (null == metaData) throw new ArgumentNullException("metaData");

            // The converter input comes from the metadata's BitLength, which is why metaData is
            // checked for null first.
            return CreateCommunicationDataForTransmissionValue<UnsignedIntegerConverter, UInt16>(metaData.BitLength, transmissionValueTarget);
        }

        protected override void PerformRead(DeviceCommunication.IManagedConnection managedConnection, UIntegerArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (null == managedConnection) throw new ArgumentNullException("managedConnection");
            if (null == metaData) throw new ArgumentNullException("metaData");

            // Build and send read request.
            Byte index = metaData.SubIndex;
            var responseItem = managedConnection.Read(_index, index, false, String.Empty);
            // Throws on any nonzero error or additional code, so the conversion below runs only on
            // a successful response.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, _index, index);

            // Retrieve answer and convert to transmission value type.
            String answerData = responseItem.CommunicationData;
            var uIntegerConverter = new UnsignedIntegerConverter();
            try
            {
                // The response is parsed using the element's BitLength. An ArgumentException from
                // data that cannot be converted is rethrown as a TransmitterException holding the
                // raw answer.
                var receivedValue = uIntegerConverter.ConvertFromCommunicationData(answerData, metaData.BitLength);

                // Set value into target property.
                Target.SetTransmissionValue(receivedValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch (ArgumentException e)
            {
                throw new TransmitterException(metaData, answerData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), e);
            }
        }

        protected override void PerformWrite(DeviceCommunication.IManagedConnection managedConnection, UIntegerArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (null == managedConnection) throw new ArgumentNullException("managedConnection");
            if (null == metaData) throw new ArgumentNullException("metaData");

            // Retrieve transmission value.
            Byte index = metaData.SubIndex;
            UInt64 transmissionValue = Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);

            // Convert transmission value to communication data and send write request.
            String requestData;
            try
            {
                var uIntegerConverter = new UnsignedIntegerConverter();
                // The conversion happens before Write, so an ArgumentOutOfRangeException from the
                // converter stops the transmission without contacting the device.
                requestData = uIntegerConverter.ConvertToCommunicationData(transmissionValue, metaData.BitLength);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), e);
            }

            var responseItem = managedConnection.Write(_index, index, false, requestData);
            // If the device rejects the write this call throws, so the SetTransmissionValue with
            // false below runs only after a successful write.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, _index, index);

            // Switch off need for direct write.
            Target.SetTransmissionValue(transmissionValue, false);
        }
    }
}
