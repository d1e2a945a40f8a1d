// Stand-in for the views, view infos, cell containers and layout base classes of the scheduler
// framework that part 001 builds on (outside code), written from its callers. Each view builds
// plain cell containers from its visible interval and resources; the base classes hold the one
// driver that calls the overrides that part 001 writes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraScheduler.Buttons.Internal;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
    public abstract class SchedulerViewBase {
        LayoutContextBase layoutContext;
        protected SchedulerViewBase(SchedulerControl control) {
            Control = control;
            ViewInfo = CreateViewInfo();
        }
        public SchedulerControl Control { get; }
        public SchedulerViewInfoBase ViewInfo { get; }
        public abstract SchedulerViewType Type { get; }
        public ResourceBaseCollection VisibleResources { get; } = new ResourceBaseCollection();
        public SchedulerGroupType GroupType { get; set; }
        public SchedulerGroupType ActualGroupType => VisibleResources.Count == 0 && GroupType == SchedulerGroupType.Resource ? SchedulerGroupType.None : GroupType;
        /// <summary>The visible days (or other units) of the view.</summary>
        public TimeIntervalCollection VisibleIntervals { get; set; } = new TimeIntervalCollection { new TimeInterval(DateTime.Today, TimeSpan.FromDays(1)) };
        public TimeIntervalCollection GetVisibleIntervals() { return VisibleIntervals; }
        public bool SuppressCalculateAppointments { get; set; }
        public LayoutContextBase LayoutContext => layoutContext ?? (layoutContext = CreateLayoutContext());
        public Point PointToScreen(Point p) { return Control.PointToScreen(p); }
        public bool GetAllowHtmlText() { return false; }
        protected abstract SchedulerViewInfoBase CreateViewInfo();
        protected abstract LayoutContextBase CreateLayoutContext();
        /// <summary>The layout pass: the plain cell containers, then (unless suppressed) the
        /// appointments of each interval and resource through the layout context.</summary>
        public void CalculateLayout() {
            ViewInfo.CalcPreliminaryLayout();
            if (SuppressCalculateAppointments) return;
            LayoutContext.CleanUp();
            LayoutContext.CalculateAppointments(ViewInfo.CancellationToken);
        }
    }

    public class DayView : SchedulerViewBase {
        public DayView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Day;
        public bool ShowAllDayArea { get; set; } = true;
        public bool ShowAllAppointmentsAtTimeCells { get; set; }
        public TimeOfDayInterval VisibleTime { get; set; } = new TimeOfDayInterval(TimeSpan.Zero, TimeSpan.FromDays(1));
        public TimeOfDayInterval ActualVisibleTime => VisibleTime;
        public DateTime VisibleStart => VisibleIntervals.Interval.Start;
        public TimeSpan TimeScale { get; set; } = TimeSpan.FromMinutes(30);
        public new DayViewInfo ViewInfo => (DayViewInfo)base.ViewInfo;
        protected override SchedulerViewInfoBase CreateViewInfo() { return new DayViewInfo(this); }
        protected override LayoutContextBase CreateLayoutContext() { return new DayViewLayoutContext(this); }
    }
    public class WorkWeekView : DayView {
        public WorkWeekView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.WorkWeek;
    }
    public class WeekView : SchedulerViewBase {
        public WeekView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Week;
        protected override SchedulerViewInfoBase CreateViewInfo() { return new WeekViewInfo(this); }
        protected override LayoutContextBase CreateLayoutContext() { return new WeekViewLayoutContext(this); }
    }
    public class MonthView : WeekView {
        public MonthView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Month;
        protected override SchedulerViewInfoBase CreateViewInfo() { return new MonthViewInfo(this); }
        protected override LayoutContextBase CreateLayoutContext() { return new MonthViewLayoutContext(this); }
    }
    public class TimelineView : SchedulerViewBase {
        public TimelineView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Timeline;
        public TimeScale Scale { get; set; } = new TimeScaleDay();
        protected override SchedulerViewInfoBase CreateViewInfo() { return new TimelineViewInfo(this); }
        protected override LayoutContextBase CreateLayoutContext() { return new TimelineViewLayoutContext(this); }
    }
    public class AgendaView : SchedulerViewBase {
        public AgendaView(SchedulerControl control) : base(control) { }
        public override SchedulerViewType Type => SchedulerViewType.Agenda;
        protected override SchedulerViewInfoBase CreateViewInfo() { return new AgendaViewInfo(this); }
        protected override LayoutContextBase CreateLayoutContext() { return new AgendaViewLayoutContext(this); }
    }
}

