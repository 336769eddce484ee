// Stand-in for outside installers: the setup.exe (IODD interpreter and DTM setup) that
// IODD_DTMConfig (027) runs beside itself, and the setup program in the update packages that the
// update manager (028) installs. It installs nothing and records each run, with its
// arguments, in setup.log beside itself and, when the environment variable SETUP_STANDIN_LOG
// names a file, in that file too.
using System;
using System.IO;

namespace SetupStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup.log");
            string line = "setup ran: " + string.Join(" ", args) + Environment.NewLine;
            File.AppendAllText(log, line);
            string extra = Environment.GetEnvironmentVariable("SETUP_STANDIN_LOG");
            if (!string.IsNullOrEmpty(extra))
            {
                File.AppendAllText(extra, line);
            }
            Console.WriteLine("setup stand-in: nothing installed, run recorded in " + log);
            return 0;
        }
    }
}
