using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents the event type.
    /// </summary>
    [ComVisible(true)]
    [Guid("F584BCFE-522B-3C5D-A9EB-0C2D663E8453")]
    public enum EventType
    {
        /// <summary>
        /// Event type 'Error'. Error messages must be visible to the user with an QUITTUNG button.
        ///	Error messages are always signalled.
        /// </summary>
        Error = 0x0,	// @IO_LINK_TERM_EVENT_TYPE_ERROR

        /// <summary>
        /// Event type 'Warning'. Warning messages must be visible to the user without an QUITTUNG button.
        ///	Warning messages are only signalled if menu navigation is blocked by this type of warning.
        /// </summary>
        Warning = 0x1,	// @IO_LINK_TERM_EVENT_TYPE_WARNING

        /// <summary>
        /// Event type 'Message'. Message shall be shown up in a list of messages.
        ///	Message type of events are always signalled.
        /// </summary>
        Message = 0x2,  // @IO_LINK_TERM_EVENT_TYPE_MSG

        /// <summary>
        /// Event type 'Notification'. Notification type of events are always signalled. 
        /// The value of the variable selected as interested process data shall be available in the event data.
        /// </summary>
        Notification = 0x3	// @IO_LINK_TERM_EVENT_TYPE_NOTIFY
    }
}