namespace DevExpress.XtraScheduler {
    public abstract class IntervalObject {
        protected IntervalObject(TimeInterval interval) { Interval = interval; }
        public TimeInterval Interval { get; }
    }
    public class IntervalResource : IntervalObject {
        public IntervalResource(TimeInterval interval, Resource resource) : base(interval) { Resource = resource; }
        public Resource Resource { get; }
        public override bool Equals(object obj) {
            return obj is IntervalResource other && other.GetType() == GetType() && Equals(other.Interval, Interval) && Equals(other.Resource, Resource);
        }
        public override int GetHashCode() { return Interval.GetHashCode() ^ (Resource?.GetHashCode() ?? 0); }
        public override string ToString() { return Interval + " " + Resource; }
    }
    public class IntervalCategory : IntervalResource {
        public IntervalCategory(TimeInterval interval, IResourceCategory category) : base(interval, null) { Category = category; }
        public IResourceCategory Category { get; }
        public override bool Equals(object obj) { return base.Equals(obj) && Equals(((IntervalCategory)obj).Category, Category); }
        public override int GetHashCode() { return base.GetHashCode() ^ (Category?.GetHashCode() ?? 0); }
    }
}

namespace DevExpress.XtraScheduler.Printing {
    public class MonthPrintView : MonthView {
        public MonthPrintView(SchedulerControl control) : base(control) { }
        public new MonthPrintViewInfo ViewInfo => (MonthPrintViewInfo)base.ViewInfo;
        protected override SchedulerViewInfoBase CreateViewInfo() { return new MonthPrintViewInfo(this); }
        protected override LayoutContextBase CreateLayoutContext() { return new MonthPrintViewLayoutContext(this); }
    }
    public class MonthPrintViewInfo : MonthViewInfo {
        public MonthPrintViewInfo(MonthPrintView view) : base(view) { }
        /// <summary>A printed month hides the content of the days of other months.</summary>
        public bool ShouldHideCellContent(SchedulerViewCellBase cell) {
            DateTime middle = DateTimeHelper.CalcMiddleOfInterval(View.VisibleIntervals.Interval);
            return cell.Interval.Start.Month != middle.Month;
        }
    }
}

namespace DevExpress.XtraScheduler.Drawing {
    public interface IAppointmentView {
        Appointment Appointment { get; }
    }
    public interface ITimeCell {
        TimeInterval Interval { get; }
    }

    public class BorderObjectViewInfo {
        public Rectangle Bounds { get; set; }
    }
    public class SchedulerViewCellBase : BorderObjectViewInfo, ITimeCell {
        public SchedulerViewCellBase(TimeInterval interval) { Interval = interval; }
        public TimeInterval Interval { get; }
        public Rectangle ContentBounds { get; set; }
        public Rectangle LeftBorderBounds { get; set; }
        public Rectangle RightBorderBounds { get; set; }
    }
    public class SchedulerViewCellBaseCollection : List<SchedulerViewCellBase> {
        /// <summary>The cell that date falls in (start included), or -1.</summary>
        public int BinarySearchStartDate(DateTime date) {
            return Search(c => date < c.Interval.Start ? -1 : date >= c.Interval.End ? 1 : 0);
        }
        /// <summary>The cell that date ends in (end included), or -1.</summary>
        public int BinarySearchEndDate(DateTime date) {
            return Search(c => date <= c.Interval.Start ? -1 : date > c.Interval.End ? 1 : 0);
        }
        int Search(Func<SchedulerViewCellBase, int> where) {
            int lo = 0, hi = Count - 1;
            while (lo <= hi) {
                int mid = (lo + hi) / 2;
                int r = where(this[mid]);
                if (r == 0) return mid;
                if (r < 0) hi = mid - 1; else lo = mid + 1;
            }
            return -1;
        }
    }

