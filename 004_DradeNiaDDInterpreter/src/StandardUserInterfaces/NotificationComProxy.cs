using System;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Provides a GUID which is needed because the interface is exported to a COM Type Library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true), ProgId("DradeNia.DDInterpreter.StandardUserInterfaces.NotificationCOMProxy")]
    [Guid("74871733-A6F0-47a5-9AB5-9389D57F53AE")]
    public class NotificationComProxy : INotification
    {
        /// <summary>
        /// Members forward without a null check, so a call before Init or after Terminate throws
        /// NullReferenceException.
        /// </summary>
        private INotification _realObject;

        /// <summary>
        /// Function which passes the reference to the real object which implements
        /// the interface to this proxy.
        /// </summary>
        /// <param name="realObject"></param>
        public void Init(INotification realObject)
        {
            // Replaces any earlier target; a null argument is not rejected.
            this._realObject = realObject;
        }

        /// <summary>
        /// Function which clears the reference to the real object which implements
        /// the interface.
        /// </summary>
        public void Terminate()
        {
            // Later notifications then fail instead of reaching the old target.
            this._realObject = null;
        }

        #region INotification Members

        /// <summary>
        /// The method 'OnIdentificationInfoChanged' is called on the real object.
        /// </summary>
        public void OnIdentificationInfoChanged(String details)
        {
            this._realObject.OnIdentificationInfoChanged(details);
        }

        /// <summary>
        /// The method 'OnNotify' is called on the real object.
        /// </summary>
        public void OnNotify(String notificationCode, String details)
        {
            this._realObject.OnNotify(notificationCode, details);
        }

        /// <summary>
        /// The method 'OnStatusChanged' is called on the real object.
        /// </summary>
        public void OnStatusChanged(StatusChangeKind kindOfChange, String details)
        {
            // Arguments are passed to the real object unchanged.
            this._realObject.OnStatusChanged(kindOfChange, details);
        }

        #endregion INotification Members
    }
}
