using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Specifies kind of connection.
    /// </summary>
    [ComVisible(true)]
    [Guid("B2B33392-8660-4080-94DC-F8091B299E39")]
    public enum UserInterfaceScope
    {
        /// <summary>
        /// If device presentation runs on its own and does not influence other 
        /// instances of data stored in memory. (Example: Stand-alone device presentation.)
        /// </summary>
        Global,

        /// <summary>
        /// If user interface belongs to scope of an top level operation (Example: device integrated).
        /// </summary>
        /// <remarks>
        /// - This means that data is shared among different connected user interfaces within the same stack.
        /// - An user interface that belongs to a stack (higher scope) cannot change its scope by itself, but
        ///   it can initialize its connection while reusing current device communication.
        /// </remarks>
        Combined,
        // Other spellings of the members above.
        Channel = Combined,
        CombinedScope = Combined,
        Device = Combined,
        Runtime = Global,
        SequenceAndEventEditor = Combined,
        SingleDevice = Global
    }
}
