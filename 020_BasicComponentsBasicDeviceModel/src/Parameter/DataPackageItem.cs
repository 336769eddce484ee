using System;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BaseServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Provides basic functions for a DataPackageItem
    /// </summary>
    public abstract class DataPackageItem : IDataPackageItem, IDataPackageItemAdministration
    {
        /// <summary>
        /// Gets the Id of the dataPackageItem
        /// </summary>
        public string Id
        {
            get;
            // Set when the item is registered with a data package, which assigns its id.
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether [current value available].
        /// </summary>
        /// <value><c>true</c> if [current value available]; otherwise, <c>false</c>.</value>
        public bool IsDeviceReplicationValueAvailable
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets a value indicating whether [reported value available].
        /// </summary>
        /// <value><c>true</c> if [reported value available]; otherwise, <c>false</c>.</value>
        public bool IsValueAvailable
        {
            // Always true, unlike IsDeviceReplicationValueAvailable, which inheritors set.
            get
            {
                // normal dataPackageItems (like predefined ones) have always a value.
                return true;
            }
        }

        /// <summary>
        /// Occurs when the value was changed.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// Occurs when the device replication value was changed.
        /// </summary>
        public event System.EventHandler DeviceReplicationValueChanged;

        /// <summary>
        /// Gets a value indicating whether the replication value of the dataPackageitem is different from the reportedValue.
        /// </summary>
        /// <value><c>true</c> if [is reporting different]; otherwise, <c>false</c>.</value>
        public abstract bool IsDeviceReplicationValueDifferent { get; }

        /// <summary>
        /// Called when the DataPackageItem changes.
        /// </summary>
        public event System.EventHandler ContentDirty;

        /// <summary>
        /// Gets a value indicating whether the dataPackageItem is dirty (i.e. relevant value changed).
        /// This has nothing to to with parameters value changes (transmission is done explicitly)
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public abstract bool IsDirty { get; }

        /// <summary>
        /// Determines whether the specified data package item is equal.
        /// </summary>
        /// <param name="compareItem">The compare item.</param>
        /// <returns>true or false for equal or not.</returns>
        public abstract bool IsEqual(IDataPackageItem compareItem);

        /// <summary>
        /// Gets a value indicating whether this data package item is dirty.
        /// </summary>
        /// <value><c>true</c> if this data package item is dirty; otherwise, <c>false</c>.</value>
        public abstract bool IsContentDirty { get; }

        /// <summary>
        /// Loads a DataPackageItem content from a string. If no content is available, the default values will be set.
        /// </summary>
        /// <param name="data">The string to get the DataPackageItem content from.</param>
        public abstract void LoadContentFromString(string data);

        /// <summary>
        /// Resets the dirty state of the dataPackage
        /// </summary>
        public abstract void ResetDirty();

        /// <summary>
        /// Saves the content of the DataPackageItem to a string format.
        /// </summary>
        /// <returns>DataPackageItem content in a string format.</returns>
        public abstract string SaveContentToString();


        //IPersistable
        /// <summary>
        /// Gets the Id of the DataPackageItem which is used when writing it to string/file format.
        /// </summary>
        /// <value>The Id of the DataPackageItem.</value>
        string IPersistable.Id
        {
            // Persistence uses the same id the data package assigned.
            get { return this.Id; }
        }

        /// <summary>
        /// Occurs when [DataPackageDirectTransmision triggered]
        /// </summary>
        public event System.EventHandler TriggerDirectTransmission;

        /// <summary>
        /// Signal a content change to listening event subscribers.
        /// </summary>
        protected void SignalContentDirty()
        {
            // A new EventArgs is sent each time; the event is checked for null before it is
            // raised.
            if (ContentDirty != null)
            {
                ContentDirty(this, new EventArgs());
            }
        }

        /// <summary>
        /// Signals the TriggerDirectTransmission event to subscribers.
        /// </summary>
        protected void SignalTriggerDirectTransmission()
        {
            if (TriggerDirectTransmission != null)
            {
                TriggerDirectTransmission(this, new EventArgs());
            }
        }

        /// <summary>
        /// Signals the value changed event to subscribers.
        /// </summary>
        protected void SignalValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Signals the device replication value changed event to subscribers.
        /// </summary>
        protected void SignalDeviceReplicationValueChanged()
        {
            if (DeviceReplicationValueChanged != null)
            {
                DeviceReplicationValueChanged(this, new EventArgs());
            }
        }
    }
}
