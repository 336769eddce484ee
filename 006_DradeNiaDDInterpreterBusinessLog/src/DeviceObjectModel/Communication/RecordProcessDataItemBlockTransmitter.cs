/*
 * Transfers a whole process-data record as one block. Values are collected from every target in
 * Targets order, and the record's items are used to drive a RecordConverter built from the
 * record's bit length. A read picks the In or Out process-data channel by direction and records
 * whether the data is valid in ReadTransmissionApartment. It then unpacks the reply into one value
 * per target. A write, skipped for inactive or In-direction records, packs the target values,
 * sends them on the Out channel and stores them back with the flag set to false. Each target takes
 * part through exactly the ITransmittablePrimitiveValue types it implements among the eight
 * listed.
 */
using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Datatypes;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal sealed class RecordProcessDataItemBlockTransmitter : RecordTypeBlockTransmitter<RecordProcessDataItem>
    {
        protected override string CreateCommunicationDataForTransmissionValue(RecordProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null) { throw new ArgumentNullException("metaData"); }

            // Targets returns a fresh copy on each call, so it is read once and reused.
            var transmittables = Targets;
            var convertedItems = new List<object>();
            // Each target adds one entry per matching type. For example, a long target followed by
            // a bool target yields [longValue, boolValue], so the list order follows Targets
            // order.
            foreach (var transmittable in transmittables)
            {
                GetTransmissionValue<long>(transmittable, convertedItems, transmissionValueTarget);
                GetTransmissionValue<ulong>(transmittable, convertedItems, transmissionValueTarget);
                GetTransmissionValue<float>(transmittable, convertedItems, transmissionValueTarget);
                GetTransmissionValue<bool>(transmittable, convertedItems, transmissionValueTarget);
                GetTransmissionValue<string>(transmittable, convertedItems, transmissionValueTarget);
                GetTransmissionValue<byte[]>(transmittable, convertedItems, transmissionValueTarget);
                GetTransmissionValue<HighGranularityDateTime>(transmittable, convertedItems, transmissionValueTarget);
                GetTransmissionValue<HighGranularityTimeSpan>(transmittable, convertedItems, transmissionValueTarget);
            }
            // Record items are taken in the order RecordItems enumerates them, and that order must
            // match the collected values.
            var recordItems = ExtractRecordItems(metaData);
            var converter = new RecordConverter(metaData.BitLength);
            // The converter is built from the record's bit length; the values and item
            // descriptions are passed separately to the base helper.
            return CreateCommunicationDataForTransmissionValue<RecordConverter, object[], IRecordItem[]>(converter, convertedItems.ToArray(), recordItems);
        }

        protected override void PerformRead(IManagedConnection managedConnection, RecordProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null) { throw new ArgumentNullException("managedConnection"); }
            if (metaData == null) { throw new ArgumentNullException("metaData"); }
            // An inactive record is not read at all, and ReadTransmissionApartment's state is left
            // untouched.
            if (!metaData.Active) { return; }

            var direction = metaData.Direction;
            IResponseItem response = null;

            // If the read throws, response is still null, so the finally block marks the state
            // NoStateAvailable before the exception propagates.
            try
            {
                // The In direction reads the input channel; any other direction reads the output
                // channel. Both use 0, 0.
                response = (direction == ProcessDataDirection.In) ? managedConnection.ReadProcessDataIn(0, 0, false, string.Empty) : managedConnection.ReadProcessDataOut(0, 0, false, string.Empty);
            }
            finally
            {
                //We have tried to read the process data
                if (response == null) { ReadTransmissionApartment.ProcessDataState = ProcessDataState.NoStateAvailable; }
            }
            // The state is set from the reply's validity flag before the error check runs.
            ReadTransmissionApartment.ProcessDataState = response.ProcessDataValid ? ProcessDataState.Valid : ProcessDataState.NoStateAvailable;
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, response, ReadTransmissionApartment, CommunicationDirection.Read);
            string communicationData = response.CommunicationData;
            var converter = new RecordConverter(metaData.BitLength);
            try
            {
                IRecordItem[] recordItems = ExtractRecordItems(metaData);
                // The converter is expected to return values in the same order as Targets; entry n
                // is assigned to target n.
                object[] convertedValues = converter.ConvertFromCommunicationData(communicationData, recordItems);
                var transmittables = Targets;
                for (int n = 0; n < transmittables.Length; n++)
                {
                    var convertedValue = convertedValues[n];
                    var transmittable = transmittables[n];
                    // Only the call whose type the target implements assigns anything; the other
                    // seven return immediately.
                    AssignTransmissionValue<long>(transmittable, convertedValue, transmissionValueTarget);
                    AssignTransmissionValue<ulong>(transmittable, convertedValue, transmissionValueTarget);
                    AssignTransmissionValue<float>(transmittable, convertedValue, transmissionValueTarget);
                    AssignTransmissionValue<bool>(transmittable, convertedValue, transmissionValueTarget);
                    AssignTransmissionValue<string>(transmittable, convertedValue, transmissionValueTarget);
                    AssignTransmissionValue<byte[]>(transmittable, convertedValue, transmissionValueTarget);
                    AssignTransmissionValue<HighGranularityDateTime>(transmittable, convertedValue, transmissionValueTarget);
                    AssignTransmissionValue<HighGranularityTimeSpan>(transmittable, convertedValue, transmissionValueTarget);
                }
            }
            catch (ArgumentException ex)
            {
                throw new TransmitterException(metaData, communicationData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), ex);
            }
        }

        protected override void PerformWrite(IManagedConnection managedConnection, RecordProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null) { throw new ArgumentNullException("managedConnection"); }
            if (metaData == null) { throw new ArgumentNullException("metaData"); }
            if (!metaData.Active) { return; }
            // In-direction data is never written; only Out records reach the device.
            if (metaData.Direction == ProcessDataDirection.In) { return; }

            var transmittables = Targets;
            var convertedValues = new List<object>();
            foreach (var transmittable in transmittables)
            {
                // This builds the same per-target value list as the send path above, so entry n
                // again belongs to target n.
                GetTransmissionValue<long>(transmittable, convertedValues, transmissionValueTarget);
                GetTransmissionValue<ulong>(transmittable, convertedValues, transmissionValueTarget);
                GetTransmissionValue<float>(transmittable, convertedValues, transmissionValueTarget);
                GetTransmissionValue<bool>(transmittable, convertedValues, transmissionValueTarget);
                GetTransmissionValue<string>(transmittable, convertedValues, transmissionValueTarget);
                GetTransmissionValue<byte[]>(transmittable, convertedValues, transmissionValueTarget);
                GetTransmissionValue<HighGranularityDateTime>(transmittable, convertedValues, transmissionValueTarget);
                GetTransmissionValue<HighGranularityTimeSpan>(transmittable, convertedValues, transmissionValueTarget);
            }

            string communicationData;
            try
            {
                IRecordItem[] recordItems = ExtractRecordItems(metaData);
                var converter = new RecordConverter(metaData.BitLength);
                // Only ArgumentOutOfRangeException is wrapped; any other exception from the
                // converter propagates unchanged.
                communicationData = converter.ConvertToCommunicationData(convertedValues.ToArray(), recordItems);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), ex);
            }
            // Unlike the reads, this call passes true as the third argument.
            var response = managedConnection.WriteProcessDataOut(0, 0, true, communicationData);
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, response, WriteTransmissionApartment, CommunicationDirection.Write);
            // After the write and its error check return, each sent value is stored back on its
            // target. DeviceReplicationValueOnly makes AssignTransmissionValue pass false.
            for (int n = 0; n < transmittables.Length; n++)
            {
                var convertedValue = convertedValues[n];
                var transmittable = transmittables[n];

                AssignTransmissionValue<long>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<ulong>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<float>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<bool>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<string>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<byte[]>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<HighGranularityDateTime>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<HighGranularityTimeSpan>(transmittable, convertedValue, TransmissionValueTarget.DeviceReplicationValueOnly);
            }
        }

        /// <summary>
        /// Copies the record's RecordItems into an array, keeping their enumeration order.
        /// </summary>
        private static IRecordItem[] ExtractRecordItems(IRecordType metaData)
        {
            var recordItems = metaData.RecordItems;
            var itemList = new List<IRecordItem>();
            foreach (IRecordItem recordItem in recordItems)
            {
                itemList.Add(recordItem);
            }
            return itemList.ToArray();
        }

        /// <summary>
        /// Targets that don't implement the interface for T are skipped. For those that do,
        /// (T)value must match the converted value's runtime type, or the cast throws
        /// InvalidCastException, which is not an ArgumentException.
        /// </summary>
        private static void AssignTransmissionValue<T>(ITransmittable target, object value, TransmissionValueTarget transmissionValueTarget)
        {
            var typedTarget = target as ITransmittablePrimitiveValue<T>;
            if (typedTarget == null) { return; }
            typedTarget.SetTransmissionValue((T)value, transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
        }

        /// <summary>
        /// Appends the target's value only if it implements the interface for T; the flag follows
        /// the same CurrentValueAndDeviceReplicationValue rule as the assignments.
        /// </summary>
        private static void GetTransmissionValue<T>(ITransmittable target, ICollection<object> convertedItems, TransmissionValueTarget transmissionValueTarget)
        {
            var typedTarget = target as ITransmittablePrimitiveValue<T>;
            if (typedTarget == null) { return; }
            var value = typedTarget.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            convertedItems.Add(value);
        }
    }
}
