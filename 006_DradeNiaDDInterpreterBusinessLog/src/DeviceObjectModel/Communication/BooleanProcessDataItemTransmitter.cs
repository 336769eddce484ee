/*
 * Moves a boolean process data item between the device and its target value. A read picks the
 * input or output process data according to the item's direction and records in the read apartment
 * whether the device reported the data as valid. It then lets the shared process data error
 * handler check the response, decodes the data with the item's bit length and stores the result in
 * the target. A write sends only active items whose direction is not In: it encodes the target
 * value with the same bit length, writes the output process data, checks the response and stores
 * the value back. Inactive items are skipped in both directions.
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
    internal sealed class BooleanProcessDataItemTransmitter : SimpleTypeTransmitter< BooleanProcessDataItem, bool >
	{
        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override string CreateCommunicationDataForTransmissionValue( BooleanProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget )
        {
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );
			// Delegates to the base helper with the converter type and the item's own bit length,
			// the same width that PerformRead and PerformWrite pass to BooleanConverter.
			return this.CreateCommunicationDataForTransmissionValue< BooleanConverter, ushort >( metaData.ProcessDataBitLength, transmissionValueTarget );
        }


        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformRead( IManagedConnection managedConnection, BooleanProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget )
		{
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			// An inactive item is left untouched: no request is sent, and neither the apartment
			// state nor the target value changes.
			if ( !metaData.Active )
			{
				return;
			}

			ProcessDataDirection direction = metaData.Direction;

			IResponseItem response = null;
			try
			{
				// Any direction other than In reads the output process data instead of the input
				// process data.
				response = ( direction == ProcessDataDirection.In ) ?
						   managedConnection.ReadProcessDataIn( 0, 0, false, string.Empty ) : //call it blocking
						   managedConnection.ReadProcessDataOut( 0, 0, false, string.Empty );
			}
			finally
			{
                // in case of an exception set the process data state invalid
                if (response == null)
                {
                    // If a read call throws, response stays null, so the state is marked invalid
                    // here and the exception then leaves the method before the lines below run.
                    this.ReadTransmissionApartment.ProcessDataState = ProcessDataState.Invalid;
                }
			}
            // The device's validity flag is recorded before the error handler runs, so the state
            // is already updated whatever that call does.
            this.ReadTransmissionApartment.ProcessDataState = response.ProcessDataValid ? ProcessDataState.Valid : ProcessDataState.Invalid;
			HandleDradeNiaSpecificProcessDataCommunicationError( metaData, response, this.ReadTransmissionApartment, CommunicationDirection.Read );
            
			string communicationData = response.CommunicationData;
			BooleanConverter converter = new BooleanConverter();

			try
			{
				// The second argument of SetTransmissionValue is true only for
				// TransmissionValueTarget.CurrentValueAndDeviceReplicationValue. If conversion
				// throws any ArgumentException, including subclasses such as
				// ArgumentOutOfRangeException, the target keeps its previous value.
				bool readValue = converter.ConvertFromCommunicationData( communicationData, metaData.ProcessDataBitLength );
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
        protected override void PerformWrite( IManagedConnection managedConnection, BooleanProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget )
		{
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			if ( !metaData.Active )
			{
				return;
			}

			// Input process data is never written; the method returns without sending anything or
			// changing the target.
			if ( metaData.Direction == ProcessDataDirection.In )
			{
				return;
			}

			// Get the transmission value
			bool valueToSend = this.Target.GetTransmissionValue( transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue );

			// Convert the transmission value to the communication data format
			string communicationData;
			IResponseItem response;

			try
			{
				BooleanConverter converter = new BooleanConverter();
				// Only ArgumentOutOfRangeException is wrapped here; any other exception from the
				// converter reaches the caller unchanged.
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
            // The write request above passes true as its third argument, where the reads pass
            // false. The response is checked against the write apartment before the value is
            // stored, so if this call throws, the target is not updated.
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, response, this.WriteTransmissionApartment, CommunicationDirection.Write);
            
			// Stores the sent value with the flag false, whatever transmissionValueTarget asked
			// for.
			this.Target.SetTransmissionValue( valueToSend, false );
		}
	}
}
