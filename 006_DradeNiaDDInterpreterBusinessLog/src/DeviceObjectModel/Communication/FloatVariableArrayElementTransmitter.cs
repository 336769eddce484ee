/*
 * Reads and writes one float element of an array variable on the device. The array's index is
 * given to the constructor and combined with each element's SubIndex, so one instance serves all
 * elements at that index. A read fetches the element, passes the response to the variable error
 * handler, decodes it with a 32-bit width and stores it in the target. A write encodes the target
 * value with the same width, writes the element, checks the response and stores the value back.
 */
using System.Diagnostics.CodeAnalysis;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
#region Using

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal sealed class FloatVariableArrayElementTransmitter : SimpleTypeTransmitter<FloatArrayElement, float>
    {
        /// <summary>
        /// Index of the array shared by all elements this instance handles. With index 80 and an
        /// element whose SubIndex is 2, both calls address entry 80, sub-index 2.
        /// </summary>
        private readonly ushort _index;

		public FloatVariableArrayElementTransmitter(ushort index)
        {
            this._index = index;
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override string CreateCommunicationDataForTransmissionValue( FloatArrayElement metaData, TransmissionValueTarget transmissionValueTarget )
        {
            // The width is fixed at 32 bits, the same as in PerformRead and PerformWrite. metaData
            // is not used, so a null element is not rejected here.
            return this.CreateCommunicationDataForTransmissionValue< FloatConverter, ushort >( 32, transmissionValueTarget );
        }


        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformRead( IManagedConnection managedConnection, FloatArrayElement metaData, TransmissionValueTarget transmissionValueTarget )
        {
            if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
            if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

            byte subIndex = metaData.SubIndex;

            // There is no Active check for array elements; every call reads from the device.
            IResponseItem response = managedConnection.Read(this._index, subIndex, false, string.Empty ); //call it blocking
			HandleDradeNiaSpecificVariableCommunicationError(metaData, response, this.ReadTransmissionApartment, CommunicationDirection.Read, this._index, subIndex);
            
            string communicationData = response.CommunicationData;
            FloatConverter converter = new FloatConverter();

            try
            {
                // A decoding failure is wrapped together with the raw data, and the target is not
                // changed. The second argument of SetTransmissionValue is true only for
                // CurrentValueAndDeviceReplicationValue.
                float readValue = converter.ConvertFromCommunicationData( communicationData, 32 );
                this.Target.SetTransmissionValue( readValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue );
            }
            catch ( System.ArgumentException ex )
            {
                // 'Service could not be performed correctly.'  
                string serviceMessage = this.SessionInfrastructure.LanguageService.GetText( this.GetType().FullName + ".TransmitterInvalidCommunicationDataFormat" );

                // An 'ArgumentException' exception is released trying to convert the communication data 
                // received from the device to a 'FloatValue'.
                throw new TransmitterException( metaData, communicationData, serviceMessage, ex );
            }
        }


        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformWrite( IManagedConnection managedConnection, FloatArrayElement metaData, TransmissionValueTarget transmissionValueTarget )
        {
            if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
            if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

            byte subIndex = metaData.SubIndex;

            // Get the transmission value
            float valueToSend = this.Target.GetTransmissionValue( transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue );

            // Convert the transmission value to the communication data format
            string communicationData;
            IResponseItem response;

            try
            {
                FloatConverter converter = new FloatConverter();
                // Only ArgumentOutOfRangeException is turned into a TransmitterException; other
                // exceptions from encoding propagate unchanged.
                communicationData = converter.ConvertToCommunicationData( valueToSend, 32 );
            }
            catch ( System.ArgumentOutOfRangeException ex )
            {
                // 'Service could not be performed correctly.'  
                string serviceMessage = this.SessionInfrastructure.LanguageService.GetText( this.GetType().FullName + ".TransmitterInvalidDataFormat" );

                // An 'ArgumentOutOfRangeException' exception is released trying to convert the 
                // transmission value to the communication data format.
                throw new TransmitterException( metaData, serviceMessage, ex );
            }

            // Write the variable data
			response = managedConnection.Write(this._index, subIndex, false, communicationData);
			// The third argument is false here, as in the read. The error handler runs before the
			// value is stored, so a failure it reports leaves the target unchanged.
			HandleDradeNiaSpecificVariableCommunicationError(metaData, response, this.WriteTransmissionApartment, CommunicationDirection.Write, this._index, subIndex);

            // Stores the sent value with the flag false, whatever transmissionValueTarget
            // requested.
            this.Target.SetTransmissionValue( valueToSend, false );
        }
    }
}
