/*
 * Reports exceptions to the user by showing each one in a modal ExceptionDialog.
 */
using DradeNia.GenericDeviceDTM.Configurator.UserInteraction;

namespace DradeNia.GenericDeviceDTM.Configurator.Utilities
{
    internal sealed class ExceptionHandler : IExceptionHandler
    {
        public void HandleException(System.Exception exception, string sourceContext)
        {
            using (var dialog = new ExceptionDialog())
            {
                dialog.SetException(exception);
                // ShowDialog blocks until the user closes the dialog, and only then does the using
                // block dispose it.
                dialog.ShowDialog();
            }
        }
    }
}
