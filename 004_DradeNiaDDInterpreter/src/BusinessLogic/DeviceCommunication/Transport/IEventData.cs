using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents an event data item.
    /// </summary>
    [ComVisible(true)]
    [Guid("65E49236-0D31-4841-AC01-A64DD58A0835")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEventData
    {
        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code.</value>
        ushort ErrorCode { [PreserveSig]get; }

        /// <summary>
        /// Gets the event instance.
        /// </summary>
        /// <value>The event instance.</value>
        EventInstance EventInstance { [PreserveSig]get; }

        /// <summary>
        /// Gets the event mode.
        /// </summary>
        /// <value>The event mode.</value>
        EventMode EventMode { [PreserveSig]get; }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        /// <value>The event type.</value>
        EventType EventType { [PreserveSig]get; }
    }
}
