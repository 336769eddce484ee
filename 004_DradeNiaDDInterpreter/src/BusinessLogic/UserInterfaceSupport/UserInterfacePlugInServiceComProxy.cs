using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Provides a GUID which is needed because the interface is exported to a COM Type Library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true), ProgId("DradeNia.DDInterpreter.UserInterfacePlugInServiceCOMProxy")]
    [Guid("4D4048F3-FDB2-48c5-87C5-66CC8EF997AB")]
    public class UserInterfacePlugInServiceComProxy : IUserInterfacePlugInService
    {
        /// <summary>
        /// Set by Init and cleared by Terminate; no member checks it for null before forwarding.
        /// </summary>
        private IUserInterfacePlugInService _realObject;

        /// <summary>
        /// Function which passes the reference to the real object which implements
        /// the interface to this proxy.
        /// </summary>
        /// <param name="realObject"></param>
        public void Init(IUserInterfacePlugInService realObject)
        {
            // Any call before this one throws NullReferenceException.
            this._realObject = realObject;
        }

        /// <summary>
        /// Function which clears the reference to the real object which implements
        /// the interface.
        /// </summary>
        public void Terminate()
        {
            // After this call, connecting or disconnecting through the proxy throws until Init is
            // called again.
            this._realObject = null;
        }

        #region IUserInterfacePlugInService Members

        /// <summary>
        /// The method 'CanConnectUserInterface' is called on the real object.
        /// </summary>
        public bool CanConnectUserInterface(UserInterfaceFunction function, UserInterfaceScope scope)
        {
            return this._realObject.CanConnectUserInterface(function, scope);
        }

        /// <summary>
        /// The method 'ConnectUserInterface' is called on the real object.
        /// </summary>
        public IUserInterfaceManager ConnectUserInterface(IUserInterface userInterface, UserInterfaceFunction function, UserInterfaceScope scope)
        {
            // The manager returned by the real object is handed back as is, without being wrapped
            // in a proxy.
            return this._realObject.ConnectUserInterface(userInterface, function, scope);
        }

        /// <summary>
        /// The method 'DisconnectUserInterface' is called on the real object.
        /// </summary>
        public void DisconnectUserInterface(IUserInterface userInterface)
        {
            this._realObject.DisconnectUserInterface(userInterface);
        }

        /// <summary>
        /// The realObject property is returned and called on the real object.
        /// </summary>
        public IUserInterfaceEnvironment UserInterfaceEnvironment
        {
            // Read on every access, so it reflects the current real object.
            get { return this._realObject.UserInterfaceEnvironment; }
        }

        #endregion IUserInterfacePlugInService Members
    }
}
