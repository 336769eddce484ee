/*
 * Moves a whole record between the device and its parameter model in one block access at the
 * record's Index with sub-index 0. On read, RecordConverter splits the received data into one
 * value per record item, and each value goes to the target at the same position in Targets. On
 * write, one value per target is collected, encoded together with the record items, written, and
 * then stored back into the targets as replication values. Both directions rely on Targets and the
 * record items sharing one order, and on each target implementing exactly one of the eight
 * ITransmittablePrimitiveValue<T> kinds probed here.
 */
using System;
using System.Collections.Generic;

using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Datatypes;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    sealed class RecordVariableBlockTransmitter :
        RecordTypeBlockTransmitter<RecordVariable>
    {
        /// <summary>
        /// Builds the encoded block from the targets' values without touching the connection. Each
        /// target is probed against all eight value kinds, and only the kind it implements adds an
        /// entry, so the list holds one value per target in Targets order. Here the values are
        /// always requested with CurrentValueAndDeviceReplicationValue. The encoding itself is done
        /// by the base class with a RecordConverter sized by the record's BitLength.
        /// </summary>
        protected override string CreateCommunicationDataForTransmissionValue(RecordVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            var targets = Targets;
            var convertedItems = new List<object>();
            foreach (var target in targets)
            {
                // The eight probes run in a fixed order, but a target implementing a single kind
                // matches only one of them. A target implementing none adds nothing, which moves
                // every later value one position forward.
                GetTransmissionValue<long>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
                GetTransmissionValue<ulong>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
                GetTransmissionValue<float>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
                GetTransmissionValue<bool>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
                GetTransmissionValue<string>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
                GetTransmissionValue<byte[]>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
                GetTransmissionValue<HighGranularityDateTime>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
                GetTransmissionValue<HighGranularityTimeSpan>(target, convertedItems, TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }

            // Record items are copied into an array so the converter sees them in the record's
            // enumeration order, which has to match the order of the collected values.
            var recordItems = ExtractRecordItems(metaData);
            var converter = new RecordConverter(metaData.BitLength);
            return CreateCommunicationDataForTransmissionValue<RecordConverter, object[], IRecordItem[]>(converter, convertedItems.ToArray(), recordItems);
        }

        /// <summary>
        /// Reads the whole record with one Read call and distributes the decoded values to the
        /// targets. The response is passed to HandleDradeNiaSpecificVariableCommunicationError
        /// before its CommunicationData is used.
        /// </summary>
        protected override void PerformRead(IManagedConnection managedConnection, RecordVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            var index = metaData.Index;
            var subIndex = (byte)0; // does not care for a record item
            var isRetryAllowed = false; // retries are handled by the HAIMA
            IResponseItem responseItem = managedConnection.Read(index, subIndex, isRetryAllowed, string.Empty);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, ReadTransmissionApartment, CommunicationDirection.Read, index, subIndex);

            string communicationData = responseItem.CommunicationData;
            // The converter is created from BitLength outside the try, so an exception from
            // constructing it is not wrapped into a TransmitterException.
            var converter = new RecordConverter(metaData.BitLength);
            try
            {
                var recordItems = ExtractRecordItems(metaData);
                // convertedItems is indexed by target position below, so the converter must return
                // at least as many values as there are targets, in the same order.
                var convertedItems = converter.ConvertFromCommunicationData(communicationData, recordItems);

                var targets = Targets;
                for (int i = 0; i < targets.Length; i++)
                {
                    var convertedItem = convertedItems[i];
                    var target = targets[i];

                    // Each value is offered to all eight kinds. AssignTransmissionValue ignores
                    // the kinds the target does not implement, and the matching one casts the
                    // value, so the converter must return exactly the type that target expects.
                    AssignTransmissionValue<long>(target, convertedItem, transmissionValueTarget);
                    AssignTransmissionValue<ulong>(target, convertedItem, transmissionValueTarget);
                    AssignTransmissionValue<float>(target, convertedItem, transmissionValueTarget);
                    AssignTransmissionValue<bool>(target, convertedItem, transmissionValueTarget);
                    AssignTransmissionValue<string>(target, convertedItem, transmissionValueTarget);
                    AssignTransmissionValue<byte[]>(target, convertedItem, transmissionValueTarget);
                    AssignTransmissionValue<HighGranularityDateTime>(target, convertedItem, transmissionValueTarget);
                    AssignTransmissionValue<HighGranularityTimeSpan>(target, convertedItem, transmissionValueTarget);
                }
            }
            catch (ArgumentException argumentException)
            {
                // Any ArgumentException, or subclass of it, thrown while decoding or assigning is
                // rethrown as TransmitterException. It carries the raw communication data and a
                // localized text looked up by this type's full name plus a fixed suffix.
                throw new TransmitterException(metaData, communicationData,
                                               SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"),
                                               argumentException);
            }
        }

        /// <summary>
        /// Encodes all target values into one block and writes it to the record's Index at
        /// sub-index 0. Once the response has passed the error check, it copies the written values
        /// back into the targets as device replication values.
        /// </summary>
        protected override void PerformWrite(IManagedConnection managedConnection, RecordVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection is null)
            {
                throw new ArgumentNullException(nameof(managedConnection));
            }

            if (metaData is null)
            {
                throw new ArgumentNullException(nameof(metaData));
            }

            var index = metaData.Index;
            var subIndex = (byte)0; // does not care for a record item

            // DradeNiaMaster does not want to support an abort if a retry is allowed
            //   this is a problem because the HAIMA starting with version 1.0.0 is trying to transfer all supported Sub-Indexes.
            // The nonsupported Sub-Indexes get still tried to transfer because of the following reason:
            //   The IODD Finder and also the HAIMA do not care about a 0x18 when communicating a valid record item block.
            //   The only transmitters which need to be workaround are RecordVariableBlockTransmitter, ArrayVariableTransmitter
            //   and in principle also both OnboardingVariableTransmitters, but the last one is only a read-only access.
            //   Currently (meaning at the moment of writing this message this is only a theoretical concern)
            //   all transmitters which are workarounded here perform write accesses after performing an read access.
            //   Therefore it is assumed that the read access was successful, the device does not lose power afterwards,
            //   the retry-possibility due to a lost frame always persists and therefore a write access is safe here.

            var transmittables = Targets;
            // Unlike CreateCommunicationDataForTransmissionValue, values here are gathered with
            // the caller's transmissionValueTarget.
            var convertedItems = new List<object>();
            foreach (var target in transmittables)
            {
                GetTransmissionValue<long>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<ulong>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<float>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<bool>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<string>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<byte[]>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<HighGranularityDateTime>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<HighGranularityTimeSpan>(target, convertedItems, transmissionValueTarget);
            }

            string communicationData;

            try
            {
                var recordItems = ExtractRecordItems(metaData);
                var converter = new RecordConverter(metaData.BitLength);
                // Only ArgumentOutOfRangeException from encoding becomes a TransmitterException
                // with the invalid-data-format text, and it is thrown before anything is sent.
                communicationData = converter.ConvertToCommunicationData(convertedItems.ToArray(), recordItems);
            }
            catch (ArgumentOutOfRangeException argumentOutOfRangeException)
            {
                throw new TransmitterException(metaData,
                                               SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"),
                                               argumentOutOfRangeException);
            }

            var isRetryAllowed = false; // retries are handled by the HAIMA
            // The write is made only after encoding succeeded. The error check right after it runs
            // before any target is touched, so targets are updated only if that check returns
            // normally.
            IResponseItem responseItem = managedConnection.Write(index, subIndex, isRetryAllowed, communicationData);
            HandleDradeNiaSpecificVariableCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write, index, subIndex);

            // transmitting was successful
            for (int i = 0; i < transmittables.Length; i++)
            {
                // Reuses the values that were encoded rather than the targets' present state, so
                // the replication value matches exactly what was sent. Indexing by i again relies
                // on one value per target.
                var convertedItem = convertedItems[i];
                var transmittable = transmittables[i];

                // DeviceReplicationValueOnly makes AssignTransmissionValue pass false to
                // SetTransmissionValue.
                AssignTransmissionValue<long>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<ulong>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<float>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<bool>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<string>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<byte[]>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<HighGranularityDateTime>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<HighGranularityTimeSpan>(transmittable, convertedItem, TransmissionValueTarget.DeviceReplicationValueOnly);
            }
        }

        /// <summary>
        /// Copies the RecordItems enumeration into an array, keeping its order and any duplicates.
        /// A record with no items yields an empty array.
        /// </summary>
        private static IRecordItem[] ExtractRecordItems(IRecordType metaData)
        {
            var childItems = metaData.RecordItems;
            var list = new List<IRecordItem>();
            foreach (IRecordItem childItem in childItems)
            {
                list.Add(childItem);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Sets the value only if the target implements ITransmittablePrimitiveValue&lt;T&gt;, and
        /// does nothing otherwise. The flag passed on is true only for
        /// CurrentValueAndDeviceReplicationValue; any other target value, such as
        /// DeviceReplicationValueOnly, passes false. The cast requires value to actually be a T.
        /// </summary>
        private static void AssignTransmissionValue<T>(ITransmittable target, object value, TransmissionValueTarget transmissionValueTarget)
        {
            if (target is ITransmittablePrimitiveValue<T> transmittablePrimitiveValue)
            {
                transmittablePrimitiveValue.SetTransmissionValue((T)value,
                                                                 transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            }
        }

        /// <summary>
        /// Appends the target's value only when it implements
        /// ITransmittablePrimitiveValue&lt;T&gt;, so one call per kind adds exactly one entry for a
        /// target implementing a single kind. The flag follows the same rule as in
        /// AssignTransmissionValue, and a null value of a reference kind is appended as null.
        /// </summary>
        private static void GetTransmissionValue<T>(ITransmittable target, ICollection<object> convertedItems, TransmissionValueTarget transmissionValueTarget = TransmissionValueTarget.CurrentValueAndDeviceReplicationValue)
        {
            if (!(target is ITransmittablePrimitiveValue<T> transmittablePrimitiveValue))
            {
                return;
            }

            T transmissionValue = transmittablePrimitiveValue.GetTransmissionValue(transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue);
            convertedItems.Add(transmissionValue);
        }
    }
}
