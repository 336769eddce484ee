using BasicComponents.BasicDeviceModel.Communication;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Base class for all parameters. It provides common properties
    /// </summary>
    public abstract class ParameterBase : IParameter
    {
        private BasicComponents.BasicDeviceModel.IDeviceModelInfrastructure _infrastructure;
        private bool _isActive;
        private ITransmitter _transmitter;
        
        /// <summary>
        /// Starts Undefined until an inheritor sets the state.
        /// </summary>
        private ParameterState _state = ParameterState.NoValueAvailable;

        protected ParameterBase()
        {
            Id = string.Empty;
            ValueChangeableByDevice = false;
            IsAccessLocked = false;
            ModifiesOtherParameters = false;
        }

        /// <summary>
        /// Occurs when the StateChanged.
        /// The event is raised when a property is changed which has influence on the state of the parameter,
        /// for example <see cref="Active"/>.
        /// </summary>
        public event System.EventHandler StateChanged;

        /// <summary>
        /// Occurs when the value was changed.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// Occurs when the device replication value was changed.
        /// </summary>
        public event System.EventHandler DeviceReplicationValueChanged;
        /// <summary>
        /// Gets the dataPackageItem wrapping the parameter (unIO/customizable only).
        /// </summary>
        /// <value>the dataPackageItem wrapping the parameter.</value>
        public abstract IDataPackageItem DataPackageItem { get; }

        /// <summary>
        /// Gets or sets the description key (used to retrieve a localized string).
        /// </summary>
        public string DescriptionKey { get; set; }

        /// <summary>
        /// Gets or sets the device model infrastructure of the Parameter.
        /// </summary>
        /// <value>The device model infrastructure.</value>
        public virtual BasicComponents.BasicDeviceModel.IDeviceModelInfrastructure DeviceModelInfrastructure
        {
            get
            {
                return _infrastructure;
            }
            set
            {
                _infrastructure = value;
            }
        }

        /// <summary>
        /// Gets or sets the name key (used to retrieve a localized string).
        /// </summary>
        public string NameKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the value of the device function is changeable by the hardware device. 
        /// Important for UI's which decides about caching of values or not.
        /// </summary>
        public bool ValueChangeableByDevice { get; set; }

        /// <summary>
        /// Gets or sets the access rights this parameter has.  
        /// </summary>
        /// <value>The access rights.</value>
        public ParameterAccessRights AccessRights { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Parameter is active or not
        ///  When parameters are Inactive they don't take action on their values
        /// </summary>
        public virtual bool Active
        {
            // Setting Active always raises StateChanged, even when the value does not change.
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
                UpdateState();
            }
        }

        /// <summary>
        /// Clears the access lock, so that write operations are accepted again.
        /// </summary>
        public void ClearAccessLock()
        {
            // Only a real change raises StateChanged.
            if (IsAccessLocked)
            {
                IsAccessLocked = false;
                UpdateState();
            }
        }

        /// <summary>
        /// Gets the description (will look up the localized string).
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                if (string.IsNullOrEmpty(DescriptionKey))
                {
                    return string.Empty;
                }

                // Requires DeviceModelInfrastructure to be set once a key is present; an empty key
                // never needs it.
                return _infrastructure.LanguageService.GetText(DescriptionKey);
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets whether the parameter is locked for write operations.
        /// </summary>
        /// <value><c>true</c> if this instance is lock; otherwise, <c>false</c>.</value>
        public bool IsAccessLocked { get; private set; }

        /// <summary>
        /// Gets whether the value of the parameter must be read cyclically.
        /// Indicates Important for UI's which decides about caching of values or not.
        /// </summary>
        public bool IsCyclicReadRecommended
        {
            get
            {
                // Values the device can change must be read again, so this mirrors
                // ValueChangeableByDevice.
                return ValueChangeableByDevice;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter changes other parameters on values changes.
        /// If this is set to true then values should be refreshed after
        /// a value change in the parameter.
        /// </summary>
        public bool ModifiesOtherParameters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name (will look up the localized string).
        /// </summary>
        public virtual string Name
        {
            get
            {
                if (string.IsNullOrEmpty(NameKey))
                {
                    return string.Empty;
                }

                // Like Description, needs the infrastructure only when a name key is set.
                return _infrastructure.LanguageService.GetText(NameKey);
            }
        }

        /// <summary>
        /// Sets a access lock. Write operations are no longer accepted until 'ClearAccessLock' is called.
        /// </summary>
        public void SetAccessLock()
        {
            if (!IsAccessLocked)
            {
                IsAccessLocked = true;
                UpdateState();
            }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public ParameterState State
        {
            get
            {
                return _state;
            }

            protected set
            {
                _state = value;
            }
        }

        /// <summary>
        /// Gets or sets the transmitter.
        /// </summary>
        /// <value>The transmitter.</value>
        public ITransmitter Transmitter
        {
            get
            {
                return _transmitter;
            }

            set
            {
                // Each assignment subscribes to the new transmitter; a previous transmitter stays
                // subscribed.
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }

                _transmitter = value;
                _transmitter.TransmissionInProgressChanged += OnTransmissionInProgressChanged;
            }
        }

        /// <summary>
        /// Gets or sets the token that opens the access control.
        /// </summary>
        /// <value>The access control token.</value>
        internal string AccessControlToken
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether [writing value allowed].
        /// </summary>
        /// <value><c>true</c> if [writing value allowed]; otherwise, <c>false</c>.</value>
        internal bool WritingValueAllowed
        {
            get
            {
                // Writing needs all three: no access lock, an active parameter, and write or
                // read-write rights.
                if (IsAccessLocked)
                {
                    return false;
                }

                if (!Active)
                {
                    return false;
                }

                return (AccessRights == ParameterAccessRights.WriteOnly) || (AccessRights == ParameterAccessRights.ReadWrite);
            }
        }

        /// <summary>
        /// Called when [transmission progress changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnTransmissionInProgressChanged(object sender, System.EventArgs args)
        {
            UpdateState();
        }

        /// <summary>
        /// Called when [value was changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnValueChanged(object sender, System.EventArgs args)
        {
            // Copying the handler first avoids a race with unsubscribes between the null check and
            // the call.
            var handler = ValueChanged;

            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
            // State is updated after listeners ran, so state listeners see the new value.
            UpdateState();
        }

        /// <summary>
        /// Called when [device replication value changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void OnDeviceReplicationValueChanged(object sender, System.EventArgs args)
        {
            var handler = DeviceReplicationValueChanged;

            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }

            UpdateState();
        }

        /// <summary>
        /// Signals a possible change of the <see cref="ParameterState"/> of the parameter
        /// through the <see cref="StateChanged"/> event.
        /// Marked as virtual to allow overriding in inheritors.
        /// </summary>
        protected virtual void UpdateState()
        {
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }
    }
}
