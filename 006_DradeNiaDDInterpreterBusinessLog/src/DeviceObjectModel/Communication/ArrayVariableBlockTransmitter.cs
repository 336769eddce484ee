/*
 * Transfers an array variable as one block addressed by its index with subindex 0. A read fills
 * all element targets from one response, and a write sends all of their values at once. Values are
 * gathered from and assigned to the base class's Targets by probing each target for one of eight
 * primitive value interfaces, so target order must match the converter's array order. After a
 * write completes, the sent values are stored as device replication values only, leaving current
 * values untouched.
 */
using System;
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Datatypes;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal sealed class ArrayVariableBlockTransmitter : ArrayTypeBlockTransmitter<ArrayVariable>
    {
        /// <summary>
        /// Builds the block's wire string from the targets without any connection access, gathering
        /// values the same way PerformWrite does.
        /// </summary>
        protected override string CreateCommunicationDataForTransmissionValue(ArrayVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            var targets = Targets;
            var convertedItems = new List<object>();
            foreach (var target in targets)
            {
                // Only the probe matching the target's interface adds a value, so a target of
                // exactly one supported type contributes exactly one item, in target order.
                GetTransmissionValue<long>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<ulong>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<float>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<bool>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<string>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<byte[]>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<HighGranularityDateTime>(target, convertedItems, transmissionValueTarget);
                GetTransmissionValue<HighGranularityTimeSpan>(target, convertedItems, transmissionValueTarget);
            }

            var arrayElements = ExtractArrayElements(metaData);

            return CreateCommunicationDataForTransmissionValue<ArrayConverter, object[], IArrayElement[]>(convertedItems.ToArray(), arrayElements);
        }


        /// <summary>
        /// Unlike the process data transmitter, this has no active or direction check, so every
        /// call sends a read request.
        /// </summary>
        protected override void PerformRead(IManagedConnection managedConnection, ArrayVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
                throw new ArgumentNullException("managedConnection");
            if (metaData == null)
                throw new ArgumentNullException("metaData");

            // execute read
            var index = metaData.Index;
            // The whole array is read in one request at the variable's index with subindex 0.
            var managedResponseItem = managedConnection.Read(index, 0, false, string.Empty);

            // Error handling receives the read apartment and the same index and subindex used for
            // the request, and it runs before any conversion.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, managedResponseItem, ReadTransmissionApartment, CommunicationDirection.Read, index, 0);

            var communicationData = managedResponseItem.CommunicationData;

            // convert and update target
            var arrayConverter = new ArrayConverter();
            try
            {
                var arrayElements = ExtractArrayElements(metaData);

                // Splits the block using the element descriptors, which come in the same order as
                // Targets.
                var converted = arrayConverter.ConvertFromCommunicationData(communicationData, arrayElements);

                var targets = Targets;
                // converted must hold at least one entry per target, since it is indexed by target
                // position.
                for (var runs = 0; runs < targets.Length; runs++)
                {
                    var value = converted[runs];
                    var sharedVariable = targets[runs];

                    // Only the assignment matching the target's interface runs. Its cast needs the
                    // converted element to be exactly that type.
                    AssignTransmissionValue<long>(sharedVariable, value, transmissionValueTarget);
                    AssignTransmissionValue<ulong>(sharedVariable, value, transmissionValueTarget);
                    AssignTransmissionValue<float>(sharedVariable, value, transmissionValueTarget);
                    AssignTransmissionValue<bool>(sharedVariable, value, transmissionValueTarget);
                    AssignTransmissionValue<string>(sharedVariable, value, transmissionValueTarget);
                    AssignTransmissionValue<byte[]>(sharedVariable, value, transmissionValueTarget);
                    AssignTransmissionValue<HighGranularityDateTime>(sharedVariable, value, transmissionValueTarget);
                    AssignTransmissionValue<HighGranularityTimeSpan>(sharedVariable, value, transmissionValueTarget);
                }
            }
            catch (ArgumentException argEx)
            {
                // ArgumentException from conversion or assignment is rewrapped together with the
                // raw communication data and a localized message keyed by this type's full name.
                throw new TransmitterException(metaData, communicationData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), argEx);
            }
        }


        /// <summary>
        /// Gathers every target's value, converts the set into one string, and writes it to the
        /// variable's index with subindex 0. It then records the sent values as replication values.
        /// </summary>
        protected override void PerformWrite(IManagedConnection managedConnection, ArrayVariable metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
                throw new ArgumentNullException("managedConnection");
            if (metaData == null)
                throw new ArgumentNullException("metaData");

            var index = metaData.Index;

            // get values
            var targets = Targets;
            var convertedItems = new List<object>();
            foreach (var target in targets)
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

            // convert
            string communicationData;
            try
            {
                var arrayElements = ExtractArrayElements(metaData);
                var arrayConverter = new ArrayConverter();
                // The converter receives the gathered items in target order, paired with the
                // element descriptors in the same order.
                communicationData = arrayConverter.ConvertToCommunicationData(convertedItems.ToArray(), arrayElements);
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                // Only ArgumentOutOfRangeException from conversion is wrapped here, using a
                // different message key from the read path.
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), argEx);
            }

            // write
            var managedResponseItem = managedConnection.Write(index, 0, false, communicationData);

            // If this step throws, the replication update below is skipped, so replication values
            // change only after error handling completes.
            HandleDradeNiaSpecificVariableCommunicationError(metaData, managedResponseItem, WriteTransmissionApartment, CommunicationDirection.Write, index, 0);

            // updating replication value only (ExtRead after ExtWrite)
            for (var runs = 0; runs < targets.Length; runs++)
            {
                // convertedItems is indexed by target position, which relies on each target having
                // contributed exactly one item while gathering.
                var value = convertedItems[runs];
                var sharedVariable = targets[runs];

                // DeviceReplicationValueOnly makes the setter's flag false, so only the
                // replication value takes the written value.
                AssignTransmissionValue<long>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<ulong>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<float>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<bool>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<string>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<byte[]>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<HighGranularityDateTime>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
                AssignTransmissionValue<HighGranularityTimeSpan>(sharedVariable, value, TransmissionValueTarget.DeviceReplicationValueOnly);
            }
        }


        /// <summary>
        /// Sets the value only on a target implementing the interface for T. The cast requires the
        /// element to be exactly a T, because a boxed value unboxes only to its own type.
        /// </summary>
        private static void AssignTransmissionValue<T>(ITransmittable target, object value, TransmissionValueTarget transmissionValueTarget)
        {
            var transmittablePrimitiveValue = target as ITransmittablePrimitiveValue<T>;
            if (transmittablePrimitiveValue != null)
            {
                transmittablePrimitiveValue.SetTransmissionValue((T)value, (transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            }
        }


        /// <summary>
        /// Copies the element enumeration into an array in its original order. Any entry that is
        /// not an IArrayElement throws InvalidCastException at the foreach cast.
        /// </summary>
        private static IArrayElement[] ExtractArrayElements(IArrayType metaData)
        {
            var arrayElements = metaData.ArrayElements;
            var resultAsList = new List<IArrayElement>();

            foreach (IArrayElement arrayElement in arrayElements)
            {
                resultAsList.Add(arrayElement);
            }

            return resultAsList.ToArray();
        }


        /// <summary>
        /// Adds one item for a target that implements the interface for T and nothing otherwise.
        /// The getter flag is true only for CurrentValueAndDeviceReplicationValue.
        /// </summary>
        private static void GetTransmissionValue<T>(ITransmittable target, ICollection<object> convertedItems, TransmissionValueTarget transmissionValueTarget)
        {
            var transmittablePrimitiveValue = target as ITransmittablePrimitiveValue<T>;
            if (transmittablePrimitiveValue == null)
                return;

            var value = transmittablePrimitiveValue.GetTransmissionValue((transmissionValueTarget == TransmissionValueTarget.CurrentValueAndDeviceReplicationValue));
            convertedItems.Add(value);
        }
    }
}
