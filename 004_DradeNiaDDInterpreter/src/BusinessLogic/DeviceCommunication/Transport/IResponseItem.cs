using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents a response item.
    /// </summary>
    [ComVisible(true)]  
    [Guid("6ADCB5D4-4869-4a3b-851B-93E4FF6BCB82")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResponseItem
    {
        #region Members

        /// <summary>
        /// Gets the additional code.
        /// </summary>
        /// <value>The additional code.</value>
        byte AdditionalCode { [PreserveSig]get; }

        /// <summary>
        /// Gets the communication data.
        /// </summary>
        /// <value>The communication data.</value>
        string CommunicationData { [PreserveSig]get; }

        /// <summary>
        /// Gets the communication reference.
        /// </summary>
        /// <value>The communication reference.</value>
        Guid CommunicationReference { [PreserveSig]get; }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code.</value>
        byte ErrorCode { [PreserveSig]get; }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        /// <value>The event data.</value>
        [ComVisible(false)]
        ICollection<IEventData> EventData { [PreserveSig]get; }

        /// <summary>
        /// Event data for COM clients, the same items as EventData, which is hidden from COM. An
        /// element can be cast to IEventData. ErrorCode there is 16 bits, while the ErrorCode here
        /// is 8 bits. Exception is only what the producer set and may be null when the request
        /// succeeded. ProcessDataValid has separate flags for the input and the output direction.
        /// Index is 16 bits and SubIndex is 8 bits, the same widths as in IRequestItem, so a
        /// response can be paired with its request by InvokeId and CommunicationReference.
        /// </summary>
        ICollection EventDataUntyped { [PreserveSig]get; }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>The exception.</value>
        Exception Exception { [PreserveSig]get; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        ushort Index { [PreserveSig]get; }

        /// <summary>
        /// Gets the invoke id.
        /// </summary>
        /// <value>The invoke id.</value>
        Guid InvokeId { [PreserveSig]get; }

        /// <summary>
        /// A flag which indicates whether the process data of a response item is valid or not.
        /// </summary>
        /// <value>The process data valid.</value>
        bool ProcessDataValid { [PreserveSig]get; }

        /// <summary>
        /// A flag which indicates whether the process data input of a response item is valid or not.
        /// </summary>
        /// <value>The process data valid.</value>
        bool ProcessDataValidInput { [PreserveSig]get; }

        /// <summary>
        /// A flag which indicates whether the process data output of a response item is valid or not.
        /// </summary>
        /// <value>The process data valid.</value>
        bool ProcessDataValidOutput { [PreserveSig]get; }

        /// <summary>
        /// Gets the sub index.
        /// </summary>
        /// <value>The index.</value>
        byte SubIndex { [PreserveSig]get; }
        #endregion
    }
}
