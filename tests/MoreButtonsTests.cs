/*
 * Feeds hand-built appointment layout infos for one week into a month view's final layout
 * calculators. The tests check which rows fit and which go behind a more button, the per-cell
 * hidden counts and maximum positions, and the bounds of the rows that fit. Other tests cover
 * forcing the invisible-row calculation, stretching, and cancellation through the view info's
 * token, using a derived calculator that cancels while it builds. They also cover stretched
 * more-button bounds in a timeline for absolute, relative and right-to-left layouts, hidden counts
 * for appointment auto height, and how a scroll container offsets the visual bounds of the items
 * it holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Drawing.Internal;
using DevExpress.XtraScheduler.Internal;
using Xunit;

// Job S5: "more" buttons, the horizontal final layout and scrolled bounds.
public class MoreButtonsTests
{
    static readonly DateTime Monday = new DateTime(2026, 3, 9);
    static readonly GraphicsCache Cache = new GraphicsCache(Graphics.FromImage(new Bitmap(1, 1)));

    static SingleWeekViewInfo Week()
    {
        // A resource-less week from Monday, split into seven one-day cells 50 px wide, as the
        // bounds assertion below relies on.
        var week = new SingleWeekViewInfo(new TimeInterval(Monday, TimeSpan.FromDays(7)), ResourceEmpty.Resource);
        week.AddCells(TimeSpan.FromDays(1), 50, 100);   // content height 100
        return week;
    }
    static AppointmentLayoutInfo Info(string name, int position, int first, int last)
    {
        return new AppointmentLayoutInfo(new Appointment { Subject = name }) { Position = position, StartCellIndex = first, EndCellIndex = last };
    }
    static AppointmentLayoutInfoCollection Infos()
    {
        // Height 20, offset 1, paddings 1 + 1: rows 0-3 fit, rows 0-2 beside an 18 px more button.
        var infos = new AppointmentLayoutInfoCollection();
        // Cell 0 holds rows 0 to 4 (A to E), and F sits in row 3 of cell 5.
        foreach (var info in new[] { Info("A", 0, 0, 6), Info("B", 1, 0, 1), Info("C", 2, 0, 0), Info("D", 3, 0, 0), Info("E", 4, 0, 0), Info("F", 3, 5, 5) })
            infos.Add(info);
        return infos;
    }
    static AppointmentViewInfoCollection Run(AppointmentFinalLayoutCalculator calculator, SingleWeekViewInfo week)
    {
        // The single week is paired with a fresh set of infos, so each run starts from the same
        // input.
        return calculator.CalculateFinalLayout(new[] { new KeyValuePair<SchedulerViewCellContainer, AppointmentLayoutInfoCollection>(week, Infos()) });
    }
    static string Names(AppointmentViewInfoCollection views)
    {
        // A trailing dash marks a view info flagged as hidden behind a more button; an appointment
        // with no view info does not appear at all.
        return string.Concat(views.Select(v => v.Appointment.Subject + (v.Visibility.InvisibleMoreButton ? "-" : "")));
    }

    [Fact]
    public void S5_rows_past_the_cell_go_behind_a_more_button()
    {
        var viewInfo = (MonthViewInfo)new MonthView(new SchedulerControl()).ViewInfo;
        SingleWeekViewInfo week = Week();
        AppointmentViewInfoCollection views = Run(viewInfo.CreateFinalLayoutCalculator(Cache), week);
        // Rows 0 to 2 fit beside the more button; D still gets a view info but is flagged, and E
        // gets none. Cell 0 hides two items and reports 4 as its largest position, while cells
        // with no hidden items report -1.
        Assert.Equal("ABCD-F", Names(views));
        Assert.Equal(new[] { 2, 0, 0, 0, 0, 0, 0 }, week.InvisibleAppointmentCountByCells);
        Assert.Equal(new double[] { 4, -1, -1, -1, -1, -1, -1 }, week.MaxAppointmentPositionByCells);
        // D's top follows a row pitch of 21 (height 20 plus offset 1): 1 + 3 * 21 = 64, in cell
        // 0's 50 px width.
        Assert.Equal(new Rectangle(0, 1 + 3 * 21, 50, 20), views[3].Bounds);

        // A laid-out month: the second week's cells, and so its appointments, lie in its own band.
        var month = new MonthView(new SchedulerControl()) { VisibleIntervals = new TimeIntervalCollection { new TimeInterval(Monday, TimeSpan.FromDays(14)) } };
        // Only the preliminary layout is computed, which is enough to give the week containers and
        // their cells bounds.
        month.ViewInfo.CalcPreliminaryLayout();
        var second = (SingleWeekViewInfo)month.ViewInfo.PreliminaryLayoutResult.CellContainers[1];
        Assert.All(second.Cells, cell => Assert.True(second.Bounds.Contains(cell.Bounds)));
        Rectangle band = second.Bounds;
        // Every view info of the second week must start vertically within that week's band.
        Assert.All(Run(((MonthViewInfo)month.ViewInfo).CreateFinalLayoutCalculator(Cache), second), view => Assert.InRange(view.Bounds.Top, band.Top, band.Bottom));
    }

    [Fact]
    public void S5_forced_invisible_rows_stretching_and_cancellation()
    {
        var viewInfo = (MonthViewInfo)new MonthView(new SchedulerControl()).ViewInfo;
        var forced = (MonthViewAppointmentFinalLayoutCalculator)viewInfo.CreateFinalLayoutCalculator(Cache);
        // With forcing on, E also gets a view info, no item is flagged, and cell 0 still reports
        // one hidden.
        forced.ForceInvisibleAppointmentCalculation = true;
        SingleWeekViewInfo week = Week();
        Assert.Equal("ABCDEF", Names(Run(forced, week)));
        Assert.Equal(1, week.InvisibleAppointmentCountByCells[0]);

        var stretched = viewInfo.CreateFinalLayoutCalculator(Cache);
        // Stretching in GrowAndShrink mode lets every row fit, so no cell reports hidden items.
        stretched.StretchAppointments = true;
        stretched.StretchAppointmentsMode = StretchAppointmentsMode.GrowAndShrink;
        week = Week();
        Assert.Equal("ABCDEF", Names(Run(stretched, week)));
        Assert.All(week.InvisibleAppointmentCountByCells, c => Assert.Equal(0, c));

        var source = new CancellationTokenSource();
        // The token is set on the view info that the derived calculator is built from.
        viewInfo.CancellationToken = source.Token;
        var built = new List<AppointmentViewInfo>();
        var cancelling = new CancellingCalculator(viewInfo, () => source.Cancel(), built);
        // The first view info built cancels the token; the run returns nothing, and that one view
        // info ends up disposed.
        Assert.Empty(Run(cancelling, Week()));
        Assert.True(Assert.Single(built).IsDisposed);
    }

    /// <summary>
    /// Records each view info it builds and fires the cancel action right after, so cancellation
    /// lands in the middle of a run; it also turns off forced invisible calculation and sets the
    /// vertical spacing to 2.
    /// </summary>
    class CancellingCalculator : HorizontalAppointmentFinalLayoutCalculator
    {
        readonly Action cancel;
        readonly List<AppointmentViewInfo> built;
        public CancellingCalculator(SchedulerViewInfoBase viewInfo, Action cancel, List<AppointmentViewInfo> built) : base(viewInfo, MoreButtonsTests.Cache) { this.cancel = cancel; this.built = built; }
        protected override bool ShouldForceInvisibleAppointmentCalculation => false;
        protected override int AppointmentVerticalInterspacing => 2;
        protected override AppointmentViewInfo CreateAppointmentViewInfo(AppointmentLayoutInfo info, CellContainerLayoutInfo container)
        {
            AppointmentViewInfo view = base.CreateAppointmentViewInfo(info, container);
            built.Add(view);
            cancel();
            return view;
        }
    }

    [Fact]
    public void S5_stretched_more_button_bounds()
    {
        var viewInfo = new TimelineView(new SchedulerControl()).ViewInfo;
        // The container sits at x 100, y 50 with two cells 80 px wide and 60 px high; only the
        // second cell has hidden items, three of them.
        var container = new SchedulerViewCellContainer(new TimeInterval(Monday, TimeSpan.FromDays(2)), ResourceEmpty.Resource) { Bounds = new Rectangle(100, 50, 0, 0) };
        container.AddCells(TimeSpan.FromDays(1), 80, 60);
        container.InvisibleAppointmentCountByCells = new[] { 0, 3 };
        var calculator = new TimelineViewStretchedMoreButtonsCalculator(viewInfo);
        MoreButton button = Assert.Single(calculator.CalculateMoreButtons(container, AppointmentLayoutMode.Absolute));
        // Content 16 wide plus padding 4, at the right edge of the padded cell 183..258; bottom 110 - 16 - 1 - 1.
        Assert.Equal(new Rectangle(238, 92, 20, 16), button.Bounds);
        Assert.Equal(new Rectangle(240, 93, 16, 14), button.ContentBounds);
        // Relative mode keeps the same x and size but moves the top up by the container's y of 50.
        Assert.Equal(new Rectangle(238, 42, 20, 16), calculator.CalculateMoreButtons(container, AppointmentLayoutMode.Relative)[0].Bounds);
        viewInfo.Painter.AppointmentPainter.IsRightToLeft = true;
        // The second cell's right border is set before the right-to-left call; the button then
        // sits at x 185 instead of 238.
        container.Cells[1].RightBorderBounds = new Rectangle(259, 50, 3, 60);
        Assert.Equal(new Rectangle(185, 92, 20, 16), calculator.CalculateMoreButtons(container, AppointmentLayoutMode.Absolute)[0].Bounds);
    }

    [Fact]
    public void S5_auto_height_counts_appointments_outside_the_visible_rows()
    {
        var viewInfo = new TimelineView(new SchedulerControl()).ViewInfo;
        var container = new SchedulerViewCellContainer(new TimeInterval(Monday, TimeSpan.FromDays(3)), ResourceEmpty.Resource);
        container.AddCells(TimeSpan.FromDays(1), 80, 60);
        AppointmentViewInfo Apt(int day, int days, int top) => new AppointmentViewInfo(new Appointment(Monday.AddDays(day), TimeSpan.FromDays(days))) { Bounds = new Rectangle(0, top, 10, 20) };
        // With tops 0, 50, -30 and 10 and a height of 20 against the visible range 0 to 60, cell 0
        // counts the two-day item at 50, cell 1 counts that item and the one at -30, and cell 2's
        // item at 10 fits, giving 1, 2, 0.
        var apts = new[] { Apt(0, 1, 0), Apt(0, 2, 50), Apt(1, 1, -30), Apt(2, 1, 10) };
        var calculator = new TimelineViewScrollContainerMoreButtonsForAppointmentAutoHeightCalculator(viewInfo);
        Assert.Equal(new[] { 1, 2, 0 }, calculator.CalculateHiddenCounts(container, apts, 0, 60));
    }

    [Fact]
    public void S5_visual_bounds_follow_the_scroll_offset()
    {
        // The container's scroll info is scrolled 30 px down.
        var container = new ScrollViewInfoContainer { ScrollInfo = new AllDayAreaScrollContainer(new TimeInterval(Monday, TimeSpan.FromDays(1))) { ScrollPosition = new Point(0, 30) } };
        var item = new BorderObjectViewInfo { Bounds = new Rectangle(5, 100, 10, 20) };
        var other = new BorderObjectViewInfo { Bounds = new Rectangle(5, 100, 10, 20) };
        container.AddRange(new[] { item });
        // An item the container holds is drawn 30 px higher (100 - 30 = 70); an item that was
        // never added keeps its bounds, and with no scroll info no offset applies.
        Assert.Equal(new Rectangle(5, 70, 10, 20), container.GetVisualBounds(item));
        Assert.Equal(other.Bounds, container.GetVisualBounds(other));
        container.ScrollInfo = null;
        Assert.Equal(item.Bounds, container.GetVisualBounds(item));
    }
}
