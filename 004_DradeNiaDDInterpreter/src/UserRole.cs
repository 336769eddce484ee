using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Represents the roles for accessing a device.
    /// </summary>
    [ComVisible(true)]
    [Guid("DC894B3F-8BDE-484d-BB21-5D9D75D28069")]
    public enum UserRole
    {
        /// <summary>
        /// Observer role allows limited access
        /// </summary>
        Observer = 0,

        /// <summary>
        /// Maintenance role
        /// </summary>
        Maintenance = 1,

        /// <summary>
        /// Specialist role allows full access
        /// </summary>
        Specialist = 2,
        // Other spellings of the members above.
        Administrator = Specialist,
        Supplier = Specialist
    }
}
