/*
 * Moves an array-shaped process data item between the device connection and its element targets as
 * one block. Reads and writes go through Targets, whose order comes from the base class and must
 * match the order of the converted array. The private helpers probe each target for one of eight
 * primitive value interfaces to fetch or store its value. A read updates the read apartment's
 * process data state before any conversion. A write ends by storing the sent values as device
 * replication values only.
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
    internal sealed class ArrayProcessDataItemBlockTransmitter : ArrayTypeBlockTransmitter<ArrayProcessDataItem>
    {
        /// <summary>
        /// Builds the wire string from the targets' values without touching the connection. It
        /// gathers values the same way PerformWrite does, then converts them through the base
        /// class's generic helper with ArrayConverter and the element descriptors.
        /// </summary>
        protected override string CreateCommunicationDataForTransmissionValue(ArrayProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            var targets = Targets;
            var convertedItems = new List<object>();
            // Each target is offered eight type probes, and only the probe whose interface it
            // implements adds a value. A target that matches exactly one type therefore yields one
            // item, and items keep target order.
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

            var arrayElements = ExtractArrayElements(metaData);

            return CreateCommunicationDataForTransmissionValue<ArrayConverter, object[], IArrayElement[]>(convertedItems.ToArray(), arrayElements);
        }


        /// <summary>
        /// Reads the whole process data block in one request and marks it valid or invalid. It then
        /// splits the block into per-element values and stores them on the targets by position.
        /// </summary>
        protected override void PerformRead(IManagedConnection managedConnection, ArrayProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (metaData == null)
                throw new ArgumentNullException("metaData");
            if (managedConnection == null)
                throw new ArgumentNullException("managedConnection");

            // Inactive items are skipped entirely: no request is sent and the process data state
            // is left unchanged.
            if (metaData.Active == false)
                return;

            var processDataDirection = metaData.Direction;

            IResponseItem response = null;
            try
            {
                // Direction In reads the input block; every other direction value reads the output
                // block. Both calls take the same constant arguments.
                response = (processDataDirection == ProcessDataDirection.In)
                               ? managedConnection.ReadProcessDataIn(0, 0, false, string.Empty)
                               : managedConnection.ReadProcessDataOut(0, 0, false, string.Empty);
            }
            finally
            {
                // This runs even when the read throws, so a failed request still leaves the state
                // Invalid before the exception propagates.
                if (response == null)
                    ReadTransmissionApartment.ProcessDataState = Presentation.ProcessDataState.Invalid;
            }

            // The state follows the response's validity flag and is set before the error handling
            // below runs.
            ReadTransmissionApartment.ProcessDataState = (response.ProcessDataValid)
                                                             ? Presentation.ProcessDataState.Valid
                                                             : Presentation.ProcessDataState.Invalid;

            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, response, ReadTransmissionApartment, CommunicationDirection.Read);

            var communicationData = response.CommunicationData;

            // convert and update target
            var arrayConverter = new ArrayConverter();
            try
            {
                var arrayElements = ExtractArrayElements(metaData);

                // The converter receives the element descriptors in the same order as Targets, so
                // converted[i] belongs to targets[i].
                var converted = arrayConverter.ConvertFromCommunicationData(communicationData, arrayElements);

                var targets = Targets;
                // The loop bound is the number of targets and converted is indexed by the same
                // position, so converted needs at least one entry per target.
                for (var runs = 0; runs < targets.Length; runs++)
                {
                    var value = converted[runs];
                    var sharedVariable = targets[runs];

                    // As with the gathering probes, only the assignment whose interface the target
                    // implements has any effect; the other seven do nothing for that target.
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
                // Conversion or assignment failures raised as ArgumentException are rewrapped with
                // the raw communication data. The localized message is looked up by a key built
                // from this type's full name.
                throw new TransmitterException(metaData, communicationData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidCommunicationDataFormat"), argEx);
            }
        }


        /// <summary>
        /// Writes the targets' values as one output block. Inactive items and input-direction items
        /// return without sending anything.
        /// </summary>
        protected override void PerformWrite(IManagedConnection managedConnection, ArrayProcessDataItem metaData, TransmissionValueTarget transmissionValueTarget)
        {
            if (managedConnection == null)
                throw new ArgumentNullException("managedConnection");
            if (metaData == null)
                throw new ArgumentNullException("metaData");
            if (metaData.Active == false)
                return;
            // Only non-In directions are written, which matches the read side, where any direction
            // other than In is handled as output data.
            if (metaData.Direction == ProcessDataDirection.In)
                return;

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
                communicationData = arrayConverter.ConvertToCommunicationData(convertedItems.ToArray(), arrayElements);
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                // Only ArgumentOutOfRangeException from conversion is wrapped here. The message
                // key differs from the read path, and no communication data exists yet to attach.
                throw new TransmitterException(metaData, SessionInfrastructure.LanguageService.GetText(GetType().FullName + ".TransmitterInvalidDataFormat"), argEx);
            }

            // write
            var responseItem = managedConnection.WriteProcessDataOut(0, 0, true, communicationData);

            // If this step throws, the replication update below does not run, so values are
            // recorded only after error handling completes.
            HandleDradeNiaSpecificProcessDataCommunicationError(metaData, responseItem, WriteTransmissionApartment, CommunicationDirection.Write);

            
			// update device replication variables
            for (var runs = 0; runs < targets.Length; runs++)
            {
                // convertedItems is indexed by target position, which relies on each target having
                // contributed exactly one item during gathering.
                var value = convertedItems[runs];
                var sharedVariable = targets[runs];

                // DeviceReplicationValueOnly makes the setter's flag false. The replication value
                // records what was sent, and the current value is left as the caller set it.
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
        /// Sets the value only on a target that implements the interface for T. The cast (T)value
        /// needs the element to be exactly a T, because a boxed value type unboxes only to its own
        /// type; for example, a boxed int fails when cast to long.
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
        /// Copies the metadata's element enumeration into an array, keeping its order. The foreach
        /// casts each entry to IArrayElement, so an entry of any other type throws
        /// InvalidCastException.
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
        /// Appends one value for a target that implements the interface for T and adds nothing
        /// otherwise. The flag passed to the getter is true only for
        /// CurrentValueAndDeviceReplicationValue; every other target value gives false.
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
