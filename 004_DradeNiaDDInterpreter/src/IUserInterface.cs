using System;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.StandardUserInterfaces;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Represents a user interface.
    /// </summary>
    [ComVisible(true), Guid("5740310E-63E6-47c0-AE8F-43A9995A774F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserInterface
    {
        /// <summary>
        /// Gets the external control.
        /// </summary>
        /// <value>The external control.</value>
        IExternalControl ExternalControl { [PreserveSig]get;}

        /// <summary>
        /// Gets the Id.
        /// </summary>
        /// <value>The Id.</value>
        string Id { [PreserveSig]get; }

        /// <summary>
        /// Gets the layout customization.
        /// </summary>
        /// <value>The layout customization.</value>
        ILayoutCustomization LayoutCustomization {[PreserveSig] get;}

        /// <summary>
        /// Gets the notification.
        /// </summary>
        /// <value>The notification.</value>
        INotification Notification { [PreserveSig]get;}

        /// <summary>
        /// Rebuilds this instance. A rebuild means that the object model is built again using the
        /// ISignalManager class of the IUserInterfaceListener interface.
        /// </summary>
        [PreserveSig]
        void Rebuild();

        /// <summary>
        /// Updates the GUI.
        /// </summary>
        /// <param name="dummy">A dummy because update needs no arguments. It is needed because id's with 0 as argument are not
        /// accepted by VB.</param>
        [PreserveSig]
        void Update(string dummy);
    }
}
