/*
 * Transfers one signed integer element of an array variable. The constructor fixes the array's
 * index, and each element supplies its own SubIndex and BitLength, so an element is addressed by
 * the pair of index and subindex. Both directions call the connection, pass the response to the
 * variable error handler together with both address parts, convert with SignedIntegerConverter and
 * update the target. A failed conversion ends as TransmitterException before the target changes.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

  internal  sealed class IntegerVariableArrayElementTransmitter
        : SimpleTypeTransmitter<IntegerArrayElement, long>
    {
          /// <summary>
          /// Holds the array variable's index, set once. Element metadata supplies only the
          /// subindex, and this value is used for every element the instance handles.
          /// </summary>
          readonly UInt16 _index;
          public IntegerVariableArrayElementTransmitter(UInt16 index)
          {
              _index = index;
          }
        protected override string CreateCommunicationDataForTransmissionValue(IntegerArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // The element's BitLength sets the encoding width, the same width the read and write
            // paths use.
            return this.CreateCommunicationDataForTransmissionValue<SignedIntegerConverter, UInt16>(metaData.BitLength, transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, IntegerArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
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

            // Both the index and the subindex go to the error handler, so a failure can be
            // attributed to this exact element.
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
                // Decoding uses the element's BitLength. Malformed data raises ArgumentException,
                // which is rethrown as TransmitterException with the raw string attached, so the
                // target is left unchanged.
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
        
        protected override void PerformWrite(IManagedConnection managedConnection, IntegerArrayElement metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            
            Byte subIndex = metaData.SubIndex;

            // The boolean picks the source from transmissionValueTarget in the same way the read
            // picks where to store.
            long transmissionValue = this.Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string communicationData;
            try
            {
                SignedIntegerConverter c = new SignedIntegerConverter();
                // Only ArgumentOutOfRangeException from encoding is translated, and it is thrown
                // before anything is sent to the device.
                communicationData = c.ConvertToCommunicationData(transmissionValue, metaData.BitLength);
            }
            catch (ArgumentOutOfRangeException aoor)
            {
                throw new TransmitterException(metaData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidDataFormat"), aoor);
            }

            // This uses _index directly, the same value the read copies into variableIndex.
            IResponseItem responseItem = managedConnection.Write(_index, subIndex, false, communicationData);
            this.HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, this.WriteTransmissionApartment, CommunicationDirection.Write, _index, subIndex);

            // This is reached only if the write and its error check return. It stores the sent
            // value with false as the second argument.
            this.Target.SetTransmissionValue(transmissionValue, false);
        }

        
    }
}
