using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The status bar command requests allows the running user interface to call command methods.
    /// </summary>
    [ComVisible(true)]
    [Guid("C05987F3-1068-465b-9679-80134FF7B405")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStatusBarCommandSink
    {
        /// <summary>
        /// Causes the a running communication task to stop.
        /// </summary>
        void CancelCurrentCommunicationTask();

        /// <summary>
        /// Execution request from the user interface with the id of
        /// the child operation that should be executed.
        /// </summary>
        /// <param name="operationId">Id of the corresponding child operation.</param>
        void Execute(string operationId);
    }
}
