// Start of the update server stand-in: UpdateServer.exe [port] [folder] [chunkdelay] publishes the
// project's own update files into folder and serves them on 127.0.0.1 until Enter is pressed or
// the process is ended; chunkdelay (milliseconds after each 256 bytes sent) plays a slow line.
using System;
using System.IO;
using System.Threading;

namespace UpdateServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            string folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "UpdateServer");
            string address = "http://127.0.0.1:" + port + "/";
            UpdateFiles.Publish(folder, address);
            using (new UpdateFileServer(folder, port) { ChunkDelay = args.Length > 2 ? int.Parse(args[2]) : 0 })
            {
                Console.WriteLine("Update server stand-in: " + address + UpdateFiles.CatalogFile + " (files in " + folder + ")");
                if (Console.In.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }
    }
}
