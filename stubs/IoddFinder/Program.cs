// Start program of the IODDfinder web service stand-in (see IoddFinderServer.cs).
using System;

namespace IoddFinder
{
    public static class Program
    {
        /// <summary>
        /// IoddFinder.exe &lt;folder with IODD ZIPs&gt; [prefix, default http://127.0.0.1:50321/] [page size]
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: IoddFinder.exe <folder with IODD ZIPs> [http://127.0.0.1:50321/] [page size]");
                return 1;
            }
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:50321/";
            int pageSize = args.Length > 2 ? int.Parse(args[2]) : 2;
            using (var server = new IoddFinderServer(args[0], prefix, pageSize))
            {
                server.Start();
                Console.WriteLine("IODDfinder stand-in on {0} serving {1}; press Enter to stop.", prefix, args[0]);
                // Without a console input (started in the background) it runs until killed.
                if (Console.ReadLine() == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}
