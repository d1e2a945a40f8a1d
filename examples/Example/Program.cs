using System;
using System.Threading;
using AlvaTro;

// Round trip against the warehouse server (the stand-in in stubs/WarehouseServer):
// Example.exe http://127.0.0.1:8765/api
static class Program
{
    static void Main(string[] args)
    {
        SystemConfig.ServerUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/api";

        var done = new ManualResetEventSlim();
        var post = new HttpHandlerAsync();
        post.ApiResultEvent += body => {
            MessageResult result = JsonManage.JsonToObject<welletraResult>(body).welletra;
            Console.WriteLine("POST LOGIN: msgId={0} messageType={1} result={2} data={3}",
                result.msgId, result.messageType, result.result, JsonManage.objectToJson(result.data));
            done.Set();
        };
        post.ApiRemoteErrEvent += err => { Console.WriteLine("POST failed: " + err); done.Set(); };
        var login = new MessageRequest(MessageType.LOGIN, new { userName = "admin", password = "secret" });
        post.postApi(SystemConfig.ServerUrl, JsonManage.objectToJson(login));
        done.Wait(TimeSpan.FromSeconds(30));

        done.Reset();
        var get = new HttpCommonAsync();
        get.ApiResultEvent += body => { Console.WriteLine("GET: " + body); done.Set(); };
        get.ApiErrEvent += err => { Console.WriteLine("GET failed: " + err); done.Set(); };
        get.getApi(SystemConfig.ServerUrl + "?barcode=4711&rack=A1");
        done.Wait(TimeSpan.FromSeconds(30));

        Console.WriteLine("Compile version: " + SystemConfig.GetCompileVersion(SystemCompile.CompileTime));
    }
}
