using System;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Provides a GUID which is needed because the interface is exported to a COM Type Library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true), ProgId("DradeNia.DDInterpreter.StandardUserInterfaces.EventMonitorNotificationListenerComProxy")]
    [Guid("93C44BF8-8B67-4d6b-9D0D-4C5F01621BCC")]
    public class EventMonitorNotificationListenerComProxy : IEventMonitorNotificationListener
    {
        /// <summary>
        /// Every listener call below dereferences this field; it must be set through Init before
        /// any event is forwarded.
        /// </summary>
        private IEventMonitorNotificationListener _realObject;

        /// <summary>
        /// Function which passes the reference to the real object which implements
        /// the interface to this proxy.
        /// </summary>
        /// <param name="realObject">reference to the real object</param>
        public void Init(IEventMonitorNotificationListener realObject)
        {
            // A second Init redirects all later callbacks to the new object.
            _realObject = realObject;
        }

        /// <summary>
        /// Function which clears the reference to the real object which implements
        /// the interface.
        /// </summary>
        public void Terminate()
        {
            // Callbacks arriving after Terminate throw NullReferenceException.
            _realObject = null;
        }

        #region IEventMonitorNotificationListener Members

        /// <summary>
        /// Active events changed.
        /// </summary>
        public void OnActiveEventsChanged()
        {
            _realObject.OnActiveEventsChanged();
        }

        /// <summary>
        /// Add new event history entry (only one).
        /// </summary>
        /// <param name="newEntry">New entry.</param>
        public void OnAddEventHistoryEntry(IEventMonitorEntry newEntry)
        {
            // The entry object is forwarded as is; the proxy does not check it for null.
            _realObject.OnAddEventHistoryEntry(newEntry);
        }

        /// <summary>
        /// Communication in progress changed.
        /// </summary>
        public void OnCommunicationInProgressChanged()
        {
            _realObject.OnCommunicationInProgressChanged();
        }

        /// <summary>
        /// Enabled state changed.
        /// </summary>
        public void OnEnabledChanged()
        {
            _realObject.OnEnabledChanged();
        }

        /// <summary>
        /// Removes an event history entry (only one).
        /// </summary>
        /// <param name="eventHistoryEntryId">The event history entry id.</param>
        public void OnRemoveEventHistoryEntry(string eventHistoryEntryId)
        {
            // The id is forwarded unchanged; the proxy does not check whether it exists.
            _realObject.OnRemoveEventHistoryEntry(eventHistoryEntryId);
        }

        #endregion
    }
}
