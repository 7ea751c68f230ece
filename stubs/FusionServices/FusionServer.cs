// Stands in for the cloud services that the Fusion clients of 003 (Belmeto.Common.Fusion) call:
// the token service, the data catalog and data files service, and the upload service. It listens
// on 127.0.0.1 only and answers from its own state: the clients it knows, the tokens it issued,
// the files it holds and the uploads it stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace FusionServices
{
    /// <summary>
    /// One data file the service holds, as the catalog lists it.
    /// </summary>
    public class HeldFile
    {
        public int SiteNumber { get; set; }
        public DateTime PackageTimestamp { get; set; }
        public int PackageNumber { get; set; }
        public int LoggerSerialNumber { get; set; }
        public string FileName { get; set; }
        public byte[] FileBytes { get; set; }
    }

    /// <summary>
    /// Routes: POST /api/Token (JSON client_id, client_secret), POST /api/DataCatalog and
    /// POST /api/DataFiles (form fields LoggerSerialNumber, PackageNumber, StartDate, EndDate),
    /// POST /api/Upload (form field filebytes, base64). All but the token route need a token it
    /// issued in the Authorization header, raw or with the Bearer scheme.
    /// </summary>
    public class FusionServer
    {
        private readonly Dictionary<string, string> _clients = new Dictionary<string, string>();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly List<HeldFile> _files = new List<HeldFile>();
        private readonly List<byte[]> _uploads = new List<byte[]>();
        private readonly object _lock = new object();
        private HttpListener _listener;

        public int Port { get; private set; }

        public string BaseUri
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        public void AddClient(string clientId, string clientSecret)
        {
            lock (_lock) { _clients[clientId] = clientSecret; }
        }

        public void AddFile(HeldFile file)
        {
            lock (_lock) { _files.Add(file); }
        }

        public List<byte[]> Uploads
        {
            get { lock (_lock) { return _uploads.ToList(); } }
        }

        public void Start(int port)
        {
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            Task.Run(() => Serve(_listener));
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        private async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }

            if (request.HttpMethod != "POST")
            {
                Reply(context, 405, "text/plain", new byte[0]);
                return;
            }

            if (path == "/api/token")
            {
                AnswerToken(context, body);
                return;
            }

            if (!IsAuthorized(request.Headers["Authorization"]))
            {
                Reply(context, 401, "text/plain", Encoding.UTF8.GetBytes("Unauthorized"));
                return;
            }

            var form = ReadForm(request.ContentType, body);
            switch (path)
            {
                case "/api/datacatalog":
                    // The entries carry no FileName or RldFileBytes: the client's RestSharp
                    // deserializer cannot map a JSON value onto those byte[] properties.
                    var catalog = Select(form).Select(f => new
                    {
                        f.SiteNumber,
                        f.PackageTimestamp,
                        f.PackageNumber,
                        f.LoggerSerialNumber
                    });
                    Reply(context, 200, "application/json", JsonSerializer.SerializeToUtf8Bytes(catalog));
                    break;
                case "/api/datafiles":
                    var files = Select(form);
                    if (files.Count == 0)
                    {
                        Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("No files"));
                        break;
                    }
                    Reply(context, 200, "application/zip", Zip(files));
                    break;
                case "/api/upload":
                    string text;
                    if (!form.TryGetValue("filebytes", out text))
                    {
                        Reply(context, 400, "text/plain", Encoding.UTF8.GetBytes("No filebytes"));
                        break;
                    }
                    lock (_lock) { _uploads.Add(Convert.FromBase64String(text)); }
                    Reply(context, 200, "text/plain", new byte[0]);
                    break;
                default:
                    Reply(context, 404, "text/plain", new byte[0]);
                    break;
            }
        }

        private void AnswerToken(HttpListenerContext context, byte[] body)
        {
            string clientId = null, clientSecret = null, known;
            using (var json = JsonDocument.Parse(body))
            {
                JsonElement value;
                if (json.RootElement.TryGetProperty("client_id", out value)) { clientId = value.GetString(); }
                if (json.RootElement.TryGetProperty("client_secret", out value)) { clientSecret = value.GetString(); }
            }

            lock (_lock)
            {
                if (clientId == null || !_clients.TryGetValue(clientId, out known) || known != clientSecret)
                {
                    var refused = new Dictionary<string, string> { { "error_message", "Invalid client credentials" } };
                    Reply(context, 401, "application/json", JsonSerializer.SerializeToUtf8Bytes(refused));
                    return;
                }

                string token = Guid.NewGuid().ToString("N");
                _tokens.Add(token);
                var issued = new Dictionary<string, string> { { "access_token", token } };
                Reply(context, 200, "application/json", JsonSerializer.SerializeToUtf8Bytes(issued));
            }
        }

        private bool IsAuthorized(string header)
        {
            if (string.IsNullOrEmpty(header))
            {
                return false;
            }

            string token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : header.Trim();
            lock (_lock) { return _tokens.Contains(token); }
        }

        /// <summary>
        /// The held files that match the form: logger serial number, then a package number or a
        /// timestamp range (either end may be missing).
        /// </summary>
        private List<HeldFile> Select(Dictionary<string, string> form)
        {
            string value;
            IEnumerable<HeldFile> files;
            lock (_lock) { files = _files.ToList(); }

            if (form.TryGetValue("LoggerSerialNumber", out value))
            {
                int serialNumber = int.Parse(value, CultureInfo.InvariantCulture);
                files = files.Where(f => f.LoggerSerialNumber == serialNumber);
            }
            if (form.TryGetValue("PackageNumber", out value))
            {
                int packageNumber = int.Parse(value, CultureInfo.InvariantCulture);
                files = files.Where(f => f.PackageNumber == packageNumber);
            }
            if (form.TryGetValue("StartDate", out value))
            {
                DateTime start = DateTime.Parse(value, CultureInfo.InvariantCulture);
                files = files.Where(f => f.PackageTimestamp >= start);
            }
            if (form.TryGetValue("EndDate", out value))
            {
                DateTime end = DateTime.Parse(value, CultureInfo.InvariantCulture);
                files = files.Where(f => f.PackageTimestamp <= end);
            }

            return files.OrderBy(f => f.PackageTimestamp).ToList();
        }

        private static byte[] Zip(List<HeldFile> files)
        {
            using (var memory = new MemoryStream())
            {
                using (var archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (var file in files)
                    {
                        using (var entry = archive.CreateEntry(file.FileName).Open())
                        {
                            entry.Write(file.FileBytes, 0, file.FileBytes.Length);
                        }
                    }
                }
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Text fields of a multipart/form-data body, by name.
        /// </summary>
        private static Dictionary<string, string> ReadForm(string contentType, byte[] body)
        {
            var form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string text = Encoding.UTF8.GetString(body);
            var boundary = Regex.Match(contentType ?? string.Empty, "boundary=\"?([^\";]+)\"?");
            if (!boundary.Success)
            {
                return form;
            }

            foreach (var part in text.Split("--" + boundary.Groups[1].Value))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0)
                {
                    continue;
                }

                var name = Regex.Match(part.Substring(0, split), "name=\"?([^\";\r\n]+)\"?");
                if (name.Success)
                {
                    string value = part.Substring(split + 4);
                    form[name.Groups[1].Value] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
                }
            }
            return form;
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] content)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
            context.Response.Close();
        }
    }
}
