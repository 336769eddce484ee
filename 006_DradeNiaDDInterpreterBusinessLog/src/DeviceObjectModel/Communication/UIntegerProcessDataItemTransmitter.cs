/*
 * Moves an unsigned process data value between the device and its data-package value, and does
 * nothing while the item is not Active. A read chooses input or output process data by Direction
 * and records in ReadTransmissionApartment whether the data was valid. It then passes the response
 * to the shared process-data error handler and converts the string to UInt64 using
 * ProcessDataBitLength. A write is skipped for input items; otherwise it converts Target's value,
 * writes output process data and stores the sent value back in Target.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    /// <summary>
    /// Binds UIntegerProcessDataItem metadata to UInt64 values held in Target.
    /// </summary>
    internal sealed class UIntegerProcessDataItemTransmitter : SimpleTypeTransmitter<UIntegerProcessDataItem, UInt64>
    {
        protected override string CreateCommunicationDataForTransmissionValue(UIntegerProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // Process data uses ProcessDataBitLength as the converter's width, not a BitLength
            // property.
            return CreateCommunicationDataForTransmissionValue<UnsignedIntegerConverter, UInt16>(metaData.ProcessDataBitLength,
                                                                                                 transmissionValueTarget);
        }

        protected override void PerformRead(IManagedConnection managedConnection, UIntegerProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }

            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // An inactive item returns before touching the connection, Target or the process data
            // state.
            if (!metaData.Active)
            {
                return;
            }

            ProcessDataDirection direction = metaData.Direction;
            IResponseItem responseItem = null;
            try
            {
                // Neither call passes anything taken from the item: Direction alone decides which
                // one runs, and any value other than In selects the output data.
                responseItem = direction == ProcessDataDirection.In
                    ? managedConnection.ReadProcessDataIn(0, 0, false, String.Empty)
                    : managedConnection.ReadProcessDataOut(0, 0, false, String.Empty);
            }
            finally
            {
                // When the read call throws, responseItem is still null, so this marks the state
                // as NotAllProcessDataCouldBeTransmitted before the exception leaves the method.
                if (responseItem == null)
                {
                    // Es konnten nicht alle Prozessdaten gelesen werden.
                    ReadTransmissionApartment.ProcessDataState = Presentation.ProcessDataState.
                        NotAllProcessDataCouldBeTransmitted;
                }
            }

            // Bestimmung des Zustands der Kommunikation (Alle, keine oder teilweise gelesene Prozessdaten)
            ReadTransmissionApartment.ProcessDataState = responseItem.ProcessDataValid
                ? Presentation.ProcessDataState.Valid
                : Presentation.ProcessDataState.Invalid;

            // The validity state is written before this call, so the handler runs with it already
            // set from ProcessDataValid. Unlike the variable transmitters, no index or subindex is
            // passed.
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, responseItem, ReadTransmissionApartment,
                                                              CommunicationDirection.Read);
            string communicationData = responseItem.CommunicationData;

            var converter = new UnsignedIntegerConverter();
            try
            {
                // The flag given to SetTransmissionValue is true only for
                // CurrentValueAndDeviceReplicationValue.
                UInt64 convertedValue = converter.ConvertFromCommunicationData(communicationData,
                                                                               metaData.ProcessDataBitLength);
                Target.SetTransmissionValue(convertedValue,
                                            transmissionValueTarget ==
                                            TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
            catch(ArgumentException exception)
            {
                // Any ArgumentException, including subclasses, becomes a TransmitterException that
                // keeps the raw data. Its text key is built from this type's full name plus
                // TransmitterInvalidCommunicationDataFormat.
                throw new TransmitterException(metaData, communicationData,
                                               SessionInfrastructure.LanguageService.GetText(
                                                   GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), exception);
            }
        }

        /// <summary>
        /// Returns silently for inactive items and for input items, so only active output items
        /// reach the connection.
        /// </summary>
        protected override void PerformWrite(IManagedConnection managedConnection, UIntegerProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
            {
                throw new ArgumentNullException("managedConnection");
            }

            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            if (!metaData.Active)
            {
                return;
            }

            if (metaData.Direction == ProcessDataDirection.In)
            {
                // Bei "Eingangsprozessdaten", die von einem Master gelesen werden, ist es nicht möglich,
                // diese an den Device zu senden (ReadOnly-Transmitter!).
                return;
            }

            // Bestimmung zu sendender Wert
            UInt64 dataToSend = Target.GetTransmissionValue(transmissionValueTarget ==
                                                            TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            string stringToSend;
            try
            {
                var converter = new UnsignedIntegerConverter();
                // Only ArgumentOutOfRangeException from the conversion is wrapped; the resulting
                // TransmitterException carries no communication data.
                stringToSend = converter.ConvertToCommunicationData(dataToSend, metaData.ProcessDataBitLength);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(
                    GetType().FullName + ".TransmitterInvalidDataFormat"), exception);
            }

            // Aufruf der Schnittstelle zum Senden
            // Unlike the variable writes, this call passes true as the third argument.
            IResponseItem responseItem = managedConnection.WriteProcessDataOut(0, 0, true, stringToSend);

            // Same handler as the read path, but with WriteTransmissionApartment and the Write
            // direction.
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, responseItem, WriteTransmissionApartment,
                                                              CommunicationDirection.Write);
            // Runs only after the write call and the handler have returned, with the flag false
            // regardless of transmissionValueTarget.
            Target.SetTransmissionValue(dataToSend, false);
        }
    }
}
