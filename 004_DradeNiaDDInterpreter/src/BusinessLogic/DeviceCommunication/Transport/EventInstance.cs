using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents the event instance.
    /// </summary>
    [ComVisible(true)]
    [Guid("D85C9411-9451-3F5E-96EE-36D23A764FCB")]
    public enum EventInstance
    {
        /// <summary>
        /// Unknown event instance
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Physical layer event instance
        /// </summary>
        PhysicalLayer = 1,

        /// <summary>
        /// Data link layer event instance
        /// </summary>
        DataLinkLayer = 2,

        /// <summary>
        /// Application layer event instance
        /// </summary>
        ApplicationLayer = 3,

        /// <summary>
        /// Application event instance
        /// </summary>
        Application = 4,
        // Other spellings of the members above.
        System = Application
    }
}
