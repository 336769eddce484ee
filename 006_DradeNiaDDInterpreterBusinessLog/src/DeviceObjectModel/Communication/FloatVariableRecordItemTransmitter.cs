/*
 * Reads and writes one float item of a record variable on the device. The record's index comes
 * from the constructor and each item supplies its own SubIndex, so one instance addresses every
 * item at one index. A read fetches the entry, lets the variable error handler check the response,
 * decodes the data as a 32-bit float and stores it. A write encodes the target value the same way,
 * writes the entry, checks the response and stores the value back.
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
    internal sealed class FloatVariableRecordItemTransmitter : SimpleTypeTransmitter<FloatRecordItem, float>
    {
        /// <summary>
        /// Record index used by every Read and Write of this instance. For example, index 64 with
        /// an item whose SubIndex is 4 addresses entry 64, sub-index 4.
        /// </summary>
        private readonly ushort _index;

        public FloatVariableRecordItemTransmitter(ushort index)
        {
            this._index = index;
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override string CreateCommunicationDataForTransmissionValue( FloatRecordItem metaData, TransmissionValueTarget transmissionValueTarget )
        {
			// The width is fixed at 32 bits, matching the read and write paths. metaData is not
			// used.
			return this.CreateCommunicationDataForTransmissionValue< FloatConverter, ushort >( 32, transmissionValueTarget );
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformRead( IManagedConnection managedConnection, FloatRecordItem metaData, TransmissionValueTarget transmissionValueTarget )
        {
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			byte subIndex = metaData.SubIndex;

			// Items are read unconditionally; unlike process data, there is no Active flag and no
			// validity state to update.
			IResponseItem response = managedConnection.Read( this._index, subIndex, false, string.Empty ); //call it blocking
			HandleDradeNiaSpecificVariableCommunicationError( metaData, response, this.ReadTransmissionApartment, CommunicationDirection.Read, this._index, subIndex );
            
			string communicationData = response.CommunicationData;
			FloatConverter converter = new FloatConverter();

			try
			{
    			// If decoding throws any ArgumentException, it is wrapped with the raw data, and
    			// SetTransmissionValue is skipped, so the target keeps its old value.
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
        protected override void PerformWrite( IManagedConnection managedConnection, FloatRecordItem metaData, TransmissionValueTarget transmissionValueTarget )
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
				// Only out-of-range failures are wrapped; other exceptions pass through as they
				// are.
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
			response = managedConnection.Write( this._index, subIndex, false, communicationData );
			// The response is checked against the write apartment before the value is stored, so
			// if this call throws, the target is not updated.
			HandleDradeNiaSpecificVariableCommunicationError( metaData, response, this.WriteTransmissionApartment, CommunicationDirection.Write, this._index, subIndex );
            
			// Stores the sent value with the flag false, regardless of transmissionValueTarget.
			this.Target.SetTransmissionValue( valueToSend, false );
		}
    }
}
