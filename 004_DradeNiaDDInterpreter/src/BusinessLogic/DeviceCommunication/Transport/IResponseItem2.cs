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
    [Guid("548F9052-8914-4984-8535-58A4B504F054")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResponseItem2
    {
        /// <summary>
        /// Adds the event data.
        /// </summary>
        /// <param name="eventInstance">The event instance.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="eventMode">The event mode.</param>
        /// <param name="errorCode">The error code.</param>
        [PreserveSig]
        void AddEventData(EventInstance eventInstance, EventType eventType, EventMode eventMode, ushort errorCode);

        /// <summary>
        /// Gets or sets the additional code.
        /// </summary>
        /// <value>The additional code.</value>
        byte AdditionalCode { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// Gets or sets the communication data.
        /// </summary>
        /// <value>The communication data.</value>
        string CommunicationData { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// Gets or sets the communication reference.
        /// </summary>
        /// <value>The communication reference.</value>
        Guid CommunicationReference { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        byte ErrorCode { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        /// <value>The event data.</value>
        [ComVisible(false)]
        ICollection<IEventData> EventData { [PreserveSig]get; }

        /// <summary>
        /// Event data for COM clients, the same items as EventData. Each AddEventData call adds one
        /// element. This is the writable form of a response that a transport fills in before
        /// handing it to ICommunicationResponseProvider. Exception has no setter. The only way to
        /// set it is SetCommunicationErrorException, which takes just a reason text, so a COM
        /// caller cannot pass an exception object in. InvokeId and CommunicationReference must be
        /// copied from the IRequestItem being answered, or the response cannot be matched to its
        /// request. Index and SubIndex should also echo the request. ProcessDataValid and its Input
        /// and Output flags are set on their own and are not kept in step.
        /// </summary>
        ICollection EventDataUntyped { [PreserveSig]get; }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>The exception.</value>
        Exception Exception { [PreserveSig]get; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        ushort Index { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// Gets or sets the invoke id.
        /// </summary>
        /// <value>The invoke id.</value>
        Guid InvokeId { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// A flag which indicates whether the process data of a response item is valid or not.
        /// </summary>
        /// <value>The process data valid.</value>
        bool ProcessDataValid { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// A flag which indicates whether the process data input of a response item is valid or not.
        /// </summary>
        /// <value>The process data valid.</value>
        bool ProcessDataValidInput { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// A flag which indicates whether the process data output of a response item is valid or not.
        /// </summary>
        /// <value>The process data valid.</value>
        bool ProcessDataValidOutput { [PreserveSig]get; [PreserveSig]set; }

        /// <summary>
        /// Sets exception of type DradeNia.DDInterpreter.Communication.CommunicationError.
        /// </summary>
        /// <param name="reason">The reason.</param>
        [PreserveSig]
        void SetCommunicationErrorException(string reason);

        /// <summary>
        /// Gets or sets the sub index.
        /// </summary>
        /// <value>The index.</value>
        byte SubIndex { [PreserveSig]get; [PreserveSig]set; }
    }
}
