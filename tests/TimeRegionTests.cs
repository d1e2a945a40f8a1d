/*
 * Tests time-region editing rules, the calculators that map regions onto view cells, and
 * appointment query ranges. The helpers build regions and appointments by hour offsets from a
 * fixed Monday, a weekday lunch region that recurs weekly with one exception, and a controller
 * with a TimeZoneHelper. CanEdit answers false, true or null, where null means no region applies.
 * The tests check how overlap, resources, region order, the Customize event, recurrence and the
 * validation interval decide the answer. Calculators emit view infos with first and last cell
 * index and a colour index, which Cells flattens to "first-last:colour".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Internal.Implementations;
using Xunit;

// Job S4: time regions (CanEdit, the calculators) and appointment query ranges.
public class TimeRegionTests
{
    /// <summary>
    /// Day offsets 1 to 6 in the tests are Tuesday to Sunday, as the Saturday note at offset 5
    /// assumes.
    /// </summary>
    static readonly DateTime Monday = new DateTime(2026, 3, 9);
    static readonly Resource R1 = new Resource(1, "R1"), R2 = new Resource(2, "R2");

    /// <summary>
    /// Hours may be fractional: 9.2 is 9:12 and 11.8 is 11:48. The optional resources are added as
    /// the region's ResourceIds.
    /// </summary>
    static TimeRegion Region(double fromHour, double toHour, bool editable, int day = 0, params object[] resources)
    {
        var region = new TimeRegion { Start = Monday.AddDays(day).AddHours(fromHour), End = Monday.AddDays(day).AddHours(toHour), Editable = editable };
        region.ResourceIds.AddRange(resources);
        return region;
    }
    /// <summary>
    /// toHour may pass 24 to span days. For example, 9.5 to 58 on day 2 ends at 10:00 on day 4.
    /// </summary>
    static Appointment Apt(double fromHour, double toHour, int day = 0, object resource = null)
    {
        return new Appointment(Monday.AddDays(day).AddHours(fromHour), TimeSpan.FromHours(toHour - fromHour)) { ResourceId = resource };
    }
    static TimeRegion LunchOnWeekdays(bool editable = false)
    {
        // The region covers 12:00 to 13:00 on work days, and the exception date removes the
        // occurrence on day 8.
        var region = Region(12, 13, editable);
        region.Recurrence = new RecurrenceInfo { Type = RecurrenceType.Weekly, Start = region.Start, WeekDays = WeekDays.WorkDays };
        region.ExceptionDates.Add(Monday.AddDays(8).AddHours(12));   // the second Tuesday
        return region;
    }
    static TimeRegionController Controller(params TimeRegion[] regions)
    {
        // The controller receives a new list built by ToList from the given regions.
        return new TimeRegionController(regions.ToList()) { TimeZoneHelper = new TimeZoneHelper() };
    }

    [Fact]
    public void S4_read_only_region_refuses_an_appointment_inside_it()
    {
        var controller = Controller(Region(9, 12, false), Region(14, 17, true));
        Assert.False(controller.CanEdit(Apt(10, 11)));
        Assert.True(controller.CanEdit(Apt(15, 16)));
        // An appointment that touches no region gets null rather than true.
        Assert.Null(controller.CanEdit(Apt(18, 19)));
    }

    [Fact]
    public void S4_CanEdit_rules()
    {
        // A partial overlap (11 to 13 against 9 to 12) is still refused.
        Assert.False(Controller(Region(9, 12, false)).CanEdit(Apt(11, 13)));
        // A region bound to resource 1 ignores an appointment of resource 2, but refuses one of
        // resource 1.
        Assert.Null(Controller(Region(9, 12, false, 0, 1)).CanEdit(Apt(10, 11, 0, 2)));
        Assert.False(Controller(Region(9, 12, false, 0, 1)).CanEdit(Apt(10, 11, 0, 1)));
        // The last region wins.
        Assert.True(Controller(Region(8, 18, false), Region(9, 12, true)).CanEdit(Apt(10, 11)));
        // Of two regions that both contain the appointment, the later one decides, so swapping
        // their order flips the result.
        Assert.False(Controller(Region(9, 12, true), Region(8, 18, false)).CanEdit(Apt(10, 11)));

        var customized = Controller(Region(9, 12, false));
        // The handler sets Editable from the interval's start hour and overrides the read-only
        // region: a 10:00 start is allowed and a 9:00 start is not.
        customized.Customize += (s, e) => e.Editable = e.Interval.Start.Hour == 10;
        Assert.True(customized.CanEdit(Apt(10, 11)));
        Assert.False(customized.CanEdit(Apt(9, 10)));

        var lunch = Controller(LunchOnWeekdays());
        // Tuesday lunch blocks the appointment. Day 8 is the exception date and Saturday has no
        // occurrence, so both give null.
        Assert.False(lunch.CanEdit(Apt(12.25, 12.75, 1)));
        Assert.Null(lunch.CanEdit(Apt(12.25, 12.75, 8)));
        Assert.Null(lunch.CanEdit(Apt(12.25, 12.75, 5)));   // Saturday

        // A recurrence that ends earlier caps its own occurrences, not the checked interval.
        var untilWednesday = Region(8, 10, true);
        // The editable region recurs daily from 8 to 10 until day 2. The read-only region sits on
        // Thursday from 14 to 16.
        untilWednesday.Recurrence = new RecurrenceInfo { Type = RecurrenceType.Daily, Start = untilWednesday.Start, Range = RecurrenceRange.EndByDate, End = Monday.AddDays(2) };
        var thursdayAndDaily = Controller(Region(14, 16, false, 3), untilWednesday);
        // The appointment runs from Wednesday 9:30 to Friday 10:00 and still hits the Thursday
        // read-only region. The editable recurrence ending earlier does not shorten the range that
        // gets checked.
        Assert.False(thursdayAndDaily.CanEdit(Apt(9.5, 10 + 48, 2)));
        // The interval overload gives the same answer, and the passed interval's End is asserted
        // to be unchanged afterwards.
        var checkedInterval = new TimeInterval(Monday.AddDays(2).AddHours(9.5), Monday.AddDays(4).AddHours(10));
        Assert.False(thursdayAndDaily.CanEdit(checkedInterval, R1));
        Assert.Equal(Monday.AddDays(4).AddHours(10), checkedInterval.End);
    }

    [Fact]
    public void S4_pattern_is_checked_through_its_occurrences_within_the_validation_interval()
    {
        // Builds a daily pattern of 30-minute occurrences starting at the given day and hour.
        Appointment Pattern(int day, double hour) => new Appointment(AppointmentType.Pattern) {
            Start = Monday.AddDays(day).AddHours(hour), Duration = TimeSpan.FromMinutes(30),
            RecurrenceInfo = new RecurrenceInfo { Type = RecurrenceType.Daily, Start = Monday.AddDays(day).AddHours(hour) } };
        // A daily pattern starting Saturday at 12:15 reaches weekday lunches and is refused. One
        // at 18:00 never overlaps lunch and gets null.
        Assert.False(Controller(LunchOnWeekdays()).CanEdit(Pattern(5, 12.25)));
        Assert.Null(Controller(LunchOnWeekdays()).CanEdit(Pattern(5, 18)));
        var capped = Controller(LunchOnWeekdays());
        // A validation interval of 1.5 days limits the check to the Saturday and Sunday
        // occurrences, which miss the weekday lunches, so the result is null.
        capped.TimeRegionValidationInterval = TimeSpan.FromDays(1.5);
        Assert.Null(capped.CanEdit(Pattern(5, 12.25)));   // Saturday and Sunday only
    }

    [Fact]
    public void S4_CanEdit_of_a_collection_and_of_an_interval()
    {
        var controller = Controller(Region(9, 12, false), Region(14, 17, true));
        // A read-only hit makes the collection false even after an editable one. Editable hits
        // mixed with untouched appointments give true, and untouched appointments alone give null.
        Assert.False(controller.CanEdit(Collection(Apt(15, 16), Apt(10, 11))));
        Assert.True(controller.CanEdit(Collection(Apt(15, 16), Apt(18, 19))));
        Assert.Null(controller.CanEdit(Collection(Apt(18, 19))));
        Assert.False(controller.CanEdit(new TimeInterval(Monday.AddHours(9), TimeSpan.FromHours(1)), R1));
        // A region bound to resource 2 does not apply to an interval checked for R1.
        Assert.Null(Controller(Region(9, 12, false, 0, 2)).CanEdit(new TimeInterval(Monday.AddHours(9), TimeSpan.FromHours(1)), R1));
    }
    static AppointmentBaseCollection Collection(params Appointment[] apts)
    {
        var result = new AppointmentBaseCollection();
        result.AddRange(apts);
        return result;
    }

    static List<TimeRegionViewInfo> Calculate(TimeRegionCalculatorBase calculator, params TimeRegion[] regions)
    {
        var infos = new List<TimeRegionViewInfo>();
        // CalculateTo appends to the given list, which the helper returns.
        calculator.CalculateTo(regions, infos);
        return infos;
    }
    static string Cells(List<TimeRegionViewInfo> infos)
    {
        return string.Join(" ", infos.Select(i => i.FirstCellIndex + "-" + i.LastCellIndex + ":" + i.ColorIndex));
    }
    static SchedulerViewCellContainer Container(DateTime start, TimeSpan length, int count, Resource resource, SchedulerViewCellContainer container = null)
    {
        // A passed-in container is reused as is, and only the cells are added to it. Otherwise the
        // new container covers count cells of the given length.
        container = container ?? new SchedulerViewCellContainer(new TimeInterval(start, TimeSpan.FromTicks(length.Ticks * count)), resource);
        container.AddCells(length, 10, 10);
        return container;
    }

    [Fact]
    public void S4_calculators_map_regions_to_cell_indexes()
    {
        var control = new SchedulerControl();
        var day = (DayView)control.ActiveView;
        day.VisibleIntervals = new TimeIntervalCollection { new TimeInterval(Monday, TimeSpan.FromDays(1)) };
        day.ViewInfo.CalcPreliminaryLayout();
        var column = day.ViewInfo.PreliminaryLayoutResult.CellContainers[0];
        // With a 30-minute scale, cell n starts at n/2 hours. Region 9:12 to 11:48 touches cells
        // 18 through 23, and region 14:00 to 15:00 covers cells 28 and 29. Read-only regions get
        // colour 0 and editable ones colour 1.
        Assert.Equal("18-23:0 28-29:1", Cells(Calculate(new DayViewTimeRegionCalculator(column, control.TimeZoneHelper) { TimeScale = TimeSpan.FromMinutes(30) },
            Region(9.2, 11.8, false), Region(14, 15, true))));

        var week = Container(Monday, TimeSpan.FromDays(1), 7, ResourceEmpty.Resource);
        // In the seven day-cells, a Tuesday region lands in cell 1.
        Assert.Equal("1-1:0", Cells(Calculate(new WeekViewTimeRegionCalculator(week, control.TimeZoneHelper), Region(9, 12, false, 1))));
        TimeRegion weekend = Region(9, 9 + 72, true, 4);
        // The region starts at day 4 9:00 and lasts 72 hours, so it runs past the last cell and is
        // clipped to cells 4 to 6.
        Assert.Equal("4-6:1", Cells(Calculate(new MonthViewTimeRegionCalculator(week, control.TimeZoneHelper), weekend)));
        // With CompressWeekEnd, the same region comes back as three pieces, while a single-day
        // region stays one piece.
        Assert.Equal("4-5:1 5-6:1 6-6:1", Cells(Calculate(new MonthViewTimeRegionCalculator(week, control.TimeZoneHelper) { CompressWeekEnd = true }, weekend)));
        Assert.Equal("4-4:0", Cells(Calculate(new MonthViewTimeRegionCalculator(week, control.TimeZoneHelper) { CompressWeekEnd = true }, Region(9, 17, false, 4))));

        // The 42 day-cells begin before the month starts. The region covers cells 4 through 7, and
        // cells 4 and 5 belong to the previous month.
        var month = (YearHorizontalMonthViewInfo)Container(new DateTime(2026, 2, 23), TimeSpan.FromDays(1), 42, ResourceEmpty.Resource,
            new YearHorizontalMonthViewInfo(new TimeInterval(new DateTime(2026, 2, 23), TimeSpan.FromDays(42)), ResourceEmpty.Resource));
        var acrossMonths = new TimeRegion { Start = new DateTime(2026, 2, 27), End = new DateTime(2026, 3, 3) };
        // Days of the previous month are dropped unless CanShowOutOfScopeDays is set, which leaves
        // cells 6 to 7.
        Assert.Equal("6-7:0", Cells(Calculate(new YearViewTimeRegionCalculator(month, control.TimeZoneHelper), acrossMonths)));
        month.CanShowOutOfScopeDays = true;
        Assert.Equal("4-7:0", Cells(Calculate(new YearViewTimeRegionCalculator(month, control.TimeZoneHelper), acrossMonths)));

        var timeline = Container(Monday, TimeSpan.FromHours(1), 24, R2);
        var calculator = new TimelineViewTimeRegionCalculator(timeline, control.TimeZoneHelper) { TimeScale = new TimeScaleHour() };
        // The hourly cells belong to R2. The 9:30 to 11:15 region covers cells 9 to 11, and the
        // region bound to resource 1 is skipped.
        Assert.Equal("9-11:0", Cells(Calculate(calculator, Region(9.5, 11.25, false), Region(9, 10, true, 0, 1))));
        var shared = Container(Monday, TimeSpan.FromHours(1), 24, ResourceEmpty.Resource);
        // A container with the empty resource shows the resource-bound region as well.
        Assert.Equal("9-9:1", Cells(Calculate(new TimelineViewTimeRegionCalculator(shared, control.TimeZoneHelper) { TimeScale = new TimeScaleHour() }, Region(9, 10, true, 0, 1))));
        TimelineViewTimeRegionCalculator Hours(int day) =>
            new TimelineViewTimeRegionCalculator(Container(Monday.AddDays(day), TimeSpan.FromHours(1), 24, R2), control.TimeZoneHelper) { TimeScale = new TimeScaleHour() };
        // Tuesday lunch covers hour cell 12. Day 8 is the exception date and day 6 is Sunday, so
        // neither yields any info.
        Assert.Equal("12-12:0", Cells(Calculate(Hours(1), LunchOnWeekdays())));
        Assert.Empty(Calculate(Hours(8), LunchOnWeekdays()));
        Assert.Empty(Calculate(Hours(6), LunchOnWeekdays()));
    }

    [Fact]
    public void S4_query_ranges_per_appointment_type()
    {
        // Five daily occurrences from 9 to 10 give a query range from the first start to the end
        // of the fifth occurrence, 10:00 on day 4.
        var info = new RecurrenceInfo { Type = RecurrenceType.Daily, Start = Monday.AddHours(9), Range = RecurrenceRange.OccurrenceCount, OccurrenceCount = 5 };
        var pattern = new AppointmentItem(AppointmentType.Pattern) { Start = Monday.AddHours(9), Duration = TimeSpan.FromHours(1), RecurrenceInfo = info };
        AppointmentQueryTimeCalculator.CalcQueryTime(pattern, out DateTime? start, out DateTime? end);
        Assert.Equal(Monday.AddHours(9), start);
        Assert.Equal(Monday.AddDays(4).AddHours(10), end);

        // Exceptions widen the range: the one on day -1 at 8:00 moves the start, and the one on
        // day 5 from 8 to 9 moves the end to 9:00.
        pattern.RecurrenceChain.RecurrenceExceptions.Add(new Appointment(Monday.AddDays(-1).AddHours(8), TimeSpan.FromHours(1)));
        pattern.RecurrenceChain.RecurrenceExceptions.Add(new Appointment(Monday.AddDays(5).AddHours(8), TimeSpan.FromHours(1)));
        AppointmentQueryTimeCalculator.CalcQueryTime(pattern, out start, out end);
        Assert.Equal(Monday.AddDays(-1).AddHours(8), start);
        Assert.Equal(Monday.AddDays(5).AddHours(9), end);

        // An occurrence uses its own slot, and index 2 is day 2 from 9 to 10.
        var occurrence = new AppointmentItem(AppointmentType.Occurrence) { RecurrenceInfo = info, RecurrenceIndex = 2, RecurrencePattern = pattern };
        AppointmentQueryTimeCalculator.CalcQueryTime(occurrence, out start, out end);
        Assert.Equal(Monday.AddDays(2).AddHours(9), start);
        Assert.Equal(Monday.AddDays(2).AddHours(10), end);

        var normal = new AppointmentItem(Monday.AddHours(14), TimeSpan.FromHours(2));
        AppointmentQueryTimeCalculator.CalcQueryTime(normal, out start, out end);
        Assert.Equal(normal.Start, start);
        Assert.Equal(normal.End, end);

        // An appointment type outside the handled cases yields null for both ends.
        AppointmentQueryTimeCalculator.CalcQueryTime(new AppointmentItem((AppointmentType)99), out start, out end);
        Assert.Null(start);
        Assert.Null(end);
    }
}
