using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Represents a session.
    /// </summary>
    [ComVisible(true)]
    [Guid("1CAEAEEE-5605-4a1f-B679-01B6AB4CB6CF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISession
    {

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        Guid Id { [PreserveSig]get; }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>The device.</value>
        IDevice Device { [PreserveSig]get; }

        /// <summary>
        /// Gets the user interface plugin service.
        /// </summary>
        /// <value>The user interface plugin service.</value>
        IUserInterfacePlugInService UserInterfacePlugInService { [PreserveSig]get; }

        /// <summary>
        /// Gets the communication task service.
        /// </summary>
        /// <value>The communication task service.</value>
        ICommunicationTaskService CommunicationTaskService { [PreserveSig]get; }

        /// <summary>
        /// Gets the event monitor service.
        /// </summary>
        /// <value>The event monitor service.</value>
        IEventMonitorService EventMonitorService { [PreserveSig]get; }


        /// <summary>
        /// Session Infrastructure
        /// </summary>
        [ComVisible(false)]
        ISessionInfrastructure SessionInfrastructure { [PreserveSig]get; }

        /// <summary>
        /// Set the language for the session.
        /// </summary>
        [PreserveSig]
        void SetLanguage(uint newLanguageCode);

        /// <summary>
        /// Set the user role for the session.
        /// </summary>
        [PreserveSig]
        void SetUserRole(UserRole newUserRole);

        /// <summary>
        /// Initializes the communication.
        /// </summary>
        [PreserveSig]
        void InitializeCommunication();

        /// <summary>
        /// Prepares to terminate communication request.
        /// </summary>
        [PreserveSig]
        void PrepareToTerminateCommunicationRequest();

        /// <summary>
        /// Terminates the communication.
        /// </summary>
        [PreserveSig]
        void TerminateCommunication();
    }
}