    public class SchedulerViewCellContainer : BorderObjectViewInfo {
        public SchedulerViewCellContainer(TimeInterval interval, Resource resource) {
            Interval = interval; Resource = resource ?? ResourceEmpty.Resource;
        }
        public TimeInterval Interval { get; }
        public Resource Resource { get; }
        public ResourceCategory ResourceCategory { get; set; }
        public SchedulerViewCellBaseCollection Cells { get; } = new SchedulerViewCellBaseCollection();
        public List<IntervalObject> IntervalResources { get; } = new List<IntervalObject>();
        public int FirstVisibleIndex { get; set; }
        public double[] MaxAppointmentPositionByCells { get; set; }
        public int[] InvisibleAppointmentCountByCells { get; set; }
        /// <summary>Cells of the given length across the interval, laid left to right.</summary>
        public void AddCells(TimeSpan length, int cellWidth, int cellHeight, Func<DateTime, DateTime> next = null) {
            DateTime start = Interval.Start;
            while (start < Interval.End) {
                DateTime end = next != null ? next(start) : start + length;
                var bounds = new Rectangle(Bounds.X + Cells.Count * cellWidth, Bounds.Y, cellWidth, cellHeight);
                Cells.Add(new SchedulerViewCellBase(new TimeInterval(start, end)) {
                    Bounds = bounds, ContentBounds = bounds,
                    LeftBorderBounds = new Rectangle(bounds.X, bounds.Y, 1, bounds.Height),
                    RightBorderBounds = new Rectangle(bounds.Right - 1, bounds.Y, 1, bounds.Height)
                });
                start = end;
            }
        }
    }
    public class SchedulerViewCellContainerCollection : List<SchedulerViewCellContainer> { }
    public class DayViewColumn : SchedulerViewCellContainer {
        public DayViewColumn(TimeInterval interval, Resource resource) : base(interval, resource) { }
        public TimeInterval ActualInterval { get; set; }
    }
    public class SingleWeekViewInfo : SchedulerViewCellContainer {
        public SingleWeekViewInfo(TimeInterval interval, Resource resource) : base(interval, resource) { }
    }
    public class YearHorizontalMonthViewInfo : SchedulerViewCellContainer {
        public YearHorizontalMonthViewInfo(TimeInterval interval, Resource resource) : base(interval, resource) { }
        public bool CanShowOutOfScopeDays { get; set; }
    }
    public class AllDayAreaScrollContainer : DevExpress.XtraScheduler.Drawing.Internal.IPerPixelScrollInfo {
        public AllDayAreaScrollContainer(TimeInterval interval) { Interval = interval; }
        public TimeInterval Interval { get; }
        /// <summary>How far the area's content is scrolled; it is the offset that the area reports.</summary>
        public Point ScrollPosition { get; set; }
        public Point GetOffsetPoint() { return ScrollPosition; }
        public List<IntervalObject> IntervalResources { get; } = new List<IntervalObject>();
    }
    public class PreliminaryLayoutResult {
        public SchedulerViewCellContainerCollection CellContainers { get; } = new SchedulerViewCellContainerCollection();
        public AllDayAreaScrollContainer AllDayAreaScrollContainer { get; set; }
    }

    public class TimeRegionViewInfo {
        public TimeRegionViewInfo(TimeRegion region) { TimeRegion = region; }
        public TimeRegion TimeRegion { get; }
        public int ColorIndex { get; set; }
        public int FirstCellIndex { get; set; }
        public int LastCellIndex { get; set; }
        public TimeInterval Interval { get; set; }
    }

    public class AppointmentPainter {
        public int LeftPadding { get; set; } = 2;
        public int RightPadding { get; set; } = 2;
        public int TopPadding { get; set; } = 1;
        public int BottomPadding { get; set; } = 1;
        public int VerticalInterspacing { get; set; } = 1;
        public bool IsRightToLeft { get; set; }
    }
    public class MoreButtonPainter {
        public SkinPaddingEdges ContentPadding { get; } = new SkinPaddingEdges { Left = 2, Right = 2 };
    }
    public class ViewPainterBase {
        public AppointmentPainter AppointmentPainter { get; } = new AppointmentPainter();
        public MoreButtonPainter MoreButtonPainter { get; } = new MoreButtonPainter();
    }
    public class MoreButton {
        public Rectangle Bounds { get; set; }
        public Rectangle ContentBounds { get; set; }
    }
    public enum AppointmentLayoutMode { Absolute, Relative }
    public enum StretchAppointmentsMode { None, GrowAndShrink }

    public class AppointmentViewInfoVisibility {
        public bool InvisibleMoreButton { get; set; }
    }
    public class AppointmentDisplayTextItem {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public class AppointmentViewInfo : IAppointmentView, IDisposable {
        public AppointmentViewInfo(Appointment appointment) {
            Appointment = appointment;
            if (appointment != null) Interval = new TimeInterval(appointment.Start, appointment.End);
        }
        public Appointment Appointment { get; private set; }
        public TimeInterval Interval { get; set; }
        public Rectangle Bounds { get; set; }
        public Point ScrollOffset { get; set; }
        public AppointmentViewInfoVisibility Visibility { get; } = new AppointmentViewInfoVisibility();
        public AppointmentDisplayTextItem DisplayTextItem { get; set; }
        public bool IsDisposed { get; private set; }
        public Rectangle GetBoundsInContainer() { return Bounds; }
        /// <summary>The bounds as seen on screen: shifted by the container's scroll offset.</summary>
        public Rectangle GetVisualBounds() { Rectangle r = Bounds; r.Offset(-ScrollOffset.X, -ScrollOffset.Y); return r; }
        public void Dispose() { IsDisposed = true; }
    }
    public class AppointmentViewInfoCollection : DXCollection<AppointmentViewInfo> { }

