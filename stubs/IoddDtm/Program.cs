// Stand-in for the native IODD DTM and its frame: the start of the stand-in program.
using System;
using System.Windows.Forms;

namespace IoddDtm
{
    /// <summary>IoddDtm.exe &lt;IODD file&gt; [DTM function id]: opens the standard user interface on the device.</summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: IoddDtm.exe <IODD file> [DTM function id, e.g. 55 for role details]");
                return 1;
            }
            Application.EnableVisualStyles();
            using (var dtm = new IoddDtmStandIn(args[0]))
            {
                Form window = dtm.OpenUserInterface(IoddDtmStandIn.FunctionCall(args.Length > 1 ? args[1] : "0"));
                if (window == null)
                {
                    Console.Error.WriteLine("The user interface refused the function call.");
                    foreach (string entry in dtm.Environment.Log.Entries)
                    {
                        Console.Error.WriteLine(entry);
                    }
                    return 2;
                }
                Application.Run(window);
            }
            return 0;
        }
    }
}
