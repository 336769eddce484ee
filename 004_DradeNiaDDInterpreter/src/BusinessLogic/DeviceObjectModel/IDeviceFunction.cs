using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
    /// <summary>
    /// Function part of the device model. CombinedScope merges scopes into one.
    /// DeviceIdentificationInfo is also found on the scope itself.
    /// </summary>
    [ComVisible(true)]
    [Guid("0009CFD7-6C75-413c-A457-A6379998FB69")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceFunction
    {
        #region Properties
        /// <summary>
        /// Gets the features.
        /// </summary>
        /// <value>The features.</value>
        IFeatures Features { [PreserveSig]get; }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        /// <value>The scope.</value>
        IDeviceFunctionScope CombinedScope { [PreserveSig]get; }

        /// <summary>
        /// Gets the device identification info.
        /// </summary>
        /// <value>The device identification info.</value>
        IDeviceIdentificationInfo DeviceIdentificationInfo { [PreserveSig]get; }
        #endregion
    }
}
