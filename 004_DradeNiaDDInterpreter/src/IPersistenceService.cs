using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Represents the persistence service. The persistence service is responsible for the persistency of the applications data.
    /// It covers saving and loading applications data to different sources such as file system or databases.
    /// The persistence service owns a collection of IPersistable objects. The behavior of the service
    /// depends heavily on this collection.
    /// </summary>
    [ComVisible(true)]
    [Guid("C1A7558A-4A5D-4cff-B90A-CB87376BB41A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPersistenceService
    {
        /// <summary>
        /// Registers a persistable item inside the persistence service. After registration the item can be
        /// managed by the persistence service.
        /// </summary>
        /// <param name="item">
        /// The item which supports the IPersistable interface and should be managed by
        /// the persistence service.
        /// </param>
        [PreserveSig]
        void RegisterPersitableItem(IPersistable item);

        /// <summary>
        /// Loads the persistable item information
        /// </summary>
        /// <param name="id">The unique id of the item inside the persistence service.</param> 
        [PreserveSig]
        void TriggerPersistableItemLoadData(String id);

        /// <summary>
        /// Saves the persistable item information
        /// </summary>
        /// <param name="id">The unique id of the item inside the persistence service.</param> 
        [PreserveSig]
        void TriggerPersistableItemSaveData(String id);

        /// <summary>
        /// Unregisters a persistable item inside the persistence service.
        /// </summary>
        /// <param name="item">The item which supports the IPersistable interface and should be managed by
        /// the persistence service.
        /// </param>
        [PreserveSig]
        void UnregisterPersistableItem(IPersistable item);
    }
}
