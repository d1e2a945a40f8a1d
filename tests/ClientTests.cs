/*
 * Runs xUnit tests of the client helpers against a WarehouseServer that ServerFixture starts once
 * on a free loopback port and shares with every ClientTests test through IClassFixture. The server
 * echoes msgId, messageType and data of a POSTed message inside a "welletra" object and answers a
 * GET with its path and query, so each test can predict the exact reply. Synchronous tests call
 * HttpClient.Post and inspect the returned text. Event tests subscribe to HttpHandlerAsync or
 * HttpCommonAsync and block in Wait until a success or error callback fires. One test runs its own
 * HttpListener to send chunked gzip replies.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlvaTro;
using AlvaTro.Packet;
using WarehouseServerStub;
using Xunit;

public class ServerFixture : IDisposable
{
    public WarehouseServer Server { get; }
    public ServerFixture()
    {
        Server = new WarehouseServer(FreePort());
        Server.Start();
    }
    /// <summary>
    /// Binding to port 0 lets the OS choose an unused port. The listener is stopped before
    /// returning, so the tests also use this as an address where nothing listens.
    /// </summary>
    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
    public void Dispose() => Server.Dispose();
}

public class ClientTests : IClassFixture<ServerFixture>
{
    readonly string url;
    public ClientTests(ServerFixture fixture) { url = fixture.Server.Url; }

    /// <summary>
    /// start is handed a success and an error callback. Each records its argument with an "ok:" or
    /// "err:" prefix and releases the wait, so the result shows which event fired. The test fails
    /// if neither fires within 30 seconds.
    /// </summary>
    static string Wait(Action<Action<string>, Action<string>> start)
    {
        string got = null;
        var done = new ManualResetEventSlim();
        start(s => { got = "ok:" + s; done.Set(); }, s => { got = "err:" + s; done.Set(); });
        Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
        return got;
    }

    [Fact]
    public void C1_Post_returns_the_servers_reply()
    {
        // The server copies msgId and messageType into its reply, so the equality checks show the
        // reply was read out of the welletra envelope.
        var request = new MessageRequest(MessageType.TEST, new { n = 1 });
        string reply = HttpClient.Post(url, JsonManage.objectToJson(request));
        MessageResult result = JsonManage.JsonToObject<welletraResult>(reply).welletra;
        Assert.Equal(request.msgId, result.msgId);
        Assert.Equal(MessageType.TEST, result.messageType);
    }

    [Fact]
    public void C1_Post_failures_start_with_minus_66()
    {
        // The freshly freed port refuses the connection and the empty URL cannot be used, and both
        // calls are expected to give text starting with "-66".
        Assert.StartsWith("-66", HttpClient.Post("http://127.0.0.1:" + ServerFixture.FreePort() + "/api", "{}"));
        Assert.StartsWith("-66", HttpClient.Post(""));
        // A reply with an error status still carries its body, which Post returns.
        Assert.Contains("unknown path", HttpClient.Post(url.Replace("/api", "/nowhere"), "{}"));
    }

    [Fact]
    public void C1_Post_reads_chunked_gzip_replies_and_releases_each_connection()
    {
        // A server that sends every reply chunked (no Content-Length): /gzip a gzip body, any
        // other path a 500 with an empty body.
        string prefix = "http://127.0.0.1:" + ServerFixture.FreePort() + "/";
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    // Chunked sending means no Content-Length header, so the client must read the
                    // body to its end.
                    context.Response.SendChunked = true;
                    if (context.Request.Url.AbsolutePath == "/gzip")
                    {
                        context.Response.AddHeader("Content-Encoding", "gzip");
                        byte[] body = Encoding.UTF8.GetBytes("{\"result\":\"0\"}");
                        // leaveOpen is true, so disposing the GZipStream writes the gzip trailer
                        // without closing the response, and Close below then ends it.
                        using (var gzip = new GZipStream(context.Response.OutputStream, CompressionMode.Compress, true))
                            gzip.Write(body, 0, body.Length);
                    }
                    else
                        context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            // Three replies in a row: each gives its connection back, or the per-host limit
            // holds up the third.
            var posts = Task.Run(() => { for (int i = 0; i < 3; i++) Assert.Equal("{\"result\":\"0\"}", HttpClient.Post(prefix + "gzip", "{}")); });
            // The posts run on a task so that a connection never given back shows up as this
            // 20-second timeout rather than as a hung test.
            Assert.True(posts.Wait(TimeSpan.FromSeconds(20)));
            // "/empty" gets a 500 with an empty body, and the whole result is expected to be
            // exactly "-66".
            Assert.Equal("-66", HttpClient.Post(prefix + "empty", "{}"));
        }
    }

    [Fact]
    public void C2_postApi_raises_ApiResultEvent()
    {
        var h = new HttpHandlerAsync();
        string got = Wait((ok, err) => { h.ApiResultEvent += ok; h.ApiRemoteErrEvent += err; h.postApi(url, JsonManage.objectToJson(new MessageRequest(MessageType.LOGIN))); });
        Assert.StartsWith("ok:{\"welletra\":", got);
    }

    [Fact]
    public void C2_an_error_status_without_body_raises_ApiRemoteErrEvent()
    {
        var h = new HttpHandlerAsync();
        // "not json" makes the server's parse fail, so it answers 400 with Content-Length 0. The
        // error event is expected to carry "-66".
        string got = Wait((ok, err) => { h.ApiResultEvent += ok; h.ApiRemoteErrEvent += err; h.postApi(url, "not json"); });
        Assert.Equal("err:-66", got);
    }

    [Fact]
    public void C3_getApi_raises_ApiResultEvent_with_the_body()
    {
        var h = new HttpCommonAsync();
        // The server turns "?rack=A1" into {"path":"/api","query":{"rack":"A1"}}, so the whole
        // body can be compared.
        string got = Wait((ok, err) => { h.ApiResultEvent += ok; h.ApiErrEvent += err; h.getApi(url + "?rack=A1"); });
        Assert.Equal("ok:{\"path\":\"/api\",\"query\":{\"rack\":\"A1\"}}", got);
    }

    [Fact]
    public void C3_errors_raise_ApiErrEvent_with_the_message()
    {
        var h = new HttpCommonAsync();
        // "/nowhere" gets a 404, and the error text is expected to mention that status.
        string got = Wait((ok, err) => { h.ApiResultEvent += ok; h.ApiErrEvent += err; h.getApi(url.Replace("/api", "/nowhere")); });
        Assert.StartsWith("err:", got);
        Assert.Contains("404", got);
        // A fresh instance is built inside start, so only the new handlers are attached for the
        // call to the closed port.
        got = Wait((ok, err) => { h = new HttpCommonAsync(); h.ApiResultEvent += ok; h.ApiErrEvent += err; h.getApi("http://127.0.0.1:" + ServerFixture.FreePort() + "/api"); });
        Assert.StartsWith("err:", got);
    }

    [Fact]
    public void C4_envelopes_carry_type_and_fresh_id_and_convert_their_data()
    {
        var a = new MessageRequest(MessageType.SYSTEM);
        var b = new MessageRequest(MessageType.SYSTEM);
        // Two envelopes of the same type must not share an id.
        Assert.NotEqual(a.msgId, b.msgId);
        Assert.Contains("\"messageType\":\"SYSTEM\"", JsonManage.objectToJson(a));

        var license = new SystemLicenseItem { companyName = "ACME", authorizedAPIs = new List<string> { "LOGIN" } };
        // The server returns data unchanged, so ToObject has to rebuild the same license from the
        // reply.
        string reply = HttpClient.Post(url, JsonManage.objectToJson(new MessageRequest(MessageType.SYSTEM, license)));
        MessageResult result = JsonManage.JsonToObject<welletraResult>(reply).welletra;
        Assert.Equal("0", result.result);
        SystemLicenseItem item = result.ToObject<SystemLicenseItem>();
        Assert.Equal("ACME", item.companyName);
        Assert.Equal(new[] { "LOGIN" }, item.authorizedAPIs);

        reply = HttpClient.Post(url, JsonManage.objectToJson(new MessageRequest(MessageType.SYSTEM, new[] { 3, 4 })));
        // Array data is expected to convert back through ToList<int>.
        Assert.Equal(new List<int> { 3, 4 }, JsonManage.JsonToObject<welletraResult>(reply).welletra.ToList<int>());
    }

    [Fact]
    public void C5_compile_version()
    {
        // The expected value keeps the date and time digits down to the second. For example,
        // "2022/10/11 Tue x 14:41:04.20" gives "20221011144104", dropping the weekday and the
        // hundredths. A date with no time gives "9999".
        Assert.Equal("20221011144104", SystemConfig.GetCompileVersion(SystemCompile.CompileTime));
        Assert.Equal("20221011144104", SystemConfig.GetCompileVersion("2022/10/11 Tue x 14:41:04.20"));
        Assert.Equal("9999", SystemConfig.GetCompileVersion("2022/10/11"));
    }
}
