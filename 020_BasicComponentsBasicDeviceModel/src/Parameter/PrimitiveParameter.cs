using System;
using System.Collections.Generic;
using System.Globalization;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// The base class of all primitive parameters. This class implements base functionality. Derived parameters
    /// have to override IsCurrentValueAllowed.
    /// </summary>
    public abstract class PrimitiveParameter : ParameterBase
    {
        /// <summary>
        /// Updaters that contribute to calculate the parameters display value from underlying value data
        /// </summary>
        private readonly List<IUpdater> _updaters;

        /// <summary>
        /// Constructor
        /// </summary>
        protected PrimitiveParameter()
            : base()
        {
            _updaters = new List<IUpdater>();
        }

        /// <summary>
        /// Checks if the parameter's value is allowed. The check has to be implemented by derived classes;
        /// derived classes for which no check is implemented return true always.
        /// </summary>
        /// <returns>true if the current value is allowed, otherwise false</returns>
        protected abstract bool IsCurrentValueAllowed();

        /// <summary>
        /// Adds an updater to the parameter.
        /// </summary>
        /// <param name="updater">The updater to add</param>
        /// <remarks>
        /// In this function the passed updater is added to the collection of updaters .
        /// Afterwards, all updaters are processed.
        /// </remarks>
        public void AddUpdater(IUpdater updater)
        {
            // An updater already in the list is not added a second time, but every registered
            // updater still runs once, so adding a duplicate triggers a full update pass anyway.
            if (!_updaters.Contains(updater))
            {
                _updaters.Add(updater);
            }
            //Process all updaters
            foreach (IUpdater testUpdater in Updaters)
            {
                // Every updater runs, not just the new one, so each sees the parameter after all
                // updaters are registered. An updater that adds another updater here would modify
                // the list during enumeration, and the enumerator would throw.
                testUpdater.Update(this);
            }
        }

        /// <summary>
        /// Returns the associated updaters
        /// </summary>
        public IEnumerable<IUpdater> Updaters
        {
            get
            {
                // A read-only wrapper is returned so callers can enumerate the updaters but never
                // add one around AddUpdater, which is the only path that also runs them.
                return _updaters.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets the validator of the primitive parameter.
        /// </summary>
        public ValidatorBase Validator { get; set; }

        /// <summary>
        /// Returns true, if requested value is complete and has been read, otherwise false
        /// </summary>
        public bool ValueAvailable
        {
            get
            {
                return
                    DataPackageItem != null &&
                    DataPackageItem.IsValueAvailable;
            }
        }

        /// <summary>
        /// Returns true if value read from device for comparison has been replicated to device replication device model, otherwise false
        /// </summary>
        public bool DeviceReplicationValueAvailable
        {
            get
            {
                return
                    DataPackageItem != null &&
                    DataPackageItem.IsDeviceReplicationValueAvailable;
            }
        }

        /// <summary>
        /// Override of OnValueChanged. It processes all updaters associated with the parameter
        /// after the underlying value has changed.
        /// </summary>
        /// <param name="sender">The sender of the OnValueChanged event</param>
        /// <param name="args">A System.EventArgs instance passed from the OnValueChanged event caller</param>
        protected override void OnValueChanged(object sender, EventArgs args)
        {
            // Call the base functionality
            base.OnValueChanged(sender, args);

            // Process all updaters
            foreach (IUpdater updater in Updaters)
            {
                // Updaters run after the base handling, so they see whatever state the base sets
                // when the value changes.
                updater.Update(this);
            }
        }

        /// <summary>
        /// Updates the state of a parameter
        /// </summary>
        protected override void UpdateState()
        {
            // An inactive parameter skips the checks and needs no data package item. Only the base
            // update runs.
            if (!Active)
            {
                base.UpdateState();
                return;
            }

            // Once the parameter is active, a missing item is an error rather than a state,
            // because none of the checks below can run without it.
            if (DataPackageItem == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot update the state for a parameter without data package item. " +
                                                                                                "Parameter id = {0}", Id));
            }

            // is a parameter accessible for write only?
            if (AccessRights == ParameterAccessRights.WriteOnly)
            {
                // A write-only parameter is always Ok: its value is never range-checked or
                // compared with the device copy.
                State = ParameterState.Unchanged;
            }
            
            // check if a value is within a valid range
            else if (!IsCurrentValueAllowed())
            {
                // Invalid takes precedence over DifferentFromDevice, so a value out of range is reported
                // even when it also differs from the device copy.
                State = ParameterState.Invalid;
            }

            // check if there is a mismatch between current value in model and replicated device value
            else if (DataPackageItem.IsDeviceReplicationValueDifferent)
            {
                State = ParameterState.DifferentFromDevice;
            }

            // we are fine
            else
            {
                State = ParameterState.Unchanged;
            }

            // The base update runs after State is set on every active path, so it sees the state
            // just computed.
            base.UpdateState();
        }
    }
}
