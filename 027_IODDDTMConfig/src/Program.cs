/*
 * Runs setup.exe from this program's own folder, passing on its command-line arguments, and waits
 * for it to finish. It then runs a configurator executable under Program Files with a fixed list
 * of settings and waits again. Main calls the two steps in that order, and each missing executable
 * ends the program with exit code -1.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace IODD_DTMConfig
{
    class Program
    {
        static void Main(string[] args)
        {
            // Neither child's exit code is read, so the program exits with 0 whenever both
            // executables exist.
            CallSetup(args);
            ConfigIODDDTM();
            Environment.Exit(0);          
        }

        private static void CallSetup(string[] args)
        {
                   // BaseDirectory is the folder of the running executable, not the working
                   // directory, so setup.exe must sit beside this program.
                   string setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup.exe");
            if (!File.Exists(setup))
            {
                Console.WriteLine("Setup.exe is missing");
                Console.WriteLine("This file must be located in the root path of the IODD Interpreter DTM setup folder!");
                Environment.Exit(-1);
            }

            ProcessStartInfo myProcess = new ProcessStartInfo();
            myProcess.FileName = setup;

            if (args.Length >= 1)
            {
                // Each argument is quoted where needed before joining, so an argument that
                // itself contains spaces reaches setup.exe as one argument.
                myProcess.Arguments = string.Join(" ", Array.ConvertAll(args, QuoteArgument));
            }

            Process.Start(myProcess).WaitForExit();
        }

        /// <summary>
        /// Returns a non-empty argument with no space, tab or quote unchanged; otherwise it wraps
        /// the argument in quotes using Windows argument-escaping rules, for example a"b becomes
        /// "a\"b" and C:\My Dir\ becomes "C:\My Dir\\".
        /// </summary>
        private static string QuoteArgument(string arg)
        {
            if (arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return arg;
            var sb = new System.Text.StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg)
            {
                // Backslashes are only counted here, because whether they need doubling depends on
                // the character that follows them.
                if (c == '\\') { backslashes++; continue; }
                // A quote after n backslashes needs 2n+1 of them, so the parser reads n literal
                // backslashes and then a literal quote.
                if (c == '"') sb.Append('\\', backslashes * 2 + 1);
                else sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so that they do not escape the closing quote.
            sb.Append('\\', backslashes * 2);
            return sb.Append('"').ToString();
        }

        private static void ConfigIODDDTM()
        {     
            //      File path definition
            string ProgramFiles = Environment.GetEnvironmentVariable("ProgramFiles");
            // When the architecture is AMD64, the configurator is looked up in the 32-bit Program
            // Files folder.
            if (Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE").Equals("AMD64"))
            {
                // 64bit operating system
                ProgramFiles = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            string PathToConfigExe = Path.Combine(ProgramFiles, "IO-Link", "IODD interpreter and DTM", "DradeNia.GenericDeviceDTM.Configurator.exe");

            // The whole list is one argument string after -set; the key=value pairs are separated
            // by spaces and contain none themselves, so no quoting is needed.
            string Options = "-set CommunicationManager.ProcessDataItemsSynchronizationInterval=200 " +
                            "CommunicationManager.VariablesSynchronizationInterval=500 " +
                            "ConnectionController.ReconnectInterval=5 "+
                            "Instantiators.DisableSubindexAccessSupport=true "+
                            "UserInterfaceManager.InitialOnlineTasksMode=1 "+
                            "TaskCoordinator.ParallelOnlineTasksMode=1 "+
                            "EventMonitorController.HistoryQueueSize=100 " +
                            "TreeListRow.ForceTextEditorForReadonlyVariables=true";

            if (!File.Exists(PathToConfigExe))
            {
                Console.WriteLine(PathToConfigExe + " not found!");
                Environment.Exit(-1);
            }

            ProcessStartInfo myProcess = new ProcessStartInfo
            {
                FileName = PathToConfigExe,
                Arguments = Options
            };

            Process.Start(myProcess).WaitForExit();
        }
    }
}
