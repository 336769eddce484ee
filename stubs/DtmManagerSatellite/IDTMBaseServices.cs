// Stand-in for the DTM toolkit's satellite interop (Interop.dtmMANAGERSatellite_01): the item and
// user interface services a DTM offers to the user interface controls it opens (used by 007).
namespace Interop.dtmMANAGERSatellite_01
{
    /// <summary>Services of the DTM that hosts a user interface control.</summary>
    public interface IDTMBaseServices
    {
        /// <summary>The DTM's item of that name, or null.</summary>
        object GetItem(string name);

        /// <summary>Sets or signals an item of the DTM.</summary>
        void SetItem(string name, object value);

        /// <summary>Registers an opened control; returns whether the data-set lock it asks for was granted.</summary>
        bool RegisterActiveXControl(string progId, string invokeId, object control, bool lockDataSet);

        /// <summary>Unregisters the control and releases the lock it held.</summary>
        void UnregisterActiveXControl(string invokeId, bool dataSetLocked);

        /// <summary>The control asks the DTM to close it.</summary>
        void CloseRequest(string invokeId);
    }
}
