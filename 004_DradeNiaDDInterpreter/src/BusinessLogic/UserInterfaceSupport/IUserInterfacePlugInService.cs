using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Service interface to make user interface plug-in functionality available.
    /// </summary>
    /// <remarks>
    /// Note: Early deletion of objected implementing this interface may raises
    /// RPC exceptions (Remoting Exception) in the pipe calls.
    /// </remarks>
    [ComVisible(true)]
    [Guid("B0345FED-BFCC-47b5-A6D1-6781A46B046A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserInterfacePlugInService
    {
        /// <summary>
        /// Determines if the desired user interface can be connected.
        /// </summary>
        bool CanConnectUserInterface(UserInterfaceFunction function, UserInterfaceScope scope);

        /// <summary>
        /// Connects the user interface.
        /// </summary>
        /// <param name="userInterface">User interface to be connected.</param>
        /// <param name="function">The kind of function the user interface should take over.</param>
        /// <param name="scope">Kind of connection used.</param>
        /// <returns>User interface manager.</returns>
        IUserInterfaceManager ConnectUserInterface(IUserInterface userInterface, UserInterfaceFunction function,
                                                   UserInterfaceScope scope);

        /// <summary>
        /// Disconnects the user interface.
        /// </summary>
        /// <param name="userInterface">User interface to be disconnected.</param>
        void DisconnectUserInterface(IUserInterface userInterface);

        /// <summary>
        /// Access to the user interface environment object.
        /// </summary>
        IUserInterfaceEnvironment UserInterfaceEnvironment { get; }
    }
}
