using System;
using System.Windows.Forms;
using DradeNia.GenericDeviceDTM.Configurator.Properties;
using DradeNia.GenericDeviceDTM.Configurator.UserInteraction;
using DradeNia.GenericDeviceDTM.Configurator.Utilities;

namespace DradeNia.GenericDeviceDTM.Configurator
{
    /// <summary>
    /// Start of the IODD DTM Configurator: runs the command given on the command line, or the main
    /// window when there is none, and returns ReturnValue as exit code.
    /// </summary>
    internal static class Program
    {
        private static ProgressDialog _progressDialog;
        private static LoggingService _loggingService;

        internal static Settings Settings
        {
            get { return Settings.Default; }
        }

        /// <summary>
        /// Exit code of the process: 0, or -1 once anything failed.
        /// </summary>
        internal static int ReturnValue { get; set; }

        internal static IExceptionHandler ExceptionHandler { get; } = new ExceptionHandler();

        internal static LoggingService LoggingService
        {
            get { return _loggingService ?? (_loggingService = new LoggingService(ExceptionHandler)); }
        }

        /// <summary>
        /// Created on first use, so a command that needs no window opens none.
        /// </summary>
        internal static ProgressDialog ProgressDialog
        {
            get { return (_progressDialog == null || _progressDialog.IsDisposed) ? (_progressDialog = new ProgressDialog()) : _progressDialog; }
        }

        internal static Presenter Presenter { get; private set; }

        internal static void InitPresenter(IWin32Window parentWindow)
        {
            Presenter = new Presenter(parentWindow);
        }

        [STAThread]
        internal static int Main(string[] args)
        {
            LoggingService.ConfigureLog4Net("log4net.config", "DTMConfigurator");

            CommandLine.InitializeGlobalProperties(args);
            if (CommandLine.CommandLineMode)
            {
                // A command opens a window only to report something, so a silent -SET or -ADD
                // also runs where there is no display.
                CommandLine.RunCommand(null, args);
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
            return ReturnValue;
        }
    }
}
