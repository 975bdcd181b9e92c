// Stand-in for the game's server: the web API's HTTP listener on 127.0.0.1 (plain GET over sockets).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>GET /api/getVersion.php answers the version; any other GET goes to WebApi.Handle (null = 404).</summary>
    public class Http
    {
        readonly Server server;
        TcpListener listener;

        public Http(Server server)
        {
            this.server = server;
        }

        public int Port { get; private set; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "http" }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = reader.ReadLine();
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                        // headers are not needed
                    }
                    int status;
                    string body = Answer(requestLine, out status);
                    Console.WriteLine("http " + requestLine + " -> " + status);
                    byte[] content = Encoding.UTF8.GetBytes(body);
                    string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\n" +
                        "Content-Type: " + (status == 200 ? "application/json" : "text/plain") + "; charset=utf-8\r\n" +
                        "Content-Length: " + content.Length + "\r\n" +
                        "Connection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(content, 0, content.Length);
                    stream.Flush();
                }
                catch (Exception e)
                {
                    Console.WriteLine("http error: " + e.Message);
                }
            }
        }

        string Answer(string requestLine, out int status)
        {
            string[] parts = (requestLine ?? "").Split(' ');
            if (parts.Length < 2 || parts[0] != "GET")
            {
                status = 405;
                return "GET only";
            }
            string target = parts[1];
            if (target.StartsWith("http://") || target.StartsWith("https://"))
            {
                target = new Uri(target).PathAndQuery;
            }
            int mark = target.IndexOf('?');
            string path = mark < 0 ? target : target.Substring(0, mark);
            NameValueCollection query = ParseQuery(mark < 0 ? "" : target.Substring(mark + 1));
            try
            {
                string body;
                if (path == "/api/getVersion.php")
                {
                    var writer = new LitJson.JsonWriter();
                    writer.WriteObjectStart();
                    writer.WritePropertyName("P"); writer.Write(server.Settings.version);
                    writer.WritePropertyName("D"); writer.Write("");
                    writer.WritePropertyName("M"); writer.Write("");
                    writer.WriteObjectEnd();
                    body = writer.ToString();
                }
                else
                {
                    lock (server.Sync)
                    {
                        body = WebApi.Handle(server, path, query);
                    }
                }
                status = body == null ? 404 : 200;
                return body ?? "Not found: " + path;
            }
            catch (Exception e)
            {
                Console.WriteLine("http error in " + path + ": " + e);
                status = 500;
                return e.Message;
            }
        }

        static NameValueCollection ParseQuery(string query)
        {
            var values = new NameValueCollection();
            foreach (string pair in query.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                values.Add(Unescape(key), Unescape(value));
            }
            return values;
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
