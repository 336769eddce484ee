using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents the event source.
    /// </summary>
    [ComVisible(true)]
    [Guid("7AB54F8B-5C81-410D-B48F-BCDB92F2CB63")]
    public enum EventSource
    {
        /// <summary>
        /// Event detected on remote side
        /// </summary>
        Remote,
        
        /// <summary>
        /// Event detected on local side
        /// </summary>
        Local,
        // Other spellings of the members above.
        Device = Remote,
        Master = Local
    }
}
