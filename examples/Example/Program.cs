/*
 * Runs a console round trip against a server and then a scheduler layout demo. Main takes the
 * server URL from the first argument, or a local default, and sends two requests: a JSON login
 * POST through HttpHandlerAsync, then a GET of the same URL with a barcode and rack query through
 * HttpCommonAsync. Each reply or error arrives by event, and one ManualResetEventSlim holds Main
 * until that event fires. LayOutDayView then fills a storage, lays out a day view grouped by
 * resource and prints each column's appointments.
 */
using System;
using System.Linq;
using System.Threading;
using AlvaTro;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal.Implementations;

// Round trip against the warehouse server (the stand-in in stubs/WarehouseServer):
// Example.exe http://127.0.0.1:8765/api
static class Program
{
    static void Main(string[] args)
    {
        SystemConfig.ServerUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/api";

        var done = new ManualResetEventSlim();
        var post = new HttpHandlerAsync();
        // The body is read as a welletraResult and its welletra message is printed. This handler
        // and the error handler both set done, so either outcome ends the wait.
        post.ApiResultEvent += body => {
            MessageResult result = JsonManage.JsonToObject<welletraResult>(body).welletra;
            Console.WriteLine("POST LOGIN: msgId={0} messageType={1} result={2} data={3}",
                result.msgId, result.messageType, result.result, JsonManage.objectToJson(result.data));
            done.Set();
        };
        post.ApiRemoteErrEvent += err => { Console.WriteLine("POST failed: " + err); done.Set(); };
        var login = new MessageRequest(MessageType.LOGIN, new { userName = "admin", password = "secret" });
        post.postApi(SystemConfig.ServerUrl, JsonManage.objectToJson(login));
        // Wait gives up after 30 seconds even when neither event fired, so a silent server cannot
        // hang the program. Its return value is ignored.
        done.Wait(TimeSpan.FromSeconds(30));

        // Without this Reset the event would still be set from the POST, and the second Wait would
        // return at once.
        done.Reset();
        var get = new HttpCommonAsync();
        get.ApiResultEvent += body => { Console.WriteLine("GET: " + body); done.Set(); };
        get.ApiErrEvent += err => { Console.WriteLine("GET failed: " + err); done.Set(); };
        get.getApi(SystemConfig.ServerUrl + "?barcode=4711&rack=A1");
        done.Wait(TimeSpan.FromSeconds(30));

        Console.WriteLine("Compile version: " + SystemConfig.GetCompileVersion(SystemCompile.CompileTime));
        LayOutDayView();
    }

    // Part 001: a day view of a SchedulerControl over two days and two resources, laid out by its
    // layout context; prints each column's appointments.
    static void LayOutDayView()
    {
        DateTime monday = new DateTime(2026, 3, 9);
        Resource anna = new Resource(1, "Anna"), ben = new Resource(2, "Ben");
        var storage = new SchedulerStorage();
        storage.Appointments.Add(new AppointmentItem(monday.AddHours(9), TimeSpan.FromHours(1), "Stand-up") { ResourceId = anna.Id });
        storage.Appointments.Add(new AppointmentItem(monday.AddHours(13), TimeSpan.FromHours(2), "Inventory count") { ResourceId = ben.Id });
        storage.Appointments.Add(new AppointmentItem(monday.AddDays(1).AddHours(10), TimeSpan.FromHours(1), "Supplier call") { ResourceId = anna.Id });
        storage.Appointments.Add(new AppointmentItem(monday, TimeSpan.FromDays(2), "Trade fair") { ResourceId = ben.Id, AllDay = true });
        var control = new SchedulerControl { DataStorage = storage };
        var day = new DayView(control) { GroupType = SchedulerGroupType.Resource };
        day.VisibleIntervals = new TimeIntervalCollection { new TimeInterval(monday, TimeSpan.FromDays(1)), new TimeInterval(monday.AddDays(1), TimeSpan.FromDays(1)) };
        day.VisibleResources.AddRange(new[] { anna, ben });
        control.ActiveView = day;
        day.CalculateLayout();
        Console.WriteLine("Day view layout:");
        // False sorts before true, so timed columns print before all-day ones, then by start, then
        // by resource caption. Monday's timed Anna column therefore comes before Ben's. The cast
        // throws if a container's IntervalObject is not an IntervalResource. {2,-5} pads the
        // caption left-aligned to five characters, so Ben prints as "Ben  ".
        foreach (var container in day.LayoutContext.VisibleAppointmentsCache.Values.OrderBy(c => c.Interval.AllDay).ThenBy(c => c.Interval.Start).ThenBy(c => ((IntervalResource)c.IntervalObject).Resource.Caption))
            Console.WriteLine("  {0:ddd dd.MM}{1} {2,-5}: {3}", container.Interval.Start, container.Interval.AllDay ? " all-day" : "        ",
                ((IntervalResource)container.IntervalObject).Resource, string.Join(", ", container.Appointments.Select(a => a.Subject)));
    }
}
