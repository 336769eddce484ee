/*
 * Moves a single-precision float variable between the device and its target value object over the
 * managed connection, addressing it by the variable's own Index with subindex 0. A read fetches
 * the communication data, hands the response to the shared variable error handler, decodes it with
 * a 32-bit FloatConverter and stores it on the target. A write runs the same steps in reverse and
 * then stores the sent value back. Conversion failures are rethrown as TransmitterException with a
 * localized text looked up by this type's full name.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
    
    internal sealed class FloatVariableTransmitter
        : SimpleTypeTransmitter<FloatVariable, Single>
    {
        /// <summary>
        /// The width is fixed at 32 bits for every float, so metaData is not consulted here and is
        /// not null-checked, unlike the other transmitters.
        /// </summary>
        protected override string CreateCommunicationDataForTransmissionValue(FloatVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            return this.CreateCommunicationDataForTransmissionValue<FloatConverter, UInt16>(32, transmissionValueTarget);
        }
        
        protected override void PerformRead(IManagedConnection managedConnection, FloatVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }
            
            UInt16 variableIndex = metaData.Index;
           
            // The read sends an empty string as data, and the response goes to the error handler
            // before any of its data is decoded.
            IResponseItem responseItem = managedConnection.Read(variableIndex, 0, false, string.Empty);
            this.HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, this.ReadTransmissionApartment, CommunicationDirection.Read, variableIndex,0);

            string communicationData = responseItem.CommunicationData;
            FloatConverter c = new FloatConverter();

            try
            {
                // The converter's result is cast to Single. An ArgumentException from malformed
                // data becomes a TransmitterException that carries the raw communication string.
                Single transmissionValue = (Single)c.ConvertFromCommunicationData(communicationData, 32);

                // The second argument is true only when transmissionValueTarget is
                // CurrentValueAndDeviceReplicationValue.
                this.Target.SetTransmissionValue(
                    transmissionValue,
                    (transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            }
            catch (ArgumentException ae)
            {
                throw new TransmitterException(metaData, communicationData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ae);
            }
        }


        
        protected override void PerformWrite(IManagedConnection managedConnection, FloatVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            
            UInt16 variableIndex = metaData.Index;
          
            // The source value is chosen by the same comparison the read uses to decide where to
            // store.
            Single transmissionValue = this.Target.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string communicationData;
            try
            {
                FloatConverter c = new FloatConverter();
                // Only ArgumentOutOfRangeException from encoding is translated, and it is raised
                // before anything reaches the connection; other exceptions propagate unchanged.
                communicationData = c.ConvertToCommunicationData(transmissionValue, 32);
            }
            catch (ArgumentOutOfRangeException aoor)
            {
                throw new TransmitterException(metaData, this.SessionInfrastructure.LanguageService.GetText(this.GetType().FullName + ".TransmitterInvalidDataFormat"), aoor);
            }

            IResponseItem responseItem = managedConnection.Write(variableIndex, 0, false, communicationData);
            this.HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, this.WriteTransmissionApartment, CommunicationDirection.Write, variableIndex,0);

            // This is reached only after the write and its error check have returned. It stores
            // the sent value with false as the second argument, whatever transmissionValueTarget
            // was.
            this.Target.SetTransmissionValue(transmissionValue, false);
        }
    }
}