    public class AppointmentLayoutInfo : IAppointmentLayoutInfo {
        public AppointmentLayoutInfo(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
        public int Position { get; set; }
        public int StartCellIndex { get; set; }
        public int EndCellIndex { get; set; }
    }
    public class AppointmentViewInfoLayoutInfoPair {
        public AppointmentViewInfoLayoutInfoPair(AppointmentViewInfo viewInfo, AppointmentLayoutInfo layoutInfo) { ViewInfo = viewInfo; LayoutInfo = layoutInfo; }
        public AppointmentViewInfo ViewInfo { get; }
        public AppointmentLayoutInfo LayoutInfo { get; }
    }
    public class CellContainerLayoutInfo {
        public CellContainerLayoutInfo(SchedulerViewCellContainer cellContainer) { CellContainer = cellContainer; }
        public SchedulerViewCellContainer CellContainer { get; }
        public int MaxAppointmentPosition { get; set; }
    }

    /// <summary>Turns the layout infos of each cell container into appointment view infos.</summary>
    public abstract class AppointmentFinalLayoutCalculator {
        protected AppointmentFinalLayoutCalculator(SchedulerViewInfoBase viewInfo, GraphicsCache cache) {
            ViewInfo = viewInfo; Cache = cache;
        }
        public SchedulerViewInfoBase ViewInfo { get; }
        public GraphicsCache Cache { get; }
        public AppointmentPainter Painter => ViewInfo.Painter.AppointmentPainter;
        protected abstract int AppointmentOffset { get; }
        public int AppointmentViewInfoHeight { get; set; } = 20;
        public bool StretchAppointments { get; set; }
        public StretchAppointmentsMode StretchAppointmentsMode { get; set; }
        protected abstract AppointmentViewInfoCollection CalculateFinalLayoutForCellInfo(AppointmentLayoutInfoCollection appointmentLayoutInfoCollection, SchedulerViewCellContainer cellContainer);
        /// <summary>The driver: every container's view infos, in order.</summary>
        public AppointmentViewInfoCollection CalculateFinalLayout(IEnumerable<KeyValuePair<SchedulerViewCellContainer, AppointmentLayoutInfoCollection>> containers) {
            var result = new AppointmentViewInfoCollection();
            foreach (var pair in containers)
                result.AddRange(CalculateFinalLayoutForCellInfo(pair.Value, pair.Key));
            return result;
        }
        protected virtual AppointmentViewInfo CreateAppointmentViewInfo(AppointmentLayoutInfo info, CellContainerLayoutInfo cellContainerLayoutInfo) {
            SchedulerViewCellBaseCollection cells = cellContainerLayoutInfo.CellContainer.Cells;
            Rectangle first = cells[info.StartCellIndex].ContentBounds, last = cells[info.EndCellIndex].ContentBounds;
            int top = first.Top + Painter.TopPadding + info.Position * (AppointmentViewInfoHeight + AppointmentOffset);
            return new AppointmentViewInfo(info.Appointment) { Bounds = Rectangle.FromLTRB(first.Left, top, last.Right, top + AppointmentViewInfoHeight) };
        }
        protected void CalculatedMaxAppointmentPositionByCells(SchedulerViewCellContainer cellContainer, AppointmentLayoutInfo info, int position) {
            for (int i = info.StartCellIndex; i <= info.EndCellIndex; i++)
                cellContainer.MaxAppointmentPositionByCells[i] = Math.Max(cellContainer.MaxAppointmentPositionByCells[i], position);
        }
        protected void CalculatedInvisibleAppointmentCountByCells(SchedulerViewCellContainer cellContainer, AppointmentLayoutInfo info) {
            if (cellContainer.InvisibleAppointmentCountByCells == null) return;
            for (int i = info.StartCellIndex; i <= info.EndCellIndex; i++)
                cellContainer.InvisibleAppointmentCountByCells[i]++;
        }
    }

