using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Common base of event monitor entries, both active events and history. Id is what
    /// OnRemoveEventHistoryEntry uses to name the entry to drop. FullTimestamp, Id and Name lack
    /// PreserveSig.
    /// </summary>
    [ComVisible(true)]  
    [Guid("A8C71CFD-EDFE-4671-8AC3-2595B09C5B05")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEventMonitorEntry
    {
        /// <summary>
        /// short timestamp
        /// </summary>
        string Timestamp { [PreserveSig]get; }

        /// <summary>
        /// full local time and date
        /// </summary>
        string FullTimestamp { get; }

        /// <summary>
        /// descriptional text of entry
        /// </summary>
        string DescriptionTxt { [PreserveSig]get; }

        /// <summary>
        /// Unique id for entry
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Code description with timestamp
        /// </summary>
        string Name { get;}
    }
}
