using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents communication request provider.
    /// </summary>
    [ComVisible(true)]  
    [Guid("7127AB7A-D861-4e1d-B14D-353D470007AC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommunicationRequestProvider
    {
        /// <summary>
        /// Connect request.
        /// </summary>
        /// <param name="responseProvider">The response provider notification to communicate response items.</param>
        [PreserveSig]
        void ConnectRequest(ICommunicationResponseProvider responseProvider);

        /// <summary>
        /// Read request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void ReadRequest(IRequestItem requestItem);

        /// <summary>
        /// Write request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void WriteRequest(IRequestItem requestItem);

        /// <summary>
        /// Read process data in request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void ReadProcessDataInRequest(IRequestItem requestItem);

        /// <summary>
        /// Read process data out request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void ReadProcessDataOutRequest(IRequestItem requestItem);

        /// <summary>
        /// Write process data out request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void WriteProcessDataOutRequest(IRequestItem requestItem);

        /// <summary>
        /// Read appeared events request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void ReadAppearedEventsRequest(IRequestItem requestItem);

        /// <summary>
        /// Subscribe request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void SubscribeRequest(IRequestItem requestItem);

        /// <summary>
        /// Unsubscribe request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void UnsubscribeRequest(IRequestItem requestItem);

        /// <summary>
        /// Disconnect request.
        /// </summary>
        /// <param name="requestItem">The request item.</param>
        [PreserveSig]
        void DisconnectRequest(IRequestItem requestItem);

        /// <summary>
        /// Abort the specified request by provider.
        /// </summary>
        [PreserveSig]
        void Abort(IRequestItem requestItem);
    }
}
