using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Provides a GUID which is needed because the interface is exported to a COM Type Library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true), ProgId("DradeNia.DDInterpreter.UserInterfaceCOMProxy")]
    [Guid("8504AEE1-33FB-458c-8EBC-273A39717A05")]
    public class UserInterfaceComProxy : IUserInterface
    {
        /// <summary>
        /// Set by Init and cleared by Terminate; every member below forwards to it without a null
        /// check, so any call before Init or after Terminate throws NullReferenceException.
        /// </summary>
        private IUserInterface _realObject;

        /// <summary>
        /// Function which passes the reference to the real object which implements
        /// the interface to this proxy.
        /// </summary>
        /// <param name="realObject"></param>
        public void Init(IUserInterface realObject)
        {
            // No check on realObject: passing null leaves the proxy in the same state as after
            // Terminate.
            this._realObject = realObject;
        }

        /// <summary>
        /// Function which clears the reference to the real object which implements
        /// the interface.
        /// </summary>
        public void Terminate()
        {
            // Drops the reference to the real object; the proxy itself stays usable only after a
            // new Init.
            this._realObject = null;
        }

        #region IUserInterface Members

        /// <summary>
        ///The realObject property is returned and called on the real object.
        /// </summary>
        public DradeNia.DDInterpreter.StandardUserInterfaces.IExternalControl ExternalControl
        {
            get { return this._realObject.ExternalControl; }
        }

        /// <summary>
        /// The realObject property is returned and called on the real object.
        /// </summary>
        public string Id
        {
            get { return this._realObject.Id; }
        }

        /// <summary>
        /// The realObject property is returned and called on the real object.
        /// </summary>
        public DradeNia.DDInterpreter.StandardUserInterfaces.ILayoutCustomization LayoutCustomization
        {
            get { return this._realObject.LayoutCustomization; }
        }

        /// <summary>
        /// The realObject property is returned and called on the real object.
        /// </summary>
        public DradeNia.DDInterpreter.StandardUserInterfaces.INotification Notification
        {
            get { return this._realObject.Notification; }
        }

        /// <summary>
        /// The method 'Rebuild' is called on the real object.
        /// </summary>
        public void Rebuild()
        {
            this._realObject.Rebuild();
        }

        /// <summary>
        /// The method 'Update' is called on the real object.
        /// </summary>
        public void Update(string dummy)
        {
            // The argument is passed through unchanged; this proxy does not read or check it.
            this._realObject.Update(dummy);
        }

        #endregion IUserInterface Members
    }
}
