/*
 * Event monitor entry that also reports a connection state, which COM clients can read.
 */
using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Communication;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>
    /// The interface inherits timestamp, description, id and name from IEventMonitorEntry and adds
    /// only the ConnectionState getter.
    /// </summary>
    [ComVisible(true)]  
    [Guid("2670BA36-DB1A-4009-83AD-90DFE2C89330")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEventMonitorConnectionStateEntry : IEventMonitorEntry
    {
        /// <summary>
        /// Connection state
        /// </summary>
        ConnectionState ConnectionState {[PreserveSig] get;}
    }
}
