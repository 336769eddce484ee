using System;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Represents the SessionService.
    /// </summary>
    [ComVisible(true)]
    [Guid("D7F5B1E2-2036-4093-A541-2D20F5852AC8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISessionService
    {
        /// <summary>
        /// Creates a session.
        /// </summary>
        [PreserveSig]
        Guid CreateSession (ISessionEnvironment sessionEnvironment,
                                              ISessionCreateContext context);

        /// <summary>
        /// Gets session with the specified id.
        /// </summary>
        [PreserveSig]
        ISession GetSessionById(Guid sessionId);


        /// <summary>
        /// Remove Session by internal ID
        /// </summary>
        /// <param name="sessionId"></param>
        [PreserveSig]
        void TerminateSession(Guid sessionId);
    }
}
