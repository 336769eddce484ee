/*
 * Reads and writes a boolean held in a standalone device variable, addressed by the variable's own
 * Index with sub-index 0. Both directions encode the value with a fixed 32-bit width. A read
 * fetches the entry, hands the response to the variable error handler, decodes it and sets the
 * target; it also marks the device replication value when CurrentValueAndDeviceReplicationValue is
 * requested. A write takes the target value, encodes it, writes the entry, checks the response and
 * stores the value back.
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
    internal sealed class BooleanVariableTransmitter : SimpleTypeTransmitter< BooleanVariable, bool >
	{
        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override string CreateCommunicationDataForTransmissionValue( BooleanVariable metaData, TransmissionValueTarget transmissionValueTarget )
        {
            // The 32-bit width is the same one used by PerformRead and PerformWrite, so the data
            // built here has the format a write would send. metaData is ignored.
            return this.CreateCommunicationDataForTransmissionValue< BooleanConverter, ushort >( 32, transmissionValueTarget );
        }


        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformRead( IManagedConnection managedConnection, BooleanVariable metaData, TransmissionValueTarget transmissionValueTarget )
		{
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			// For example, a variable with Index 5 is read and written as entry 5, sub-index 0.
			ushort index = metaData.Index;

			// No Active flag is consulted: a variable is always read.
			IResponseItem response = managedConnection.Read( index, 0, false, string.Empty ); //call it blocking
			HandleDradeNiaSpecificVariableCommunicationError( metaData, response, this.ReadTransmissionApartment, CommunicationDirection.Read, index, 0 );
            
			string communicationData = response.CommunicationData;
			BooleanConverter converter = new BooleanConverter();

			try
			{
				// Any ArgumentException from decoding, including its subclasses, becomes a
				// TransmitterException that carries the raw communication data. The target is set
				// only after decoding succeeds.
				bool readValue = converter.ConvertFromCommunicationData( communicationData, 32 );
				this.Target.SetTransmissionValue( readValue, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue );
			}
			catch ( System.ArgumentException ex )
			{
				// 'Service could not be performed correctly.'  
				string serviceMessage = this.SessionInfrastructure.LanguageService.GetText( this.GetType().FullName + ".TransmitterInvalidCommunicationDataFormat" );

				// An 'ArgumentException' exception is released trying to convert the communication data 
				// received from the device to a 'BooleanValue'.
				throw new TransmitterException( metaData, communicationData, serviceMessage, ex );
			}
		}


        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformWrite( IManagedConnection managedConnection, BooleanVariable metaData, TransmissionValueTarget transmissionValueTarget )
		{
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			ushort index = metaData.Index;

			// Get the transmission value
			bool valueToSend = this.Target.GetTransmissionValue( transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue );

			// Convert the transmission value to the communication data format
			string communicationData;
			IResponseItem response;

			try
			{			
				BooleanConverter converter = new BooleanConverter();
                // Only ArgumentOutOfRangeException from encoding is wrapped; other exceptions
                // reach the caller as they are.
                communicationData = converter.ConvertToCommunicationData(valueToSend, 32);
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
            response = managedConnection.Write(index, 0, false, communicationData);
			// The write response goes through the same variable error handler as the read, but
			// against the write apartment. If the handler throws, the target is not updated.
			HandleDradeNiaSpecificVariableCommunicationError(metaData, response, this.WriteTransmissionApartment, CommunicationDirection.Write, index, 0);
            
			// Stores the sent value with the flag false, even when the caller asked for
			// CurrentValueAndDeviceReplicationValue.
			this.Target.SetTransmissionValue( valueToSend, false );
		}
	}
}