    /// <summary>Places a more button in each cell that hides appointments.</summary>
    public abstract class TimelineViewMoreButtonsCalculator {
        protected TimelineViewMoreButtonsCalculator(SchedulerViewInfoBase viewInfo) { ViewInfo = viewInfo; }
        public SchedulerViewInfoBase ViewInfo { get; }
        public AppointmentPainter Painter => ViewInfo.Painter.AppointmentPainter;
        public bool IsRightToLeft => Painter.IsRightToLeft;
        internal abstract void CalculateMoreButtonLayout(MoreButton moreButton, SchedulerViewCellBase cell, AppointmentLayoutMode layoutMode);
        /// <summary>The text's size in the given bounds, in the view's font.</summary>
        protected virtual Size CalculateMoreButtonContentSize(GraphicsCache cache, MoreButton moreButton, Rectangle bounds) {
            return new Size(Math.Min(bounds.Width, ViewInfo.LongMoreButtonHeight), ViewInfo.LongMoreButtonHeight);
        }
        /// <summary>The driver: a button for every cell whose InvisibleAppointmentCountByCells is positive.</summary>
        public List<MoreButton> CalculateMoreButtons(SchedulerViewCellContainer container, AppointmentLayoutMode layoutMode) {
            var result = new List<MoreButton>();
            for (int i = 0; i < container.Cells.Count; i++) {
                if (container.InvisibleAppointmentCountByCells == null || container.InvisibleAppointmentCountByCells[i] <= 0) continue;
                var button = new MoreButton();
                CalculateMoreButtonLayout(button, container.Cells[i], layoutMode);
                result.Add(button);
            }
            return result;
        }
    }
    /// <summary>Counts, per cell of a scroll container, the appointments below its visible part.</summary>
    public abstract class TimelineViewScrollContainerMoreButtonsCalculatorBase<T> {
        protected TimelineViewScrollContainerMoreButtonsCalculatorBase(SchedulerViewInfoBase viewInfo) { ViewInfo = viewInfo; }
        public SchedulerViewInfoBase ViewInfo { get; }
        protected abstract bool IsFitToCell(int cellIndex, SchedulerViewCellBase cell, T appointmentView);
        protected abstract int CalculateAppointmentBottomScrollPosition(T info, SchedulerViewCellContainer cellContainer);
        protected abstract int CalculateAppointmentScrollPosition(T info, SchedulerViewCellContainer cellContainer);
        /// <summary>The driver: per cell, the appointments that fit it and lie (partly) outside
        /// [scrollTop, scrollTop + visibleHeight).</summary>
        public int[] CalculateHiddenCounts(SchedulerViewCellContainer cellContainer, IEnumerable<T> appointments, int scrollTop, int visibleHeight) {
            int[] counts = new int[cellContainer.Cells.Count];
            foreach (T apt in appointments)
                for (int i = 0; i < counts.Length; i++)
                    if (IsFitToCell(i, cellContainer.Cells[i], apt) &&
                        (CalculateAppointmentScrollPosition(apt, cellContainer) < scrollTop || CalculateAppointmentBottomScrollPosition(apt, cellContainer) > scrollTop + visibleHeight))
                        counts[i]++;
            return counts;
        }
    }

    public class SchedulerHeader : BorderObjectViewInfo { }
    public class SchedulerHeaderTab : BorderObjectViewInfo {
        public ButtonsPanel ButtonsPanel { get; } = new ButtonsPanel();
    }
    public class TabArea : SchedulerHeader {
        public ButtonsPanel ButtonsPanel { get; } = new ButtonsPanel();
        public List<SchedulerHeaderTab> HeaderTabs { get; } = new List<SchedulerHeaderTab>();
    }
    public class SchedulerHitInfo {
        public SchedulerHitInfo(Point hitPoint, object viewInfo) { HitPoint = hitPoint; ViewInfo = viewInfo; }
        public Point HitPoint { get; }
        public object ViewInfo { get; }
    }

    public static class HeaderAppearanceSkinHelper {
        public static AppearanceDefaultInfo CreateSelectionAppearance(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel, HorzAlignment alignment) {
            return new AppearanceDefaultInfo(new AppearanceObject { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText });
        }
    }

    public abstract class SchedulerViewInfoBase : ISupportAppointmentsBase, ISupportCustomAppointmentLayout {
        protected SchedulerViewInfoBase(SchedulerViewBase view) { View = view; }
        public SchedulerViewBase View { get; }
        public PreliminaryLayoutResult PreliminaryLayoutResult { get; private set; } = new PreliminaryLayoutResult();
        public TimeIntervalCollection VisibleIntervals => View.VisibleIntervals;
        public int LongMoreButtonHeight { get; set; } = 16;
        public bool ShowNumbersInMoreButtons { get; set; } = true;
        public CancellationToken CancellationToken { get; set; }
        public ViewPainterBase Painter { get; } = new ViewPainterBase();
        public ScaleDPI ScaleDPI => View.Control?.ScaleDPI ?? ScaleDPI.Default;
        public List<SchedulerHeader> ResourceHeaders { get; } = new List<SchedulerHeader>();
        public List<SchedulerButtonViewInfo> Buttons { get; } = new List<SchedulerButtonViewInfo>();
        public Size CellSize { get; set; } = new Size(100, 60);
        /// <summary>An AppointmentItemComparerProvider over the control's storage.</summary>
        public AppointmentComparerProvider AppointmentComparerProvider =>
            new AppointmentItemComparerProvider(View.Control, View.Control?.DataStorage?.Appointments);
        public void RaiseCustomAppointmentSort(CustomAppointmentSortEventArgs e) { View.Control?.RaiseCustomAppointmentSort(e); }
        public SchedulerHitInfo CalcHitInfo(Point p) {
            return new SchedulerHitInfo(p, Buttons.LastOrDefault(b => b.Bounds.Contains(p)));
        }
        protected IEnumerable<Resource> GroupResources => View.VisibleResources.Count > 0 && View.ActualGroupType != SchedulerGroupType.None
            ? View.VisibleResources : (IEnumerable<Resource>)new[] { ResourceEmpty.Resource };
        public void CalcPreliminaryLayout() {
            PreliminaryLayoutResult = new PreliminaryLayoutResult();
            foreach (SchedulerViewCellContainer container in CreateCellContainers()) {
                if (container.Bounds.Width == 0)
                    container.Bounds = new Rectangle(container.Bounds.X, container.Bounds.Y, CellSize.Width * container.Cells.Count, container.Bounds.Height);
                PreliminaryLayoutResult.CellContainers.Add(container);
            }
            PreliminaryLayoutResult.AllDayAreaScrollContainer = CreateAllDayArea();
        }
        protected abstract IEnumerable<SchedulerViewCellContainer> CreateCellContainers();
        /// <summary>Puts a new container's top below the containers laid out so far, before its
        /// cells are added there; the layout gives it the width of its cells.</summary>
        protected T Below<T>(T container) where T : SchedulerViewCellContainer {
            container.Bounds = new Rectangle(0, PreliminaryLayoutResult.CellContainers.LastOrDefault()?.Bounds.Bottom ?? 0, 0, CellSize.Height);
            return container;
        }
        protected virtual AllDayAreaScrollContainer CreateAllDayArea() { return null; }
        protected static T WithIntervalResource<T>(T container) where T : SchedulerViewCellContainer {
            container.IntervalResources.Add(new IntervalResource(container.Interval, container.Resource));
            return container;
        }
    }

