using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Represents a persistable object
    /// </summary>
    [ComVisible(true)]
    [Guid("7F55ED93-656E-452e-B8A6-6295C759FF5A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPersistable
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        string Id { [PreserveSig]get; }

        /// <summary>
        /// Gets a value indicating whether [is content dirty].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is content dirty]; otherwise, <c>false</c>.
        /// </value>
        bool IsContentDirty { [PreserveSig]get; }

        /// <summary>
        /// Saves the content to string.
        /// </summary>
        /// <returns></returns>
        [PreserveSig]
        string SaveContentToString();

        /// <summary>
        /// Resets the dirty.
        /// </summary>
        [PreserveSig]
        void ResetDirty();

        /// <summary>
        /// Loads the content from string.
        /// </summary>
        /// <param name="data">The data.</param>
        [PreserveSig]
        void LoadContentFromString(string data);

        /// <summary>
        /// Registers the notification listener.
        /// </summary>
        /// <param name="notificationListener">The notification listener.</param>
        [PreserveSig]
        void RegisterNotificationListener(IPersistableNotificationListener notificationListener);

        /// <summary>
        /// Unregisters the notification listener.
        /// </summary>
        /// <param name="notificationListener">The notification listener.</param>
        [PreserveSig]
        void UnregisterNotificationListener(IPersistableNotificationListener notificationListener);
    }
}
