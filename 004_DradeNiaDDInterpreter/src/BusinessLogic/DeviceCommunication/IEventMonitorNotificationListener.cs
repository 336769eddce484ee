using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Callback from IEventMonitorService. OnActiveEventsChanged runs on the monitor thread and
    /// holds it up until it returns, so a listener must read the data there and return quickly.
    /// Other callbacks may need marshalling to the UI thread as well.
    /// </summary>
    [ComVisible(true)]  
    [Guid("EAC811F8-0CA2-491f-BE0B-5226F1293132")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEventMonitorNotificationListener
    {
        /// <summary>
        /// Synchronously called from event monitor thread 
        /// if number or contents of active events changed.
        /// Listener should do data access synchronously 
        /// (or return as soon as possible).
        /// </summary>
        [PreserveSig]
        void OnActiveEventsChanged();
  
        /// <summary>
        /// Notify that a new event history entry arrives.
        /// </summary>
        /// <param name="newEntry">New entry which has been added.</param>
        [PreserveSig]
        void OnAddEventHistoryEntry(IEventMonitorEntry newEntry);

        /// <summary>
        ///  Notify that an event history entry is to be removed.
        /// </summary>
        /// <param name="eventHistoryEntryId">The id of the item to be removed.</param>
        [PreserveSig]
        void OnRemoveEventHistoryEntry(string eventHistoryEntryId);

        /// <summary>
        /// Notify that state of enabling monitor service has been changed.
        /// </summary>
        [PreserveSig]
        void OnEnabledChanged();

        /// <summary>
        /// Notify that state of communication in progress has been changed.
        /// </summary>
        [PreserveSig]
        void OnCommunicationInProgressChanged();
    }
}