    /// <summary>A column per day and resource over the visible time, and an all-day area.</summary>
    public class DayViewInfo : SchedulerViewInfoBase {
        public DayViewInfo(DayView view) : base(view) { }
        public new DayView View => (DayView)base.View;
        public AllDayAreaScrollContainer AllDayAreaScrollContainer => PreliminaryLayoutResult.AllDayAreaScrollContainer;
        protected override IEnumerable<SchedulerViewCellContainer> CreateCellContainers() {
            int x = 0;
            foreach (TimeInterval day in VisibleIntervals)
                foreach (Resource resource in GroupResources) {
                    var column = new DayViewColumn(day, resource) { ActualInterval = View.ActualVisibleTime.ToTimeInterval(day.Start) };
                    column.IntervalResources.Add(new IntervalResource(column.ActualInterval, resource));
                    column.Bounds = new Rectangle(x, 0, CellSize.Width, CellSize.Height * 48);
                    x += CellSize.Width;
                    column.AddCells(View.TimeScale, 0, 0);
                    for (int i = 0; i < column.Cells.Count; i++)
                        column.Cells[i].Bounds = column.Cells[i].ContentBounds = new Rectangle(column.Bounds.X, i * 20, CellSize.Width, 20);
                    yield return column;
                }
        }
        protected override AllDayAreaScrollContainer CreateAllDayArea() {
            var area = new AllDayAreaScrollContainer(VisibleIntervals.Interval.Clone(true));
            foreach (Resource resource in GroupResources)
                area.IntervalResources.Add(new IntervalResource(area.Interval, resource));
            return area;
        }
    }
    /// <summary>A SingleWeekViewInfo per week and resource, with a cell a day.</summary>
    public class WeekViewInfo : SchedulerViewInfoBase {
        public WeekViewInfo(WeekView view) : base(view) { }
        protected override IEnumerable<SchedulerViewCellContainer> CreateCellContainers() {
            TimeInterval all = VisibleIntervals.Interval;
            for (DateTime start = all.Start; start < all.End; start = start.AddDays(7))
                foreach (Resource resource in GroupResources) {
                    DateTime end = start.AddDays(7) < all.End ? start.AddDays(7) : all.End;
                    var week = Below(new SingleWeekViewInfo(new TimeInterval(start, end), resource));
                    week.AddCells(TimeSpan.FromDays(1), CellSize.Width, CellSize.Height);
                    yield return week;
                }
        }
    }
    public class MonthViewInfo : WeekViewInfo {
        public MonthViewInfo(MonthView view) : base(view) { }
        public bool CompressWeekend { get; set; }
        internal AppointmentFinalLayoutCalculator CreateFinalLayoutCalculator(GraphicsCache cache) {
            return new MonthViewAppointmentFinalLayoutCalculator(this, cache);
        }
    }
    /// <summary>A container per resource over the visible interval, with a cell per scale unit.</summary>
    public class TimelineViewInfo : SchedulerViewInfoBase {
        public TimelineViewInfo(TimelineView view) : base(view) { }
        protected override IEnumerable<SchedulerViewCellContainer> CreateCellContainers() {
            TimeScale scale = ((TimelineView)View).Scale;
            foreach (Resource resource in GroupResources) {
                var container = Below(new SchedulerViewCellContainer(VisibleIntervals.Interval, resource));
                container.AddCells(TimeSpan.Zero, CellSize.Width, CellSize.Height, d => scale.Ceil(d.AddTicks(1)));
                yield return WithIntervalResource(container);
            }
        }
    }
    /// <summary>A container per visible day.</summary>
    public class AgendaViewInfo : SchedulerViewInfoBase {
        public AgendaViewInfo(AgendaView view) : base(view) { }
        protected override IEnumerable<SchedulerViewCellContainer> CreateCellContainers() {
            foreach (TimeInterval day in VisibleIntervals) {
                var container = Below(new SchedulerViewCellContainer(day, ResourceEmpty.Resource));
                container.AddCells(TimeSpan.FromDays(1), CellSize.Width, CellSize.Height);
                yield return container;
            }
        }
    }
}

namespace DevExpress.XtraScheduler.Internal {
    using DevExpress.XtraScheduler.Drawing;
    /// <summary>The month view's horizontal final layout.</summary>
    class MonthViewAppointmentFinalLayoutCalculator : HorizontalAppointmentFinalLayoutCalculator {
        public MonthViewAppointmentFinalLayoutCalculator(SchedulerViewInfoBase viewInfo, GraphicsCache cache) : base(viewInfo, cache) { }
        public bool ForceInvisibleAppointmentCalculation { get; set; }
        protected override bool ShouldForceInvisibleAppointmentCalculation => ForceInvisibleAppointmentCalculation;
        protected override int AppointmentVerticalInterspacing => -1;
    }
}

namespace DevExpress.XtraScheduler.Native {
    using DevExpress.XtraScheduler.Drawing;

