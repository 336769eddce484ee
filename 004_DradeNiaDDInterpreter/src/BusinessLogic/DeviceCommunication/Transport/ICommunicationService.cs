using System.Runtime.InteropServices;
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents the communication service.
    /// </summary>
    [ComVisible(true)]
    [Guid("ADE0DCE2-C242-488b-A5D0-16DD36100844")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommunicationService
    {
        /// <summary>
        /// Prepares to terminate communication.
        /// </summary>
        [PreserveSig]
        void OnPreparedToTerminateCommunication();

        /// <summary>
        /// Prepares the communication.
        /// </summary>
        /// <returns>A communication request provider object.</returns>
        [PreserveSig]
        ICommunicationRequestProvider PrepareCommunication();
    }
}
