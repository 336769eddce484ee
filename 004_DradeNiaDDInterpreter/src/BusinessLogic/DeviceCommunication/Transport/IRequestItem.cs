using System.Runtime.InteropServices;
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents a request item.
    /// </summary>
    [ComVisible(true)]  
    [Guid("C16F6031-6F0D-4351-A30B-27C01B50CD7D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRequestItem
    {
        /// <summary>
        /// Gets the invoke id.
        /// </summary>
        /// <value>The invoke id.</value>
        Guid InvokeId { [PreserveSig]get; }

        /// <summary>
        /// Gets the communication reference.
        /// </summary>
        /// <value>The communication reference.</value>
        Guid CommunicationReference { [PreserveSig]get; }

        /// <summary>
        /// Index of the request item.
        /// </summary>
        /// <value>The index.</value>
        ushort Index { [PreserveSig]get; }

        /// <summary>
        /// SubIndex of the request item.
        /// </summary>
        /// <value>The index.</value>
        byte SubIndex { [PreserveSig]get; }

        /// <summary>
        /// A flag which indicates whether the process data of a request item is valid or not.
        /// </summary>
        /// <value>The process data valid.</value>
        bool ProcessDataValid { [PreserveSig]get; }

        /// <summary>
        /// Communication data of the request.
        /// </summary>
        /// <value>The communication data.</value>
        string CommunicationData { [PreserveSig]get; }
    }
}
