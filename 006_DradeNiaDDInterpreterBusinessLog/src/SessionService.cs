#region Using Directives

using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using System;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Service of the business layer, which is used to create sessions.
    /// </summary>
    public class SessionService : ISessionService
    {
        #region ISessionService Members

        /// <summary>
        /// The sesion service must be initialized by assigning a general infrastructure service to it.
        /// </summary>
        /// <param name="interpreterInfrastructure">The <see cref="DradeNia.DDInterpreter.IInterpreterInfrastructure"/> to use.</param>
        public void Init(DradeNia.DDInterpreter.IInterpreterInfrastructure interpreterInfrastructure)
        {
            _infrastructure = interpreterInfrastructure;
        }

        /// <summary>
        /// Free all resource and terminate.
        /// </summary>
        public void Terminate()
        {
            _infrastructure = null;
        }

        /// <summary>
        /// Creates a session according to the session creation context.
        /// </summary>
        /// <param name="context">Informations, which applies to the session. The changed values will be stored in the <see cref="ISettings" />.</param>
        public Guid CreateSession(ISessionEnvironment sessionEnvironment, ISessionCreateContext context)
        {
            // Only one session exists at a time: a second call returns the existing id and ignores
            // the new environment and context.
            if (_session == null)
            {
                _session = new Session();
                _session.Init(sessionEnvironment, context);
            }

            return _session.Id;
        }

        /// <summary>
        /// Returns the session object by its id.
        /// </summary>
        /// <param name="sessionId">Id of the session object.</param>
        /// <returns></returns>
        public ISession GetSessionById(Guid sessionId)
        {
            // The id is not checked; the current session, or null, is always returned.
            return _session;
        }

        /// <summary>
        /// Terminates the session with the given Id
        /// </summary>
        /// <param name="sessionId">Id of the session object.</param>
        public void TerminateSession(Guid sessionId)
        {
            // Throws on null if no session exists; the id is not checked.
            _session.Terminate();
            _session = null;
        }
        #endregion

        /// <summary>
        /// Infrastructure of the business layer
        /// </summary>
        internal static IInterpreterInfrastructure Infrastructure
        {
            // Static, so every session service shares one infrastructure, and the last Init call
            // wins.
            get
            {
                return _infrastructure;
            }
        }

        /// <summary>
        /// Infrastructure of the business layer
        /// </summary>
        private static IInterpreterInfrastructure _infrastructure;
        private Session _session;

    }
}
