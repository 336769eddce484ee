// Stand-in for the IODDfinder web service that the DDFinderClient (005) talks to: a small HTTP
// server on 127.0.0.1 that serves the paged catalogue list, the filtered list and the IODD ZIP
// archives from a folder of the project's own IODD ZIP files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace IoddFinder
{
    public sealed class IoddFinderServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Row> _rows = new List<Row>();
        private readonly Dictionary<uint, string> _zipFiles = new Dictionary<uint, string>();
        private Thread _thread;

        /// <summary>
        /// Reads every IODD ZIP in the folder; prefix is e.g. "http://127.0.0.1:50321/".
        /// </summary>
        public IoddFinderServer(string zipFolder, string prefix, int pageSize = 2)
        {
            PageSize = pageSize;
            Prefix = prefix;
            // The IODD ids served here count up from 1 in ordinal order of the ZIP file names in
            // the folder, so an IODD gets another id when the folder's contents change; the real
            // catalogue service assigns its own ids and does not derive them from a local folder.
            uint ioddId = 0;
            foreach (string zip in Directory.GetFiles(zipFolder, "*.zip").OrderBy(f => f, StringComparer.Ordinal))
            {
                ioddId++;
                _zipFiles[ioddId] = zip;
                ReadIodd(zip, ioddId);
            }
            foreach (Row row in _rows)
                row.HasMoreVersions = _rows.Any(o => o.IoddId != row.IoddId && o.VendorId == row.VendorId && o.DeviceId == row.DeviceId);
            _listener.Prefixes.Add(prefix);
        }

        public string Prefix { get; }

        public int PageSize { get; }

        /// <summary>Number of requests answered, for callers that want to see the paging.</summary>
        public int RequestCount;

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "IoddFinder" };
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Interlocked.Increment(ref RequestCount);
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Send(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            // GET api/drivers?page=N[&size=S][&filter fields]
            if (path.Length == 2 && path[0] == "api" && path[1] == "drivers")
            {
                Send(context.Response, 200, "application/json", Encoding.UTF8.GetBytes(ListPage(request)));
                return;
            }
            // GET api/vendors/{vendorId}/iodds/{ioddId}/files/zip
            if (path.Length == 7 && path[1] == "vendors" && path[3] == "iodds" && path[6] == "zip")
            {
                if (string.IsNullOrEmpty(request.Headers["X-API-KEY"]))
                {
                    Send(context.Response, 401, "text/plain", Encoding.UTF8.GetBytes("X-API-KEY header missing"));
                    return;
                }
                uint vendorId, ioddId;
                string zip;
                if (uint.TryParse(path[2], out vendorId) && uint.TryParse(path[4], out ioddId)
                    && _zipFiles.TryGetValue(ioddId, out zip) && _rows.Any(r => r.IoddId == ioddId && r.VendorId == vendorId))
                {
                    Send(context.Response, 200, "application/zip", File.ReadAllBytes(zip));
                    return;
                }
            }
            Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }

        private string ListPage(HttpListenerRequest request)
        {
            var query = request.QueryString;
            int page = int.Parse(query["page"] ?? "0", CultureInfo.InvariantCulture);
            int size = int.Parse(query["size"] ?? PageSize.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            List<Row> rows = _rows.Where(r =>
                Exact(query["vendorId"], r.VendorId) && Exact(query["deviceId"], r.DeviceId)
                && Prefixed(query["vendorName"], r.VendorName) && Prefixed(query["productName"], r.ProductName)
                && Prefixed(query["productId"], r.ProductId) && Prefixed(query["dradeNiaRev"], r.DradeNiaRev)).ToList();
            int totalPages = Math.Max(1, (rows.Count + size - 1) / size);
            List<Row> content = rows.Skip(page * size).Take(size).ToList();
            var json = new StringBuilder("{\"content\":[");
            json.Append(string.Join(",", content.Select(r => r.ToJson())));
            json.AppendFormat(CultureInfo.InvariantCulture,
                "],\"last\":{0},\"totalPages\":{1},\"totalElements\":{2},\"first\":{3},\"numberOfElements\":{4},\"size\":{5},\"number\":{6}}}",
                page >= totalPages - 1 ? "true" : "false", totalPages, rows.Count, page == 0 ? "true" : "false", content.Count, size, page);
            return json.ToString();
        }

        private static bool Exact(string filter, uint value)
        {
            return string.IsNullOrEmpty(filter) || filter == value.ToString(CultureInfo.InvariantCulture);
        }

        private static bool Prefixed(string filter, string value)
        {
            return string.IsNullOrEmpty(filter) || (value ?? "").StartsWith(filter, StringComparison.OrdinalIgnoreCase);
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }

        /// <summary>
        /// One list row per device variant of the IODD found in the archive.
        /// </summary>
        private void ReadIodd(string zipPath, uint ioddId)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries.Where(e => e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
                {
                    XDocument doc;
                    using (Stream stream = entry.Open())
                        doc = XDocument.Load(stream);
                    if (doc.Root == null || doc.Root.Name.LocalName != "IODevice")
                        continue;
                    XElement documentInfo = Find(doc.Root, "DocumentInfo");
                    XElement identity = Find(doc.Root, "DeviceIdentity");
                    XElement profile = Find(doc.Root, "CommNetworkProfile");
                    string revision = ((string)profile?.Attribute("dradeniaRevision") ?? "").TrimStart('V');
                    DateTime released = DateTime.Parse((string)documentInfo.Attribute("releaseDate"), CultureInfo.InvariantCulture);
                    foreach (XElement variant in identity.Descendants().Where(e => e.Name.LocalName == "DeviceVariant"))
                    {
                        _rows.Add(new Row
                        {
                            IoddId = ioddId,
                            VendorId = uint.Parse((string)identity.Attribute("vendorId"), CultureInfo.InvariantCulture),
                            VendorName = (string)identity.Attribute("vendorName"),
                            DeviceId = uint.Parse((string)identity.Attribute("deviceId"), CultureInfo.InvariantCulture),
                            ProductId = (string)variant.Attribute("productId"),
                            ProductVariantId = (_rows.Count + 1).ToString(CultureInfo.InvariantCulture),
                            // IODD 1.1 names a variant with Name, 1.0.1 with ProductName.
                            ProductName = Text(doc.Root, (string)(Find(variant, "Name") ?? Find(variant, "ProductName"))?.Attribute("textId")),
                            DradeNiaRev = revision,
                            VersionString = (string)documentInfo.Attribute("version"),
                            UploadDate = ((long)(released - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString(CultureInfo.InvariantCulture),
                        });
                    }
                }
            }
        }

        private static XElement Find(XElement parent, string localName)
        {
            return parent.Descendants().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private static string Text(XElement root, string textId)
        {
            XElement text = Find(root, "PrimaryLanguage")?.Elements().FirstOrDefault(e => (string)e.Attribute("id") == textId);
            return (string)text?.Attribute("value") ?? textId;
        }

        private sealed class Row
        {
            public uint IoddId, VendorId, DeviceId;
            public string VendorName, ProductId, ProductVariantId, ProductName, DradeNiaRev, VersionString, UploadDate;
            public bool HasMoreVersions;

            public string ToJson()
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "{{\"hasMoreVersions\":{0},\"deviceId\":{1},\"dradeNiaRev\":{2},\"versionString\":{3},\"ioddId\":{4},\"productId\":{5},\"productVariantId\":{6},\"productName\":{7},\"vendorName\":{8},\"uploadDate\":{9},\"vendorId\":{10},\"ioddStatus\":\"APPROVED\",\"indicationOfSource\":\"Stand-in\"}}",
                    HasMoreVersions ? "true" : "false", DeviceId, Quote(DradeNiaRev), Quote(VersionString), IoddId, Quote(ProductId),
                    Quote(ProductVariantId), Quote(ProductName), Quote(VendorName), Quote(UploadDate), VendorId);
            }

            private static string Quote(string value)
            {
                var sb = new StringBuilder("\"");
                foreach (char c in value ?? "")
                {
                    if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                    else if (c < ' ') sb.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
                    else sb.Append(c);
                }
                return sb.Append('"').ToString();
            }
        }
    }
}
