namespace DradeNia.GenericDeviceDTM.Configurator.Utilities
{
    /// <summary>
    /// Shows an exception to the user.
    /// </summary>
    internal interface IExceptionHandler
    {
        void HandleException(System.Exception exception, string sourceContext);
    }
}