    public interface ISupportAppointmentsBase {
        AppointmentComparerProvider AppointmentComparerProvider { get; }
    }

    public class TimeIntervalWrapper {
        public TimeIntervalWrapper(TimeInterval interval) { Interval = interval; }
        public TimeInterval Interval { get; }
        public override bool Equals(object obj) { return obj is TimeIntervalWrapper other && Equals(other.Interval, Interval); }
        public override int GetHashCode() { return Interval.GetHashCode(); }
    }
    public class AsyncAppointmentsContainer {
        public AsyncAppointmentsContainer(IntervalObject intervalObject) { IntervalObject = intervalObject; }
        public IntervalObject IntervalObject { get; }
        public TimeInterval Interval => IntervalObject.Interval;
        public AppointmentBaseCollection Appointments { get; set; } = new AppointmentBaseCollection(DXCollectionUniquenessProviderType.ContainsHashtable);
    }

    /// <summary>Decides which appointments each interval and resource of a view holds.</summary>
    public abstract class LayoutContextBase {
        protected LayoutContextBase(SchedulerViewBase view) {
            View = view;
            DataHelper = new LayoutContextDataHelper(this);
        }
        public SchedulerViewBase View { get; }
        public SchedulerViewInfoBase ViewInfo => View.ViewInfo;
        public SchedulerControl Control => View.Control;
        public LayoutContextDataHelper DataHelper { get; }
        public ConcurrentDictionary<IntervalObject, AsyncAppointmentsContainer> VisibleAppointmentsCache { get; } = new ConcurrentDictionary<IntervalObject, AsyncAppointmentsContainer>();

