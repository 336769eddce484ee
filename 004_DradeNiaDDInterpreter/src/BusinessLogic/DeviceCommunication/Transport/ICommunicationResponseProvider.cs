using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents communication response provider.
    /// </summary>
    [ComVisible(true)]
    [Guid("D30E8DBF-8C0C-4c08-B8BC-73E02B6C26A3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommunicationResponseProvider
    {
        /// <summary>
        /// Connect response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void ConnectResponse(IResponseItem responseItem);

        /// <summary>
        /// Read response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void ReadResponse(IResponseItem responseItem);

        /// <summary>
        /// Write response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void WriteResponse(IResponseItem responseItem);

        /// <summary>
        /// Read process data in response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void ReadProcessDataInResponse(IResponseItem responseItem);

        /// <summary>
        /// Read process data out response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void ReadProcessDataOutResponse(IResponseItem responseItem);

        /// <summary>
        /// Write process data out response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void WriteProcessDataOutResponse(IResponseItem responseItem);

        /// <summary>
        /// Read appeared events response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void ReadAppearedEventsResponse(IResponseItem responseItem);

        /// <summary>
        /// Subscribe response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void SubscribeResponse(IResponseItem responseItem);

        /// <summary>
        /// Unsubscribe response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void UnsubscribeResponse(IResponseItem responseItem);

        /// <summary>
        /// Disconnect response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void DisconnectResponse(IResponseItem responseItem);

        /// <summary>
        /// Abort response.
        /// </summary>
        /// <param name="responseItem">The response item.</param>
        [PreserveSig]
        void AbortResponse(IResponseItem responseItem);
    }
}
