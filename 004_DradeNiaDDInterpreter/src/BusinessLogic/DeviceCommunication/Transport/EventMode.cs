using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents the event mode.
    /// </summary>
    [ComVisible(true)]
    [Guid("85FF0E93-08AA-3C6C-B4CB-680A5BADDE41")]
    public enum EventMode : int
    {
        /// <summary>
        /// Single shot event mode.
        /// </summary>
        SingleShot = 0x00,

        /// <summary>
        /// Event appears mode.
        /// </summary>
        Appears = 0x1,

        /// <summary>
        /// Event disappears mode.
        /// </summary>
        Disappears = 0x2,
        // Other spellings of the members above.
        Repeat = Appears,
    }
}
