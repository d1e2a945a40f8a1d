/*
 * Builds a SchedulerControl with six appointments spread over two resources and two weeks, then
 * lays out day, week, month, month print, timeline and agenda views over chosen intervals. The
 * view's VisibleAppointmentsCache is flattened into one string, so each assertion shows which
 * appointments landed in which interval and resource, and in what order. Further tests cover the
 * DayView all-day area, Date grouping in WeekView, the month print view dropping days outside its
 * month, and how AppointmentComparer changes the ordering. The last test checks how the cache
 * behaves when the layout is recalculated with unchanged or moved intervals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Printing;
using Xunit;

// Job S3: which appointments each interval and resource of a view holds.
public class LayoutContextTests
{
    /// <summary>
    /// 9 March 2026 is a Monday; every appointment is placed by day offsets from it.
    /// </summary>
    static readonly DateTime Monday = new DateTime(2026, 3, 9);
    static readonly Resource R1 = new Resource(1, "R1"), R2 = new Resource(2, "R2");

    static SchedulerControl Control()
    {
        var storage = new SchedulerStorage();
        // Start is Monday plus the day and hour offsets, length is in hours, and the appointment
        // is linked to its resource by Id.
        void Add(string subject, int day, double hour, double hours, Resource r) =>
            storage.Appointments.Add(new AppointmentItem(Monday.AddDays(day).AddHours(hour), TimeSpan.FromHours(hours), subject) { ResourceId = r.Id });
        Add("a", 0, 9, 1, R1);
        Add("b", 0, 11, 1, R2);
        Add("c", 1, 9, 1, R1);
        // "long" starts Monday at 14:00 and runs 48 hours to Wednesday at 14:00, so it touches 9,
        // 10 and 11 March.
        Add("long", 0, 14, 48, R1);
        // "out" falls on the following Monday, 16 March, outside any one-week range.
        Add("out", 7, 9, 1, R1);
        Add("d", 2, 8, 1, R2);
        return new SchedulerControl { DataStorage = storage };
    }
    /// <summary>
    /// Visible intervals are consecutive whole days from Monday, e.g. days = 3 gives 9, 10 and 11
    /// March. Both resources are visible, and the view is made active before CalculateLayout.
    /// </summary>
    static T View<T>(SchedulerControl control, Func<SchedulerControl, T> create, int days, SchedulerGroupType group = SchedulerGroupType.Resource) where T : SchedulerViewBase
    {
        T view = create(control);
        view.VisibleIntervals = new TimeIntervalCollection(Enumerable.Range(0, days).Select(d => new TimeInterval(Monday.AddDays(d), TimeSpan.FromDays(1))));
        view.VisibleResources.AddRange(new[] { R1, R2 });
        view.GroupType = group;
        control.ActiveView = view;
        view.CalculateLayout();
        return view;
    }
    /// <summary>"first day-last day resource[ all day]: subjects" for every filled interval.</summary>
    static string Layout(SchedulerViewBase view)
    {
        // Sorting by the all-day flag, start and resource caption makes the output independent of
        // the cache's own order. The end is printed one tick earlier so a day ending at midnight
        // shows as that same day, e.g. 9 to 10 March prints 09-09. Appointment order inside each
        // entry is kept as the cache holds it.
        return string.Join("; ", view.LayoutContext.VisibleAppointmentsCache.Values
            .OrderBy(c => c.Interval.AllDay).ThenBy(c => c.Interval.Start).ThenBy(c => ((IntervalResource)c.IntervalObject).Resource?.Caption)
            .Select(c => string.Format("{0:dd}-{1:dd} {2}{3}: {4}", c.Interval.Start, c.Interval.End.AddTicks(-1), ((IntervalResource)c.IntervalObject).Resource,
                c.Interval.AllDay ? " all day" : "", string.Concat(c.Appointments.Select(a => a.Subject + " ")).TrimEnd())));
    }

    [Fact]
    public void S3_day_view_columns_and_all_day_area()
    {
        DayView day = View(Control(), c => new DayView(c), 3);
        // In DayView the 48-hour appointment goes only to the all-day area, one all-day interval
        // per resource spanning the three days.
        Assert.Equal("09-09 R1: a; 09-09 R2: b; 10-10 R1: c; 10-10 R2: ; 11-11 R1: ; 11-11 R2: d; 09-11 R1 all day: long; 09-11 R2 all day: ", Layout(day));
    }

    [Fact]
    public void S3_each_view_holds_the_appointments_of_its_intervals_and_resources()
    {
        DayView atCells = View(Control(), c => new DayView(c) { ShowAllAppointmentsAtTimeCells = true }, 3);
        // With ShowAllAppointmentsAtTimeCells, "long" appears in each day column it crosses, and
        // no all-day entries are produced.
        Assert.Equal("09-09 R1: a long; 09-09 R2: b; 10-10 R1: long c; 10-10 R2: ; 11-11 R1: long; 11-11 R2: d", Layout(atCells));
        Assert.Equal("09-15 R1: a long c; 09-15 R2: b d", Layout(View(Control(), c => new WeekView(c), 7)));
        // Month views over 14 days form two week intervals, and "out" lands in the second. The
        // expected order puts "long" first here but after "a" in the week and timeline views.
        Assert.Equal("09-15 R1: long a c; 09-15 R2: b d; 16-22 R1: out; 16-22 R2: ", Layout(View(Control(), c => new MonthView(c), 14)));
        Assert.Equal("09-15 R1: long a c; 09-15 R2: b d; 16-22 R1: out; 16-22 R2: ", Layout(View(Control(), c => new MonthPrintView(c), 14)));
        Assert.Equal("09-15 R1: a long c; 09-15 R2: b d", Layout(View(Control(), c => new TimelineView(c), 7)));
        // Agenda intervals carry no resource, so all appointments of a day share one entry.
        Assert.Equal("09-09 (none): a b long; 10-10 (none): long c; 11-11 (none): long d", Layout(View(Control(), c => new AgendaView(c), 3)));
    }

    [Fact]
    public void S3_month_print_view_leaves_out_the_days_of_other_months()
    {
        SchedulerControl Month()
        {
            var storage = new SchedulerStorage();
            storage.Appointments.Add(new AppointmentItem(new DateTime(2025, 5, 28, 9, 0, 0), TimeSpan.FromHours(1), "May"));
            storage.Appointments.Add(new AppointmentItem(new DateTime(2025, 6, 2, 9, 0, 0), TimeSpan.FromHours(1), "June"));
            return new SchedulerControl { DataStorage = storage };
        }
        string Weeks(MonthView view)
        {
            // 42 days from Monday 26 May 2025 give six week rows, through 6 July.
            view.VisibleIntervals = new TimeIntervalCollection { new TimeInterval(new DateTime(2025, 5, 26), TimeSpan.FromDays(42)) };
            view.CalculateLayout();
            return Layout(view);
        }
        // MonthView keeps the neighbouring months' days, so "May" on 28 May is held.
        // MonthPrintView trims the first and last rows to 1 and 30 June and drops "May".
        Assert.Equal("26-01 (none): May; 02-08 (none): June; 09-15 (none): ; 16-22 (none): ; 23-29 (none): ; 30-06 (none): ", Weeks(new MonthView(Month())));
        Assert.Equal("01-01 (none): ; 02-08 (none): June; 09-15 (none): ; 16-22 (none): ; 23-29 (none): ; 30-30 (none): ", Weeks(new MonthPrintView(Month())));
    }

    [Fact]
    public void S3_week_grouped_by_date_splits_after_sunday()
    {
        // A Monday-to-Sunday week grouped by date stays one part per resource.
        Assert.Equal("09-15 R1: a long c; 09-15 R2: b d", Layout(View(Control(), c => new WeekView(c), 7, SchedulerGroupType.Date)));
        SchedulerControl control = Control();
        var week = new WeekView(control) { GroupType = SchedulerGroupType.Date };
        // Starting on Sunday 8 March, the week is split after that Sunday: the 8th alone, then the
        // 9th to the 14th.
        week.VisibleIntervals = new TimeIntervalCollection { new TimeInterval(Monday.AddDays(-1), TimeSpan.FromDays(7)) };
        week.VisibleResources.AddRange(new[] { R1, R2 });
        week.CalculateLayout();
        Assert.Equal("08-08 R1: ; 08-08 R2: ; 09-14 R1: a long c; 09-14 R2: b d", Layout(week));
        // A range with no Sunday is one part per resource.
        string noSunday = Layout(View(Control(), c => new WeekView(c), 5, SchedulerGroupType.Date));
        // Only the text before each colon is compared, so the subjects are ignored.
        Assert.Equal(new[] { "09-13 R1", "09-13 R2" }, noSunday.Split(';').Select(part => part.Split(':')[0].Trim()));
    }

    [Fact]
    public void S3_order_follows_the_comparer_then_storage_position_and_an_external_comparer_wins()
    {
        SchedulerControl control = Control();
        // Two identical one-hour items at 9:00 are added as y then x, followed by a two-hour one
        // with the same start.
        foreach (string subject in new[] { "y", "x" })
            control.DataStorage.Appointments.Add(new AppointmentItem(Monday.AddHours(9), TimeSpan.FromHours(1), subject) { ResourceId = R1.Id });
        control.DataStorage.Appointments.Add(new AppointmentItem(Monday.AddHours(9), TimeSpan.FromHours(2), "longer") { ResourceId = R1.Id });
        // By default the longer item comes first, and "a", "y", "x" keep their storage order
        // because all three start and end alike.
        Assert.StartsWith("09-09 R1: longer a y x;", Layout(View(control, c => new DayView(c), 1)));
        // An ordinal subject comparer replaces that order entirely.
        control.AppointmentComparer = Comparer<Appointment>.Create((p, q) => string.CompareOrdinal(p.Subject, q.Subject));
        Assert.StartsWith("09-09 R1: a longer x y;", Layout(View(control, c => new DayView(c), 1)));
    }

    [Fact]
    public void S3_cached_intervals_are_reused_and_cleaned_up_when_the_view_moves()
    {
        SchedulerControl control = Control();
        DayView day = View(control, c => new DayView(c), 1);
        string first = Layout(day);
        // The new appointment does not show after recalculating with the same interval: the cached
        // entries are reused as they were.
        control.DataStorage.Appointments.Add(new AppointmentItem(Monday.AddHours(10), TimeSpan.FromHours(1), "late") { ResourceId = R1.Id });
        day.CalculateLayout();
        Assert.Equal(first, Layout(day));
        // Moving to Tuesday rebuilds the cache for that day only; Monday's entries are gone, and
        // "long" now sits in Tuesday's all-day area.
        day.VisibleIntervals = new TimeIntervalCollection { new TimeInterval(Monday.AddDays(1), TimeSpan.FromDays(1)) };
        day.CalculateLayout();
        Assert.Equal("10-10 R1: c; 10-10 R2: ; 10-10 R1 all day: long; 10-10 R2 all day: ", Layout(day));
    }
}
