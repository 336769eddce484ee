using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Represents the public interface of a CommunicationTaskCallback.
    /// </summary>
    [ComVisible(true)]  
    [Guid("9B592FDE-FBBB-4c82-8E88-A31C32A98FC0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommunicationTaskCallback
    {
        /// <summary>
        /// Read variables response.
        /// </summary>
        /// <param name="communicationTaskToken">The communication task token.</param>
        /// <param name="success">if set to <c>true</c> [success].</param>
        [PreserveSig]
        void ReadVariablesResponse(string communicationTaskToken, bool success);

        /// <summary>
        /// Writes the variables response.
        /// </summary>
        /// <param name="communicationTaskToken">The communication task token.</param>
        /// <param name="success">if set to <c>true</c> [success].</param>
        [PreserveSig]
        void WriteVariablesResponse(string communicationTaskToken, bool success);

        /// <summary>
        /// Uploads the response.
        /// </summary>
        /// <param name="communicationTaskToken"></param>
        /// <param name="result">The enum.</param>
        [PreserveSig]
        void UploadResponse(string communicationTaskToken, CommunicationTaskResult result);

        /// <summary>
        /// Downloads the response.
        /// </summary>
        /// <param name="communicationTaskToken"></param>
        /// <param name="result">The enum.</param>
        [PreserveSig]
        void DownloadResponse(string communicationTaskToken, CommunicationTaskResult result);
    }
}
