/*
 * Tests several small scheduler parts in isolation: the tab-order and custom appointment
 * comparers, the deferred-commit tracker, status brushes and colours, the bitmap helper, and the
 * schema, context-item and layout-info collections with their options. Each test builds its own
 * inputs and asserts on the results, so no test depends on another. The View helper wraps an
 * appointment in a view info and keeps a row handle that the sort test reads back to identify each
 * item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.UI;
using Xunit;

// Job S8: comparers, commit tracker, brushes, bitmaps and collections.
public class SmallPartsTests
{
    static readonly DateTime Day = new DateTime(2026, 3, 10);
    /// <summary>
    /// The start is given as a date and time and the length in hours. row becomes RowHandle, which
    /// serves only as a tag for the assertions.
    /// </summary>
    static AppointmentViewInfo View(DateTime start, double hours, object row = null, Appointment pattern = null)
    {
        return new AppointmentViewInfo(new Appointment(start, TimeSpan.FromHours(hours)) { RowHandle = row, RecurrencePattern = pattern });
    }

    [Fact]
    public void S8_tab_order_follows_each_rule()
    {
        var p1 = new Appointment { RowHandle = 1 };
        var p2 = new Appointment { RowHandle = 2 };
        // Worked order for the expected 5,9,9,9,6,7,4,3,2,1: handle 5 spans 30 hours and comes
        // first. Next come the 7:00 handle-9 group, then the 8:00 pair by row handle (6 before 7).
        // At 9:00 the two-hour handle 4 precedes the one-hour handle 3. Last are 10:00 (handle 2)
        // and the next day (handle 1).
        var views = new List<IAppointmentView> {
            View(Day.AddDays(1).AddHours(9), 1, 1),           // later date
            View(Day.AddHours(10), 1, 2),                      // later time
            View(Day.AddHours(9), 1, 3),                       // same start, earlier end
            View(Day.AddHours(9), 2, 4),                       // same start, later end first
            View(Day.AddHours(11), 30, 5),                     // several days: first on its date
            View(Day.AddHours(8), 1, 7), View(Day.AddHours(8), 1, 6),   // row handle order
            View(Day.AddHours(7), 1, 9, p2), View(Day.AddHours(7), 1, 9), View(Day.AddHours(7), 1, 9, p1),
        };
        views.Sort(new AppointmentViewTabOrderComparer());
        Assert.Equal(new object[] { 5, 9, 9, 9, 6, 7, 4, 3, 2, 1 }, views.Select(v => v.Appointment.RowHandle).ToArray());
        // Within the handle-9 group, the view with pattern p1 (row 1) precedes the one with p2
        // (row 2), and the one with no pattern comes last.
        Assert.Equal(new Appointment[] { p1, p2, null }, views.Skip(1).Take(3).Select(v => v.Appointment.RecurrencePattern).ToArray());
    }

    [Fact]
    public void S8_custom_comparer_sorts_by_the_handlers_result()
    {
        var control = new SchedulerControl();
        // The handler compares the second item's subject with the first's, which reverses ordinal
        // order. Sorting b, c, a by its Result therefore gives c, b, a.
        control.CustomAppointmentSort += (s, e) =>
            e.Result = string.Compare(e.AppointmentLayoutInfo2.Appointment.Subject, e.AppointmentLayoutInfo1.Appointment.Subject, StringComparison.Ordinal);
        var infos = new[] { "b", "c", "a" }.Select(s => (IAppointmentLayoutInfo)new AppointmentLayoutInfo(new Appointment { Subject = s })).ToList();
        infos.Sort(new CustomAppointmentComparer(control.ActiveView.ViewInfo));
        Assert.Equal("cba", string.Concat(infos.Select(i => i.Appointment.Subject)));
    }

    [Fact]
    public void S8_tracker_commits_only_after_the_last_End()
    {
        // Two Begin calls on the same appointment return one state and nest. A commit made inside
        // the nesting becomes visible only after the second End. Only the original-interval flag
        // is set, not the pattern one. Once both Ends have run, Begin creates a fresh state with
        // nothing committed.
        var tracker = new AppointmentPropertyDeferredCommitState.Tracker();
        var apt = new Appointment();
        var state = tracker.Begin(apt);
        Assert.Same(state, tracker.Begin(apt));
        state.CommitOriginalInterval();
        tracker.End(apt);
        Assert.False(state.CanCommitOriginalInterval);
        tracker.End(apt);
        Assert.True(state.CanCommitOriginalInterval);
        Assert.False(state.CanCommitPatternOriginalInterval);
        var fresh = tracker.Begin(apt);
        Assert.NotSame(state, fresh);
        Assert.False(fresh.CanCommitOriginalInterval);
    }

    [Fact]
    public void S8_brushes_per_status_and_their_colours()
    {
        // Tentative yields a HatchBrush whose foreground is the given colour, and that colour can
        // be read back from the brush.
        var hatch = (HatchBrush)SchedulerBrushHelper.GetBrushFromAppointmentStatusType(AppointmentStatusType.Tentative, Color.Red);
        Assert.Equal(Color.Red.ToArgb(), hatch.ForegroundColor.ToArgb());
        Assert.Equal(Color.Red.ToArgb(), SchedulerBrushHelper.GetColorFromAppointmentStatusType(AppointmentStatusType.Tentative, hatch).ToArgb());
        var elsewhere = SchedulerBrushHelper.GetBrushFromAppointmentStatusType(AppointmentStatusType.WorkingElsewhere, Color.Blue);
        Assert.Equal(Color.Blue.ToArgb(), SchedulerBrushHelper.GetColorFromAppointmentStatusType(AppointmentStatusType.WorkingElsewhere, elsewhere).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), SchedulerBrushHelper.GetColor(elsewhere).ToArgb());
        // For Busy, GetColor returns the given colour. Asking for the Busy colour from a hatch
        // brush yields White instead.
        var busy = SchedulerBrushHelper.GetBrushFromAppointmentStatusType(AppointmentStatusType.Busy, Color.Green);
        Assert.Equal(Color.Green, SchedulerBrushHelper.GetColor(busy));
        Assert.Equal(Color.White, SchedulerBrushHelper.GetColorFromAppointmentStatusType(AppointmentStatusType.Busy, hatch));

        // Busy cells use the given colour at alpha 60. OutOfOffice ignores the given colour and
        // uses the default status colour at alpha 15, and Tentative is textured.
        Assert.Equal(Color.FromArgb(60, Color.Green), ((SolidBrush)SchedulerBrushHelper.GetCellBrushByStatusType(AppointmentStatusType.Busy, Color.Green)).Color);
        Assert.Equal(Color.FromArgb(15, AppointmentStatusCollection.GetDefaultStatusColor(AppointmentStatusType.OutOfOffice)),
            ((SolidBrush)SchedulerBrushHelper.GetCellBrushByStatusType(AppointmentStatusType.OutOfOffice, Color.Green)).Color);
        Assert.IsType<TextureBrush>(SchedulerBrushHelper.GetCellBrushByStatusType(AppointmentStatusType.Tentative, Color.Green));
        // Timeline brushes take no colour argument: WorkingElsewhere is textured and the other
        // statuses checked here are solid with fixed RGB values.
        Assert.IsType<TextureBrush>(SchedulerBrushHelper.GetTimelineBrushByStatusType(AppointmentStatusType.WorkingElsewhere));
        Assert.Equal(Color.FromArgb(153, 0, 153), ((SolidBrush)SchedulerBrushHelper.GetTimelineBrushByStatusType(AppointmentStatusType.OutOfOffice)).Color);
        Assert.Equal(Color.FromArgb(66, 66, 234), ((SolidBrush)SchedulerBrushHelper.GetTimelineBrushByStatusType(AppointmentStatusType.Free)).Color);
        Assert.Equal(Color.FromArgb(164, 165, 222), SchedulerBrushHelper.GetTimelineCellBorderColorByStatusType(AppointmentStatusType.Tentative));
        Assert.Equal(Color.FromArgb(53, 53, 219), SchedulerBrushHelper.GetTimelineCellBorderColorByStatusType(AppointmentStatusType.Busy));
    }

    [Fact]
    public void S8_bitmap_is_filled_inside_a_black_frame()
    {
        // In the 6 by 4 bitmap the corners (0,0) and (5,3) and the edge points (3,0) and (0,2) are
        // black, while the interior (2,2) carries the brush colour.
        using (Bitmap b = UserInterfaceObjectWinHelper.CreateBitmap(new UserInterfaceObjectWin(new SolidBrush(Color.Red)), 6, 4))
        {
            foreach (var p in new[] { new Point(0, 0), new Point(5, 3), new Point(3, 0), new Point(0, 2) })
                Assert.Equal(Color.Black.ToArgb(), b.GetPixel(p.X, p.Y).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), b.GetPixel(2, 2).ToArgb());
        }
        // Without a brush, the interior stays fully transparent.
        using (Bitmap b = UserInterfaceObjectWinHelper.CreateBitmap(new UserInterfaceObjectWin(null), 5, 5))
            Assert.Equal(0, b.GetPixel(2, 2).A);
    }

    [Fact]
    public void S8_schemas_collections_and_options()
    {
        var schemas = new SchedulerColorSchemaCollection();
        var red1 = new SchedulerColorSchema(Color.Red);
        var red2 = new SchedulerColorSchema(Color.Red);
        var blue = new SchedulerColorSchema(Color.Blue);
        schemas.Add(red1); schemas.Add(blue);
        // The object overload returns the new item's position, 2.
        Assert.Equal(2, schemas.Add((object)red2));
        // With two red schemas, index 1 yields the later one and index 2 the earlier one. A single
        // blue schema is returned for index 0.
        Assert.Same(red2, schemas.GetSchema(Color.Red, 1));
        Assert.Same(red1, schemas.GetSchema(Color.Red, 2));
        Assert.Same(blue, schemas.GetSchema(Color.Blue, 0));

        var items = new SchedulerContextItemCollection();
        // Adding through the base ContextItem overload returns 0 but stores nothing. The typed
        // overloads store the items and return positions 0 and 1.
        Assert.Equal(0, items.Add((DevExpress.Utils.ContextItem)new SchedulerContextButton()));
        Assert.Empty(items);
        Assert.Equal(0, items.Add(new SchedulerContextButton()));
        Assert.Equal(1, items.Add(new SchedulerCheckContextButton()));
        Assert.Equal(2, items.Count);

        var options = new SchedulerContextItemCollectionOptions();
        var changes = new List<string>();
        // Each entry records the property name and its old and new values. Setting KeepInView to
        // its current value, true, adds nothing, so only the switch to false is logged.
        options.Changed += (s, e) => changes.Add(e.Name + ":" + e.OldValue + ">" + e.NewValue);
        Assert.True(options.KeepInView);
        options.KeepInView = true;
        options.KeepInView = false;
        Assert.Equal(new[] { "KeepInView:True>False" }, changes);
        // Clone carries the false value over.
        var copy = (SchedulerContextItemCollectionOptions)options.Clone();
        Assert.False(copy.KeepInView);
        var target = new SchedulerContextItemCollectionOptions();
        target.Changed += (s, e) => changes.Add("assign");
        // Assign copies the false value into a fresh target without raising the target's Changed,
        // so the log keeps its single entry.
        target.Assign(options);
        Assert.False(target.KeepInView);
        Assert.Single(changes);
    }

    [Fact]
    public void S8_layout_info_collection_refuses_duplicates_and_replaces_in_place()
    {
        var infos = new AppointmentLayoutInfoCollection();
        var a = new AppointmentLayoutInfo(new Appointment());
        var b = new AppointmentLayoutInfo(new Appointment());
        // Add returns the new index, and -1 when the same instance is added again.
        Assert.Equal(0, infos.Add(a));
        Assert.Equal(-1, infos.Add(a));
        infos.Add(new AppointmentLayoutInfo(new Appointment()));
        // Replace swaps the item in place: the count stays 2 and the replaced item is gone.
        infos.Replace(0, b);
        Assert.Same(b, infos[0]);
        Assert.Equal(2, infos.Count);
        Assert.DoesNotContain(a, infos);
    }
}
