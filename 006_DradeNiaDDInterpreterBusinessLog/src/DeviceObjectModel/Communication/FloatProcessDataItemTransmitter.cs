/*
 * Moves a float process data item between the device and its target value, with the item's
 * ProcessDataBitLength as the width for both conversions. A read chooses input or output process
 * data by the item's direction, records the reported validity in the read apartment, passes the
 * response to the process data error handler, then decodes and stores the value. A write is
 * skipped for inactive items and for input items. Otherwise it encodes the target value, writes
 * the output process data, checks the response against the write apartment and stores the value
 * back.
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
    internal sealed class FloatProcessDataItemTransmitter : SimpleTypeTransmitter< FloatProcessDataItem, float >
	{
        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override string CreateCommunicationDataForTransmissionValue( FloatProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget )
        {
            // Unlike the fixed-width transmitters, this method reads the width from metaData, so a
            // null item is rejected first.
            if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			return this.CreateCommunicationDataForTransmissionValue< FloatConverter, ushort >( metaData.ProcessDataBitLength, transmissionValueTarget );
        }


        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformRead( IManagedConnection managedConnection, FloatProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget )
		{
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			// Inactive items return at once, without a request and without touching the process
			// data state or the target.
			if ( !metaData.Active )
			{
				return;
			}

			ProcessDataDirection direction = metaData.Direction;

			IResponseItem response = null;
			try
			{
				// Only ProcessDataDirection.In reads the input process data; every other direction
				// reads the output process data.
				response = ( direction == ProcessDataDirection.In ) ?
						   managedConnection.ReadProcessDataIn( 0, 0, false, string.Empty ) : //call it blocking
						   managedConnection.ReadProcessDataOut( 0, 0, false, string.Empty );
			}
			finally
			{
                // in case of an exception set the process data state invalid
                if (response == null)
                {
                    // response is still null only when the read call threw; the state is then
                    // marked invalid, and the exception continues out of the method.
                    this.ReadTransmissionApartment.ProcessDataState = ProcessDataState.Invalid;
                }
			}
            // Validity is taken from the device response and set before the error handler is
            // called, so it reflects this read whatever the handler does.
            this.ReadTransmissionApartment.ProcessDataState = response.ProcessDataValid ? ProcessDataState.Valid : ProcessDataState.Invalid;
			HandleDradeNiaSpecificProcessDataCommunicationError( metaData, response, this.ReadTransmissionApartment, CommunicationDirection.Read );
            
			string communicationData = response.CommunicationData;
			FloatConverter converter = new FloatConverter();

			try
			{
				// Decoding uses the same bit length as writing. A failure becomes a
				// TransmitterException carrying the raw data, and the target keeps its old value.
				float readValue = converter.ConvertFromCommunicationData( communicationData, metaData.ProcessDataBitLength );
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
        protected override void PerformWrite( IManagedConnection managedConnection, FloatProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget )
		{
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			if ( !metaData.Active )
			{
				return;
			}

			// Input process data is read-only here: the method returns without sending or storing
			// anything.
			if ( metaData.Direction == ProcessDataDirection.In )
			{
				return;
			}

			// Get the transmission value
			float valueToSend = this.Target.GetTransmissionValue( transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue );

			// Convert the transmission value to the communication data format
			string communicationData;
			IResponseItem response;
			try
			{
				FloatConverter converter = new FloatConverter();
				// Only ArgumentOutOfRangeException is wrapped; any other converter exception
				// propagates unchanged.
				communicationData = converter.ConvertToCommunicationData( valueToSend, metaData.ProcessDataBitLength );
			}
			catch ( System.ArgumentOutOfRangeException ex )
			{
				// 'Service could not be performed correctly.'  
				string serviceMessage = this.SessionInfrastructure.LanguageService.GetText( this.GetType().FullName + ".TransmitterInvalidDataFormat" );

				// An 'ArgumentOutOfRangeException' exception is released trying to convert the 
				// transmission value to the communication data format.
				throw new TransmitterException( metaData, serviceMessage, ex );
			}

			// Write the process data
		    response = managedConnection.WriteProcessDataOut(0, 0, true, communicationData);
            // The write call above passes true as its third argument, unlike the reads. The target
            // is updated only after this check returns normally.
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, response, this.WriteTransmissionApartment, CommunicationDirection.Write);
            
			// Stores the sent value with the flag false, regardless of transmissionValueTarget.
			this.Target.SetTransmissionValue( valueToSend, false );
		}
	}
}
