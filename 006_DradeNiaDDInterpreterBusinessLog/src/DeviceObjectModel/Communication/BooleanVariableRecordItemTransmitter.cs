/*
 * Reads and writes one boolean item of a record variable on the device. The record's index is
 * fixed when the transmitter is constructed, and each call pairs it with the item's sub-index, so
 * one instance serves the items at one index. A read fetches the entry, passes the response to the
 * variable error handler, decodes it as a one-bit boolean and stores it in the target. A write
 * encodes the target value the same way, writes the entry, checks the response and stores the
 * value back.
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
    internal sealed class BooleanVariableRecordItemTransmitter : SimpleTypeTransmitter<BooleanRecordItem, bool>
    {
        /// <summary>
        /// Index of the record the items belong to. For index 64 and an item with SubIndex 3, both
        /// Read and Write address entry 64, sub-index 3.
        /// </summary>
        private readonly ushort _index;

        public BooleanVariableRecordItemTransmitter(ushort index)
        {
            this._index = index;
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override string CreateCommunicationDataForTransmissionValue( BooleanRecordItem metaData, TransmissionValueTarget transmissionValueTarget )
        {
			// The width is fixed at 1 bit, matching PerformRead and PerformWrite; metaData is not
			// used, so a null item does not throw here.
			return this.CreateCommunicationDataForTransmissionValue< BooleanConverter, ushort >( 1, transmissionValueTarget );
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Exception" )]
        protected override void PerformRead( IManagedConnection managedConnection, BooleanRecordItem metaData, TransmissionValueTarget transmissionValueTarget )
        {
        	if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

        	byte subIndex = metaData.SubIndex;

			// There is no Active check and no process data state update here, unlike the process
			// data transmitters: every call sends a read request.
			IResponseItem response = managedConnection.Read( this._index, subIndex, false, string.Empty ); //call it blocking
            HandleDradeNiaSpecificVariableCommunicationError(metaData, response, this.ReadTransmissionApartment, CommunicationDirection.Read, this._index, subIndex);
            
			string communicationData = response.CommunicationData;
			BooleanConverter converter = new BooleanConverter();

			try
			{
				// If the device's data cannot be decoded, it is wrapped with the raw data in a
				// TransmitterException, and the target keeps its previous value because
				// SetTransmissionValue is reached only on success.
				bool readValue = converter.ConvertFromCommunicationData( communicationData, 1 );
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
        protected override void PerformWrite( IManagedConnection managedConnection, BooleanRecordItem metaData, TransmissionValueTarget transmissionValueTarget )
		{
			if ( managedConnection == null ) throw new System.ArgumentNullException( "managedConnection" );
			if ( metaData == null ) throw new System.ArgumentNullException( "metaData" );

			byte subIndex = metaData.SubIndex;

			// Get the transmission value
			bool valueToSend = this.Target.GetTransmissionValue( transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue );

			// Convert the transmission value to the communication data format
			string communicationData;
			IResponseItem response;

			try
			{				
				BooleanConverter converter = new BooleanConverter();
				// Out-of-range values are wrapped in a TransmitterException; other exceptions from
				// the converter pass through unchanged.
				communicationData = converter.ConvertToCommunicationData( valueToSend, 1 );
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
            
			// The write passes false as the third argument, as the read does. The error handler
			// runs before the value is stored, so the target is updated only if the handler
			// returns normally.
			HandleDradeNiaSpecificVariableCommunicationError(metaData, response, this.WriteTransmissionApartment, CommunicationDirection.Write, this._index, subIndex);
            
			// Stores the sent value with the flag false, regardless of transmissionValueTarget.
			this.Target.SetTransmissionValue( valueToSend, false );
		}
	}

}
