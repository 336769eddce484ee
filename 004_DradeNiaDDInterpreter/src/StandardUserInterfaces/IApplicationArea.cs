namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Methods that can be called by the container to initiate updates of the user interface.
    /// </summary>
    public interface IApplicationArea
    {
        /// <summary>
        /// Rebuilds all controls, their state, content and active variables.
        /// </summary>
        void Rebuild();
    }
}
