using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The action area command requests allows the running user interface to call command methods.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    [ComVisible(true)]
    [Guid("4546EF35-E0DE-4e3e-BE84-D6541F881821")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IActionAreaCommandSink
    {
        /// <summary>
        /// Will dispose the system user interface.
        /// </summary>
        void Close();

        /// <summary>
        /// Execution request from the user interface with the id of
        /// the child operation that should be executed.
        /// </summary>
        /// <param name="operationId">Id of the corresponding child operation.</param>
        void Execute(string operationId);
    }
}
