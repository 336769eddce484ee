// Stand-in for the outside installer setup.exe (IODD interpreter and DTM setup) that
// IODD_DTMConfig (027) runs beside itself: it installs nothing and records each run, with its
// arguments, in setup.log beside itself.
using System;
using System.IO;

namespace SetupStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup.log");
            File.AppendAllText(log, "setup ran: " + string.Join(" ", args) + Environment.NewLine);
            Console.WriteLine("setup stand-in: nothing installed, run recorded in " + log);
            return 0;
        }
    }
}
