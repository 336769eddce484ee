using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The notification interface allows to forward events to the container user interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("3216811A-6ECB-436a-8C11-4442E844ECAE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INotification
    {
        /// <summary>
        /// The underlying user interface wants to notify an event that will be forwarded
        /// to the external container.
        /// </summary>
        /// <param name="notificationCode">Code for the notification.</param>
        /// <param name="details">Additional details to the request.</param>
        /// <remarks>Provide language specific error messages.</remarks>
        void OnNotify(string notificationCode, string details);

        /// <summary>
        /// The underlying user interface wants to notify an status change that will be forwarded
        /// to the external container.
        /// </summary>
        /// <param name="kindOfChange">Kind of change.</param>
        /// <param name="details">Additional details to the request.</param>
        void OnStatusChanged(StatusChangeKind kindOfChange, string details);

        /// <summary>
        /// The underlying user interface wants to notify an identification info change that will
        /// be forwarded to the external container.
        /// </summary>
        /// <param name="details">Additional details to the request.</param>
        void OnIdentificationInfoChanged(string details);
    }
}
