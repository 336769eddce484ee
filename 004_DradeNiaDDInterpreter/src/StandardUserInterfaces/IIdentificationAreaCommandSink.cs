namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The identification area command requests allows the running user interface to call command methods.
    /// </summary>
    /// <remarks>Methods of this interface may be called by the user interface.</remarks>
    public interface IIdentificationAreaCommandSink
    {
        /// <summary>
        /// Call a command operation of the customizable part of the user interface.
        /// </summary>
        /// <param name="operationId">Unique id of the packaged command operation.</param>
        void Execute(string operationId);
    }
}
