using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// Represents the communication task service.
    /// </summary>
    [ComVisible(true)]  
    [Guid("FAD45048-1443-4774-97CB-50D07462A9B5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommunicationTaskService
    {
        /// <summary>
        /// Read variables request.
        /// </summary>
        /// <param name="variableCollection">The variable collection.</param>
        /// <param name="callback">The callback object.</param>
        [PreserveSig]
        void ReadVariablesRequest(string communicationTaskToken, IVariableCollection variableCollection, ICommunicationTaskCallback callback);

        /// <summary>
        /// Write variables request.
        /// </summary>
        /// <param name="variableCollection">The variable collection.</param>
        /// <param name="callback">The callback object.</param>
        [PreserveSig]
        void WriteVariablesRequest(string communicationTaskToken, IVariableCollection variableCollection, ICommunicationTaskCallback callback);

        /// <summary>
        /// Uploads the request.
        /// </summary>
        /// <param name="callback">The callback.</param>
        [PreserveSig]
        void UploadRequest(string communicationTaskToken, ICommunicationTaskCallback callback);

        /// <summary>
        /// Downloads the request.
        /// </summary>
        /// <param name="callback">The callback.</param>
        [PreserveSig]
        void DownloadRequest(string communicationTaskToken, ICommunicationTaskCallback callback);

        /// <summary>
        /// Cancels the request.
        /// </summary>
        [PreserveSig]
        void CancelRequest(string communicationTaskToken);
    }
}
