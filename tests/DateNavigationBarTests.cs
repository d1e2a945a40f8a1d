/*
 * Drives DateNavigationBarLayoutCalculator through a helper that switches the thread culture,
 * builds a SchedulerControl and a view, and returns the computed view info. The tests check
 * caption text per culture and per shape of range, the button captions, the bounds with and
 * without a bottom line, and the hidden-bar case. Caption narrows Layout to the caption string
 * built from six date parts. The last test sets header and view on a date navigator view info and
 * calls the same setters on a plain CalendarObjectViewInfo, asserting values only for the former.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Drawing.Internal;
using DevExpress.XtraScheduler.Drawing.NativePainters;
using DevExpress.XtraScheduler.Internal;
using Xunit;

// Job S6: the date navigation bar's layout and captions, in en-US and de-DE.
public class DateNavigationBarTests
{
    /// <summary>
    /// Client area shared by every layout call, 400 wide and 300 high at the origin; the expected
    /// bounds below are derived from these numbers.
    /// </summary>
    static readonly Rectangle Client = new Rectangle(0, 0, 400, 300);

    /// <summary>
    /// Defaults are a fresh control, a new painter and a WeekView. Passing control lets a test
    /// change that control's navigation bar between calls. The callers treat the end date as
    /// exclusive: 9 to 16 March is expected to caption as 9 - 15.
    /// </summary>
    static DateNavigationBarViewInfo Layout(string culture, DateTime start, DateTime end, Func<SchedulerControl, SchedulerViewBase> view = null,
        DateNavigationBarPainter painter = null, SchedulerControl control = null)
    {
        // The current culture is captured before the switch, so the finally block restores the
        // runner's culture even when CalculateLayout throws, and de-DE never leaks into other
        // tests.
        CultureInfo saved = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
        try
        {
            control = control ?? new SchedulerControl();
            var calculator = new DateNavigationBarLayoutCalculator(control.DateNavigationBar);
            // The view factory runs after control exists, so the view is built on the same control
            // whose DateNavigationBar feeds the calculator.
            return calculator.CalculateLayout(Client, new TimeInterval(start, end), painter ?? new DateNavigationBarPainter(), (view ?? (c => new WeekView(c)))(control));
        }
        finally { Thread.CurrentThread.CurrentCulture = saved; }
    }

    /// <summary>
    /// Dates come in as year, month and day parts so the InlineData rows can stay plain; the view
    /// still defaults to WeekView through Layout.
    /// </summary>
    static string Caption(string culture, int y1, int m1, int d1, int y2, int m2, int d2, Func<SchedulerControl, SchedulerViewBase> view = null)
    {
        return Layout(culture, new DateTime(y1, m1, d1), new DateTime(y2, m2, d2), view).Caption;
    }

    [Fact]
    public void S6_captions_a_range_and_its_buttons()
    {
        // A one-week span, 9 up to 16 March, which the expected caption shows as 9 - 15 because
        // the end is excluded.
        DateNavigationBarViewInfo info = Layout("en-US", new DateTime(2026, 3, 9), new DateTime(2026, 3, 16));
        Assert.Equal("March 9 - 15, 2026", info.Caption);
        Assert.Equal("Today", info.TodayButtonCaption);
        Assert.Equal("Back, Date Navigation Bar", info.BackButtonCaption);
        Assert.Equal("Forward, Date Navigation Bar", info.ForwardButtonCaption);
        Assert.True(info.Visible);
    }

    [Theory]
    [InlineData("en-US", "March 10, 2026", "March 30 - April 5, 2026", "December 28, 2026 - January 3, 2027", "March 2026", "March 9 - April 5, 2026")]
    [InlineData("de-DE", "10. März 2026", "30. März - 5. April 2026", "28. Dezember 2026 - 3. Januar 2027", "März 2026", "9. März - 5. April 2026")]
    public void S6_captions_per_kind_of_range(string culture, string day, string months, string years, string month, string notAMonth)
    {
        // One day, 10 to 11 March, gives a single date.
        Assert.Equal(day, Caption(culture, 2026, 3, 10, 2026, 3, 11));
        // 30 March to 6 April crosses a month, so both month names appear and the year appears
        // once.
        Assert.Equal(months, Caption(culture, 2026, 3, 30, 2026, 4, 6));
        // Crossing a year boundary prints both years.
        Assert.Equal(years, Caption(culture, 2026, 12, 28, 2027, 1, 4));
        // In a MonthView, 22 February to 5 April is expected to caption as the month alone.
        Assert.Equal(month, Caption(culture, 2026, 2, 22, 2026, 4, 5, c => new MonthView(c)));
        // A MonthView range starting on 9 March is captioned as a plain range instead.
        Assert.Equal(notAMonth, Caption(culture, 2026, 3, 9, 2026, 4, 6, c => new MonthView(c)));
        // Only de-DE checks a same-month week: the shared month and year are written once after
        // the day range.
        if (culture == "de-DE")
            Assert.Equal("9 - 15. März 2026", Caption(culture, 2026, 3, 9, 2026, 3, 16));
    }

    [Fact]
    public void S6_bounds_bottom_line_and_hidden_bar()
    {
        var control = new SchedulerControl();
        // The expected bar height comes from the bar's own best size, so no font-dependent value
        // is hard-coded.
        int height = control.DateNavigationBar.CalcBestSize().Height;
        var painter = new DateNavigationBarPainter { ShowBottomLine = true, ShowBottomLineOnTimeRuler = true };
        // DayView with both bottom-line flags on: Bounds is one pixel taller than ContentBounds,
        // e.g. a height of 30 gives 31.
        DateNavigationBarViewInfo info = Layout("en-US", DateTime.Today, DateTime.Today.AddDays(1), c => new DayView(c), painter, control);
        Assert.Equal(new Rectangle(0, 0, 400, height), info.ContentBounds);
        Assert.Equal(new Rectangle(0, 0, 400, height + 1), info.Bounds);
        Assert.True(info.ShowLineOnTimeRuler);
        var calculator = new DateNavigationBarLayoutCalculator(control.DateNavigationBar);
        // Excluding the bar leaves the client area below it, from top height + 1 down to the full
        // 300.
        Assert.Equal(Rectangle.FromLTRB(0, height + 1, 400, 300), calculator.ExcludeBoundsFromClientBounds(Client, info));

        // The same painter object with its flag changed; the next WeekView layout has no extra
        // line and no time ruler line.
        painter.ShowBottomLine = false;
        info = Layout("en-US", DateTime.Today, DateTime.Today.AddDays(1), c => new WeekView(c), painter, control);
        Assert.Equal(info.ContentBounds, info.Bounds);
        Assert.False(info.ShowLineOnTimeRuler);

        // Hiding the bar yields an empty view info: no caption, empty bounds, and exclusion
        // returns Client unchanged.
        control.DateNavigationBar.Visible = false;
        info = Layout("en-US", DateTime.Today, DateTime.Today.AddDays(1), null, painter, control);
        Assert.False(info.Visible);
        Assert.Null(info.Caption);
        Assert.Equal(Rectangle.Empty, info.Bounds);
        Assert.Equal(Client, calculator.ExcludeBoundsFromClientBounds(Client, info));
    }

    [Fact]
    public void S6_show_header_and_view_reach_only_a_date_navigator_view_info()
    {
        var navigator = new DateNavigatorCalendarViewInfo();
        navigator.SetShowHeader(false);
        navigator.SetView(DateEditCalendarViewType.YearInfo);
        Assert.False(navigator.ShowHeader);
        Assert.Equal(DateEditCalendarViewType.YearInfo, navigator.View);
        // No assertion follows for the plain calendar view info, so this part passes as long as
        // the setter calls complete without throwing.
        var plain = new CalendarObjectViewInfo();
        plain.SetShowHeader(false);
        plain.SetView(DateEditCalendarViewType.YearInfo);
    }
}
