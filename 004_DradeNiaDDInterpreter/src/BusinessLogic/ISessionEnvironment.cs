using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Host side of a session, given to ISessionService.CreateSession: it supplies the transport
    /// used to reach the device and the persistence service that stores settings.
    /// </summary>
    [ComVisible(true)]
    [Guid("B211564E-2C41-4a37-AA50-D78FADF67E80")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISessionEnvironment
    {
        /// <summary>
        /// The actual used CommunicationService.
        /// </summary>
        ICommunicationService CommunicationService { get; }

        /// <summary>
        /// The actual used PersistenceService.
        /// </summary>
        IPersistenceService PersistenceService { get; }
    }
}
