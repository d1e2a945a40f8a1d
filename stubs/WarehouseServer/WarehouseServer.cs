// Stand-in for the warehouse server that part 002 talks to (outside code, not rebuilt): a plain
// HttpListener on 127.0.0.1, written from the client's calls. Start: WarehouseServer.exe PORT.
// POST /api with a MessageRequest body -> {"welletra":{msgId, messageType, result "0", data}}
// GET  /api?...                       -> {"path":..., "query":{...}} computed from the request
// any other path                      -> 404 with a JSON body naming the path
// a POST whose body is not JSON       -> 400 with an empty body (Content-Length: 0)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WarehouseServerStub
{
    public class WarehouseServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public WarehouseServer(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port + "/api";

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            string body;
            HttpListenerRequest request = context.Request;
            try
            {
                if (request.Url.AbsolutePath != "/api")
                {
                    status = 404;
                    body = Error("unknown path " + request.Url.AbsolutePath);
                }
                else if (request.HttpMethod == "POST")
                {
                    string text;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        text = reader.ReadToEnd();
                    JObject message = JObject.Parse(text);
                    var reply = new JObject
                    {
                        ["msgId"] = message["msgId"],
                        ["messageType"] = message["messageType"],
                        ["result"] = "0",
                        ["data"] = message["data"],
                    };
                    body = new JObject { ["welletra"] = reply }.ToString(Formatting.None);
                }
                else
                {
                    var query = new JObject();
                    foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
                        query[key] = request.QueryString[key];
                    body = new JObject { ["path"] = request.Url.AbsolutePath, ["query"] = query }.ToString(Formatting.None);
                }
            }
            catch (JsonException)
            {
                status = 400;
                body = "";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException || e is IOException)
            {
                // The client went away before the reply.
            }
        }

        static string Error(string message)
        {
            return new JObject { ["error"] = message }.ToString(Formatting.None);
        }

        public void Dispose()
        {
            listener.Close();
        }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            using (var server = new WarehouseServer(port))
            {
                server.Start();
                Console.WriteLine("warehouse stand-in listening on " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
