using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Represents a persistable notification listener
    /// </summary>
    [ComVisible(true)]
    [Guid("D9B08540-6610-4118-A7E6-8C16B40B3D66")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPersistableNotificationListener
    {
        /// <summary>
        /// Called when [content dirty].
        /// </summary>
        [PreserveSig]
        void OnContentDirty();
    }
}
