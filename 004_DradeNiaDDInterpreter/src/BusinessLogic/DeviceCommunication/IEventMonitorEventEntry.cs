using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Event monitor entry built from a device event. EventCode holds only the low 16 bits, while
    /// ErrorCode also carries the qualifier, so the two differ whenever the qualifier is nonzero.
    /// The Txt members are display texts for the matching enum values.
    /// </summary>
    [ComVisible(true)]  
    [Guid("67C55ED1-0039-438a-A369-C2FC54C39DE2")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEventMonitorEventEntry : IEventMonitorEntry
    {
        /// <summary>
        /// Event instance which raised the event.
        /// </summary>
        EventInstance EventInstance {[PreserveSig] get; }

        /// <summary>
        /// Event instance text
        /// </summary>
        string EventInstanceTxt { [PreserveSig] get; }

        /// <summary>
        /// Event code which is the 16 least significant bits of the IO-Link event code
        /// </summary>
        uint EventCode { [PreserveSig] get; }

        /// <summary>
        /// The IO-Link error code consisting of IO-Link event qualifier and IO-Link event code
        /// </summary>
        uint ErrorCode { [PreserveSig] get; }

        /// <summary>
        /// Event mode
        /// </summary>
        EventMode EventMode { [PreserveSig] get; }

        /// <summary>
        /// Event mode text
        /// </summary>
        string EventModeTxt { [PreserveSig] get; }

        /// <summary>
        /// Event type
        /// </summary>
        EventType EventType { [PreserveSig] get; }
    }
}