        /// <summary>The driver that a view's layout calls: fills the containers of the intervals not
        /// yet cached, then filters and sorts each of them.</summary>
        public void CalculateAppointments(CancellationToken token) {
            List<IntervalObject> toFill = GetIntervalResourcesToFill();
            if (toFill.Count == 0) return;
            PutIntervalResourcesToCache(toFill);
            List<AsyncAppointmentsContainer> containers = toFill.Select(ir => VisibleAppointmentsCache[ir]).ToList();
            foreach (TimeIntervalWrapper wrapper in GetViewBasedIntervals()) {
                foreach (Appointment apt in DataHelper.GetAppointments(wrapper.Interval, View.VisibleResources, token)) {
                    IEnumerable<TimeInterval> snapped = SnapAppointmentIntervalToViewBasedBounds(new TimeInterval(apt.Start, apt.End));
                    if (snapped == null) continue;
                    foreach (TimeInterval interval in snapped)
                        foreach (AsyncAppointmentsContainer container in GetViewBasedIntervalResourcesFromAppointment(apt, interval, containers))
                            container.Appointments.Add(apt);
                }
            }
            foreach (AsyncAppointmentsContainer container in containers) {
                container.Appointments = FilterAppointments(container.Appointments, container.IntervalObject);
                SortAppointmentCollection((IntervalResource)container.IntervalObject);
            }
        }
        /// <summary>Drops the cached intervals that the view no longer shows.</summary>
        public virtual void CleanUp() {
            var current = new HashSet<IntervalObject>(GetViewBasedIntervalResources());
            foreach (IntervalObject stale in VisibleAppointmentsCache.Keys.Where(k => !current.Contains(k)).ToList())
                VisibleAppointmentsCache.TryRemove(stale, out _);
        }
        protected virtual void ClearCore(bool clearOccurrenceCache) {
            VisibleAppointmentsCache.Clear();
            if (clearOccurrenceCache) DataHelper.ClearOccurrenceCache();
        }
        public virtual void SortAppointmentCollection(IntervalResource ir) {
            if (VisibleAppointmentsCache.TryGetValue(ir, out AsyncAppointmentsContainer container))
                container.Appointments.Sort(CreateAppointmentComparer());
        }
        protected virtual List<IntervalObject> GetIntervalResourcesToFill() {
            return GetViewBasedIntervalResources().Where(ir => !VisibleAppointmentsCache.ContainsKey(ir)).ToList();
        }
        protected virtual void PutIntervalResourcesToCache(List<IntervalObject> intervalObjects) {
            foreach (IntervalObject ir in intervalObjects)
                VisibleAppointmentsCache.GetOrAdd(ir, new AsyncAppointmentsContainer(ir));
        }
        protected abstract IEnumerable<IntervalObject> GetViewBasedIntervalResources();
        protected virtual IEnumerable<TimeIntervalWrapper> GetViewBasedIntervals() {
            return GetViewBasedIntervalResources().Select(ir => new TimeIntervalWrapper(ir.Interval)).Distinct();
        }
        protected virtual IEnumerable<TimeInterval> SnapAppointmentIntervalToViewBasedBounds(TimeInterval interval) {
            return interval.IntersectsWithExcludingBoundsEx(GetViewActualVisibleTime()) ? new[] { interval } : null;
        }
        /// <summary>The containers whose interval the appointment (snapped to interval) overlaps and
        /// whose resource it carries.</summary>
        protected virtual List<AsyncAppointmentsContainer> GetViewBasedIntervalResourcesFromAppointment(Appointment apt, TimeInterval interval, IEnumerable<AsyncAppointmentsContainer> appointmentContainers) {
            var own = new TimeInterval(apt.Start, apt.End);
            return appointmentContainers.Where(c => c.Interval.IntersectsWithExcludingBoundsEx(interval) && c.Interval.IntersectsWithExcludingBoundsEx(own) && Carries(apt, c.IntervalObject)).ToList();
        }
        static bool Carries(Appointment apt, IntervalObject ir) {
            Resource resource = (ir as IntervalResource)?.Resource;
            return resource == null || resource.Id == EmptyResourceId.Id || apt.ResourceIds.Count == 0 || apt.ResourceIds.Contains(resource.Id);
        }
        protected virtual TimeInterval GetViewActualVisibleTime() { return View.GetVisibleIntervals().Interval; }
        protected virtual AppointmentBaseCollection FilterAppointments(AppointmentBaseCollection appointments, IntervalObject intervalObject) {
            var result = new AppointmentBaseCollection(DXCollectionUniquenessProviderType.ContainsHashtable);
            result.AddRange(appointments);
            return result;
        }
        protected internal virtual AppointmentBaseComparer CreateAppointmentComparer() {
            return ((ISupportAppointmentsBase)ViewInfo).AppointmentComparerProvider.CreateAppointmentComparer();
        }
    }
}

namespace DevExpress.XtraScheduler.Buttons.Internal {
    /// <summary>A header button that runs its command on the control when clicked.</summary>
    public class SchedulerButtonViewInfo : BorderObjectViewInfo {
        public Action<SchedulerControl> Command { get; set; }
        public void ProcessClick(SchedulerControl control) { Command?.Invoke(control); }
    }
}

namespace DevExpress.XtraScheduler.Drawing.Internal {
    public interface IPerPixelScrollInfo {
        Point GetOffsetPoint();
    }
    public interface IDateNavigatorObjectViewInfo {
        void SetShowHeader(bool showHeader);
        void SetView(DevExpress.XtraEditors.Controls.DateEditCalendarViewType view);
    }
    /// <summary>The date navigator's calendar view info.</summary>
    public class DateNavigatorCalendarViewInfo : DevExpress.XtraEditors.ViewInfo.CalendarObjectViewInfo, IDateNavigatorObjectViewInfo {
        public bool ShowHeader { get; private set; } = true;
        public DevExpress.XtraEditors.Controls.DateEditCalendarViewType View { get; private set; }
        public void SetShowHeader(bool showHeader) { ShowHeader = showHeader; }
        public void SetView(DevExpress.XtraEditors.Controls.DateEditCalendarViewType view) { View = view; }
    }
}
