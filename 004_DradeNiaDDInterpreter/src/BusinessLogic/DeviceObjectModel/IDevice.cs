using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
    /// <summary>
    /// Root of the object model for the device of a session, split into its identity and its
    /// function.
    /// </summary>
    [ComVisible(true)]
    [Guid("AFE7ABF0-5B78-40b0-BEDA-002C5E737CB6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDevice
    {
        #region Properties

        /// <summary>
        /// Gets the identity.
        /// </summary>
        /// <value>The identity.</value>
        IDeviceIdentity DeviceIdentity { [PreserveSig]get; }

        /// <summary>
        /// Gets the function.
        /// </summary>
        /// <value>The function.</value>
        IDeviceFunction DeviceFunction { [PreserveSig]get; }

        #endregion      
    }
}
