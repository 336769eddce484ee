/*
 * Shared base for transmitters of a single primitive value. InitializeMetaData binds the
 * parameter's data package item as Target and subscribes to its direct-transmission trigger, and
 * derived transmitters then read and write that Target.
 */
using System;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal abstract class SimpleTypeTransmitter<T1, T2> : TransmitterBase<T1>
        where T1 : ParameterBase
    {
        protected ITransmittablePrimitiveValue<T2> Target
        {
            get;
            private set;
        }

        internal override void InitializeMetaData(T1 metaData)
        {
            base.InitializeMetaData(metaData);

            IDataPackageItem dataPackageItem = metaData.DataPackageItem;
            if (dataPackageItem == null)
            {
                // Without a data package item, Target stays null and no event is subscribed.
                return;
            }

            // The explicit cast throws InvalidCastException unless the item implements
            // ITransmittablePrimitiveValue<T2>, so T2 must match the item's value type.
            var target = (ITransmittablePrimitiveValue<T2>)dataPackageItem;
            Target = target;

            target.TriggerDirectTransmission += OnTriggerDirectTransmission;
        }

        protected String CreateCommunicationDataForTransmissionValue<TConverter, TAdditionalInfo>(TAdditionalInfo additionalInfo, TransmissionValueTarget transmissionValueTarget)
            where TConverter : IConverter<T2, TAdditionalInfo>, new()
        {
            // Same flag rule as the transmitters: true only for
            // CurrentValueAndDeviceReplicationValue.
            T2 transmissionValue = Target.GetTransmissionValue(transmissionValueTarget ==
                                                               TransmissionValueTarget.
                                                                   CurrentValueAndDeviceReplicationValue);
            return CreateCommunicationDataForTransmissionValue<TConverter, T2, TAdditionalInfo>(transmissionValue, additionalInfo);
        }
    }
}
