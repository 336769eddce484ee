/*
 * Base for transmitters that move a whole record at once. When metadata is initialized, it takes
 * the data item behind each record item as a transmittable, wires that item's direct-transmission
 * event to OnTriggerDirectTransmission, and keeps the items in record order. Subclasses read them
 * through Targets.
 */
using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal abstract class RecordTypeBlockTransmitter<T> : TransmitterBase<T> where T : RecordType
    {
        private readonly IList<ITransmittable> _targets;

        protected RecordTypeBlockTransmitter()
        {
            _targets = new List<ITransmittable>();
        }

        internal override void InitializeMetaData(T metaData)
        {
            base.InitializeMetaData(metaData);
            foreach (IParameter recordItem in metaData.RecordItems)
            {
                // The cast throws InvalidCastException if a record item's DataPackageItem is not
                // an ITransmittable.
                var target = (ITransmittable)recordItem.DataPackageItem;
                // Each initialization call adds another subscription and list entry for every
                // record item.
                target.TriggerDirectTransmission += OnTriggerDirectTransmission;
                _targets.Add(target);
            }
        }

        protected ITransmittable[] Targets
        {
            get
            {
                // Returns a copy, so callers can't change the internal list.
                ITransmittable[] targets = new ITransmittable[_targets.Count];
                _targets.CopyTo(targets, 0);
                return targets;
            }
        }
    }
}
