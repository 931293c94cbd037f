// Stand-in for the web sites that Evredex Analytics asks and that can't be reached here: www.cbr.ru and the support site.
// A small HTTP server on 127.0.0.1 that takes proxy-style requests (GET http://host/path HTTP/1.1): the program
// keeps its real URLs and is pointed here by http_proxy (or WebRequest.DefaultWebProxy in a test).
// The support site is this server itself (the setting SupportPath points at 127.0.0.1), asked directly or through the proxy.
// Each site answers from the data files in Data/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Evredex.Stubs.Sites
{
    public class SiteRequest
    {
        public string Method;
        public Uri Url;
        public NameValueCollection Query;
        public NameValueCollection Form;
    }

    public class SiteResponse
    {
        public int Status = 200;
        public string ContentType = "text/html; charset=utf-8";
        public byte[] Body = new byte[0];

        public static SiteResponse Text(string contentType, string text, Encoding encoding)
        {
            SiteResponse response = new SiteResponse();
            response.ContentType = contentType;
            response.Body = encoding.GetBytes(text);
            return response;
        }
    }

    public class SiteServer : IDisposable
    {
        private readonly TcpListener _Listener;
        private readonly Dictionary<string, Func<SiteRequest, SiteResponse>> _Sites =
            new Dictionary<string, Func<SiteRequest, SiteResponse>>(StringComparer.OrdinalIgnoreCase);
        private Thread _Thread;

        public SiteServer(string dataFolder, int port)
        {
            _Listener = new TcpListener(IPAddress.Loopback, port);
            _Sites["www.cbr.ru"] = new CbrSite(dataFolder).Answer;
            _Sites["127.0.0.1"] = new SupportSite(dataFolder).Answer;
        }

        public int Port
        {
            get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _Listener.Start();
            _Thread = new Thread(Listen);
            _Thread.IsBackground = true;
            _Thread.Start();
        }

        public void Dispose()
        {
            _Listener.Stop();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                SiteResponse response;
                try
                {
                    response = Answer(Read(stream));
                }
                catch (Exception ex)
                {
                    response = SiteResponse.Text("text/plain; charset=utf-8", ex.Message, Encoding.UTF8);
                    response.Status = 500;
                }
                // Every status other than 200 carries the reason phrase Error, where HTTP gives
                // each code its own, such as Not Found for 404. Each connection answers one
                // request and then closes.
                string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                    response.Status, response.Status == 200 ? "OK" : "Error", response.ContentType, response.Body.Length);
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(response.Body, 0, response.Body.Length);
            }
        }

        private SiteResponse Answer(SiteRequest request)
        {
            Func<SiteRequest, SiteResponse> site;
            if (!_Sites.TryGetValue(request.Url.Host, out site))
            {
                SiteResponse notFound = SiteResponse.Text("text/plain; charset=utf-8", "No such site: " + request.Url.Host, Encoding.UTF8);
                notFound.Status = 404;
                return notFound;
            }
            return site(request);
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1 && b != '\n')
            {
                if (b != '\r') line.Append((char)b);
            }
            return line.ToString();
        }

        private static SiteRequest Read(Stream stream)
        {
            string[] requestLine = ReadLine(stream).Split(' ');
            string host = "";
            int length = 0;
            string header;
            while ((header = ReadLine(stream)).Length > 0)
            {
                int colon = header.IndexOf(':');
                if (colon < 0) continue;
                string name = header.Substring(0, colon).Trim();
                string value = header.Substring(colon + 1).Trim();
                if (name.Equals("Host", StringComparison.OrdinalIgnoreCase)) host = value;
                if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) length = int.Parse(value);
            }
            // Only a body sized by Content-Length is read. A chunked HTTP/1.1 body, which real
            // servers accept, is not decoded here and leaves Form empty.
            byte[] body = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0) break;
                read += n;
            }

            SiteRequest request = new SiteRequest();
            request.Method = requestLine[0];
            request.Url = requestLine[1].StartsWith("http://") ? new Uri(requestLine[1]) : new Uri("http://" + host + requestLine[1]);
            request.Query = ParseQuery(request.Url.Query);
            request.Form = ParseQuery(Encoding.UTF8.GetString(body, 0, read));
            return request;
        }

        // name=value&... as a form or a query sends it. Not System.Web's HttpUtility: in Mono it puts the web
        // configuration in place of the program's, and a test's process then loses its App.config (DbProviderFactories).
        private static NameValueCollection ParseQuery(string text)
        {
            NameValueCollection values = new NameValueCollection();
            foreach (string pair in text.TrimStart('?').Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new char[] { '=' }, 2);
                values.Add(Unescape(parts[0]), parts.Length > 1 ? Unescape(parts[1]) : "");
            }
            return values;
        }

        private static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }

    public static class Program
    {
        /// <summary>
        /// Sites.exe [port]: serves the sites on 127.0.0.1:port (8118 when none is given) until it is stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8118;
            string dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            SiteServer server = new SiteServer(dataFolder, port);
            server.Start();
            Console.WriteLine("Sites stand-in on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
