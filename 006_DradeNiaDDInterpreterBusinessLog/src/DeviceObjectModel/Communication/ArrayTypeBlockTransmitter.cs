/*
 * Generic base for transmitters that send an array as one block. It registers each array element's
 * data package item as a target and subscribes to that item's direct transmission trigger.
 */
using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication
{
    internal abstract class ArrayTypeBlockTransmitter<T> : TransmitterBase<T> where T : ArrayType
    {
        /// <summary>
        /// Targets are kept in the order of metaData.ArrayElements, and derived classes rely on
        /// this order to pair each target with its position in the converted array.
        /// </summary>
        private readonly IList<ITransmittable> _targets;


        protected ArrayTypeBlockTransmitter()
        {
            _targets = new List<ITransmittable>();
        }


        internal override void InitializeMetaData(T metaData)
        {
            base.InitializeMetaData(metaData);

            foreach (IParameter arrayElement in metaData.ArrayElements)
            {
                // Each element's DataPackageItem must implement ITransmittable, otherwise this
                // cast throws InvalidCastException.
                var transmittableTarget = (ITransmittable)arrayElement.DataPackageItem;
                transmittableTarget.TriggerDirectTransmission += OnTriggerDirectTransmission;
                _targets.Add(transmittableTarget);
            }
        }

        protected ITransmittable[] Targets
        {
            get
            {
                // Each access returns a fresh copy, so callers cannot alter the registered list.
                var result = new ITransmittable[_targets.Count];
                _targets.CopyTo(result, 0);
                return result;
            }
        }
    }
}
