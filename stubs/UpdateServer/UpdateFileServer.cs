// Stand-in for the update server that the update manager (028) downloads its signed update list,
// the lists of its download items and their packages from: a small HTTP file server on
// 127.0.0.1 that serves the files of one folder, with byte ranges so that a paused download can
// resume.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateServer
{
    public class UpdateFileServer : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_Folder;
        private readonly Thread m_Thread;

        public UpdateFileServer(string folder, int port)
        {
            m_Folder = folder;
            BaseAddress = "http://127.0.0.1:" + port + "/";
            m_Listener.Prefixes.Add(BaseAddress);
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "UpdateFileServer" };
            m_Thread.Start();
        }

        public string BaseAddress { get; private set; }

        private const int CCHUNK = 256;

        /// <summary>Milliseconds to wait after each 256 bytes sent, to play a slow line.</summary>
        public int ChunkDelay { get; set; }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            // Once sending has begun the headers are out; a failed write then means the client went away.
            bool sending = false;
            try
            {
                string file = Path.Combine(m_Folder, Path.GetFileName(Uri.UnescapeDataString(context.Request.Url.AbsolutePath)));
                if (!File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }

                byte[] data = File.ReadAllBytes(file);
                long offset = 0;
                string range = context.Request.Headers["Range"];
                if (range != null && range.StartsWith("bytes=") && range.EndsWith("-"))
                {
                    offset = Math.Min(long.Parse(range.Substring(6, range.Length - 7)), data.Length);
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", "bytes " + offset + "-" + (data.Length - 1) + "/" + data.Length);
                }

                response.ContentType = file.EndsWith(".pwupd") ? "text/xml; charset=utf-8" : "application/octet-stream";
                response.ContentLength64 = data.Length - offset;
                sending = true;
                for (long sent = offset; sent < data.Length; sent += CCHUNK)
                {
                    int count = (int)Math.Min(CCHUNK, data.Length - sent);
                    response.OutputStream.Write(data, (int)sent, count);
                    if (ChunkDelay > 0)
                    {
                        Thread.Sleep(ChunkDelay);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("UpdateFileServer: " + ex.Message);
                if (!sending)
                {
                    response.StatusCode = 500;
                }
            }
            finally
            {
                response.Close();
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
