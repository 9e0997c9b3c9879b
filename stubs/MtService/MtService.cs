// Stand-in for the online MT service, which cannot be reached here. It translates word by word
// from glossary.txt beside it, keeps markup where it stands and HTML-encodes the text, as a
// markup-keeping service does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;

namespace WeldaTo
{
    /// <summary>
    /// Answers POST /mt/{organization}/translate and /mt/{organization}/get_can_translate on
    /// 127.0.0.1 with <c>{"data":[...]}</c>, one translation per segment.
    /// </summary>
    public class MtService
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly TextWriter _log;
        private readonly Dictionary<string, string> _glossary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _pairs = new HashSet<string>();

        private MtService(int port, TextWriter log)
        {
            _log = log;
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "glossary.txt")))
            {
                string[] fields = line.Split(' ');
                if (fields.Length == 4)
                {
                    _glossary[fields[0] + " " + fields[1] + " " + fields[2]] = fields[3];
                    _pairs.Add(fields[0] + " " + fields[1]);
                }
            }

            Url = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Url + "/");
        }

        /// <summary>
        /// Gets the base address the service answers on.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// Runs the service until it is stopped: the port is the first argument.
        /// </summary>
        public static void Main(string[] args)
        {
            MtService service = Start(int.Parse(args[0]), Console.Out);
            Console.WriteLine("MT service stand-in on " + service.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts the service on the port (0: a free one) and answers in the background, writing one
        /// line per request to the log.
        /// </summary>
        public static MtService Start(int port, TextWriter log)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            MtService service = new MtService(port, log);
            service._listener.Start();
            new Thread(service.Listen) { IsBackground = true }.Start();
            return service;
        }

        private void Listen()
        {
            while (true)
            {
                Answer(_listener.GetContext());
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string[] path = context.Request.Url.AbsolutePath.Split('/');
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string reply = "";
            context.Response.StatusCode = 404;
            if (context.Request.HttpMethod == "POST" && path.Length == 4 && path[1] == "mt"
                && (path[3] == "translate" || path[3] == "get_can_translate"))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                Dictionary<string, object> request = (Dictionary<string, object>)serializer.DeserializeObject(body);
                string pair = request["source"] + " " + request["target"];
                object[] segments = (object[])request["Segments"];
                List<string> data = new List<string>();
                if (_pairs.Contains(pair))
                {
                    data.AddRange(segments.Select(segment => Translate(pair, (string)segment)));
                }

                context.Response.StatusCode = 200;
                reply = serializer.Serialize(new Dictionary<string, object> { { "data", data } });
                body = request["organization"] + " " + request["engine"] + " " + pair + ": " + string.Join(" | ", segments);
            }

            _log.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body + " -> " + context.Response.StatusCode);
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Translates each word the glossary holds, keeps the others and the markup, and encodes the
        /// text's HTML characters.
        /// </summary>
        private string Translate(string pair, string segment)
        {
            return string.Concat(Regex.Split(segment, "(<[^>]*>)").Select(part => part.StartsWith("<")
                ? part
                : WebUtility.HtmlEncode(Regex.Replace(part, @"\w+", word => TranslateWord(pair, word.Value)))));
        }

        private string TranslateWord(string pair, string word)
        {
            string translation;
            if (!_glossary.TryGetValue(pair + " " + word, out translation))
            {
                return word;
            }

            return char.IsUpper(word[0]) ? char.ToUpper(translation[0]) + translation.Substring(1) : translation;
        }
    }
}
