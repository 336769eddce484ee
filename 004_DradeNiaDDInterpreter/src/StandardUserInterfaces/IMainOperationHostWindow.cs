namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Provides methods available for the main operation host window interface.
    /// </summary>
    public interface IMainOperationHostWindow
    {
        /// <summary>
        /// Notifies the main opertion that a CloseRequest has been requested.
        /// </summary>
        void CloseRequest();
    }
}
