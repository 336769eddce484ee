using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using System.Collections;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Watches a device for events and keeps the active events and a history. Each generic
    /// collection is hidden from COM, and its Untyped twin gives COM clients the same items. Only
    /// one listener can be set, so SetNotificationListener replaces the one before.
    /// ClearNotificationListener removes it before the session goes away. SaveEventHistory writes
    /// to a file that must still be there the next time the history is read. Enabled and
    /// CommunicationInProgress announce their changes through the listener.
    /// </summary>
    [ComVisible(true)]  
    [Guid("78C3965D-9E23-4f20-B8DC-D69744F2495D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEventMonitorService
    {
        /// <summary>
        /// Typed event collection of the active events.
        /// </summary>
        [ComVisible(false)]  
        ICollection<IEventMonitorEntry> ActiveEvents { get; }

        /// <summary>
        /// Untyped event collection. Untyped to make all events visible in wizards.
        /// </summary>
        ICollection ActiveEventsUntyped { get; }

        /// <summary>
        /// Clears the event history.
        /// </summary>
        [PreserveSig]
        void ClearEventHistory();

        /// <summary>
        /// Clears the notification listener.
        /// </summary>
        [PreserveSig]
        void ClearNotificationListener();

        /// <summary>
        /// Communication already running
        /// </summary>
        bool CommunicationInProgress { get; }

        /// <summary>
        /// Is the event monitor active.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Typed event collection of the event history.
        /// </summary>
        [ComVisible(false)]  
        ICollection<IEventMonitorEntry> EventHistory { get; }

        /// <summary>
        /// Untyped event collection. Untyped to make all events visible in wizards.
        /// </summary>
        ICollection EventHistoryUntyped { get; }

        /// <summary>
        /// State of event monitoring
        /// </summary>
        EventsState EventsState { [PreserveSig] get; }

        /// <summary>
        /// Saves the event history.
        /// Makes it persistent to file.
        /// </summary>
        /// <param name="filePath">
        /// File path for file the event history is saved to.
        /// This file must be available at next reading of event history.
        /// </param>
        [PreserveSig]
        void SaveEventHistory(string filePath);

        /// <summary>
        /// Sets the notification listener.
        /// </summary>
        /// <param name="listener">The listener.</param>
        [PreserveSig]
        void SetNotificationListener(IEventMonitorNotificationListener listener);

        /// <summary>
        /// Start the EventMonitor.
        /// </summary>
        [PreserveSig]
        void Start();

        /// <summary>
        /// Stop the EventMonitor.
        /// </summary>
        [PreserveSig]
        void Stop();
    }
}
