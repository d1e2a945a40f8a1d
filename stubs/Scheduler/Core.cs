// Stand-in for the scheduler core that part 001 builds on (outside code that no registry
// serves), written from its callers in 001_DevExpressXtraScheduler/src: time intervals, time
// scales, time zones, appointments, daily/weekly recurrence, resources, time regions, storages,
// comparers, statuses and colour schemas. Value types do their small real work.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DevExpress.Utils;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
    /// <summary>[Start, End) with a duration that a Start change keeps.</summary>
    public class TimeInterval {
        public static TimeInterval Empty => new TimeInterval(DateTime.MinValue, TimeSpan.Zero);
        DateTime start;
        TimeSpan duration;
        public TimeInterval(DateTime start, DateTime end) : this(start, end - start) { }
        public TimeInterval(DateTime start, TimeSpan duration) {
            this.start = start;
            this.duration = duration < TimeSpan.Zero ? TimeSpan.Zero : duration;
        }
        public DateTime Start { get => start; set => start = value; }
        public DateTime End {
            get => start + duration;
            set { if (value < start) start = value; duration = value - start; }
        }
        public TimeSpan Duration { get => duration; set => duration = value < TimeSpan.Zero ? TimeSpan.Zero : value; }
        public bool AllDay { get; set; }
        public bool LongerThanADay => Duration >= TimeSpan.FromDays(1);
        public static bool IsEmpty(TimeInterval interval) { return interval == null || interval.Duration == TimeSpan.Zero; }
        public bool Contains(DateTime date) { return Start <= date && date <= End; }
        public bool Contains(TimeInterval other) { return Start <= other.Start && other.End <= End; }
        public bool IntersectsWith(TimeInterval other) { return Start <= other.End && other.Start <= End; }
        public bool IntersectsWithExcludingBounds(TimeInterval other) { return Start < other.End && other.Start < End; }
        /// <summary>As IntersectsWithExcludingBounds, but a zero-length interval counts where it starts.</summary>
        public bool IntersectsWithExcludingBoundsEx(TimeInterval other) {
            if (Duration == TimeSpan.Zero) return other.Start <= Start && (Start < other.End || other.Duration == TimeSpan.Zero && Start == other.Start);
            if (other.Duration == TimeSpan.Zero) return Start <= other.Start && other.Start < End;
            return IntersectsWithExcludingBounds(other);
        }
        public TimeInterval Intersect(TimeInterval other) {
            DateTime s = Start > other.Start ? Start : other.Start;
            DateTime e = End < other.End ? End : other.End;
            return e < s ? Empty : new TimeInterval(s, e);
        }
        public TimeInterval Clone() { return new TimeInterval(Start, Duration) { AllDay = AllDay }; }
        public TimeInterval Clone(bool allDay) { return new TimeInterval(Start, Duration) { AllDay = allDay }; }
        public TimeOfDayInterval ToTimeOfDayInterval() { return new TimeOfDayInterval(Start.TimeOfDay, Start.TimeOfDay + Duration); }
        public override bool Equals(object obj) {
            return obj is TimeInterval other && other.Start == Start && other.Duration == Duration && other.AllDay == AllDay;
        }
        public override int GetHashCode() { return Start.GetHashCode() ^ Duration.GetHashCode() ^ AllDay.GetHashCode(); }
        public override string ToString() { return string.Format("[{0:g} - {1:g}){2}", Start, End, AllDay ? " all day" : ""); }
    }

    public class TimeOfDayInterval {
        public TimeOfDayInterval(TimeSpan start, TimeSpan end) { Start = start; End = end; }
        public TimeSpan Start { get; }
        public TimeSpan End { get; }
        public TimeSpan Duration => End - Start;
        public TimeInterval ToTimeInterval(DateTime date) { return new TimeInterval(date.Date + Start, date.Date + End); }
        public override bool Equals(object obj) { return obj is TimeOfDayInterval o && o.Start == Start && o.End == End; }
        public override int GetHashCode() { return Start.GetHashCode() ^ End.GetHashCode(); }
    }

    public class TimeIntervalCollection : List<TimeInterval> {
        public TimeIntervalCollection() { }
        public TimeIntervalCollection(IEnumerable<TimeInterval> items) : base(items) { }
        /// <summary>From the first start to the last end.</summary>
        public TimeInterval Interval => Count == 0 ? TimeInterval.Empty : new TimeInterval(this.Min(i => i.Start), this.Max(i => i.End));
    }

    public abstract class TimeScale {
        public abstract DateTime Floor(DateTime date);
        public abstract DateTime Ceil(DateTime date);
        public virtual bool IsDateVisible(DateTime date) { return true; }
    }
    public class TimeScaleFixedInterval : TimeScale {
        public TimeScaleFixedInterval(TimeSpan value) { Value = value; }
        public TimeSpan Value { get; }
        public override DateTime Floor(DateTime date) { return new DateTime(date.Ticks - date.Ticks % Value.Ticks); }
        public override DateTime Ceil(DateTime date) { DateTime f = Floor(date); return f == date ? date : f + Value; }
    }
    public class TimeScaleDay : TimeScaleFixedInterval {
        public TimeScaleDay() : base(TimeSpan.FromDays(1)) { }
    }
    public class TimeScaleHour : TimeScaleFixedInterval {
        public TimeScaleHour() : base(TimeSpan.FromHours(1)) { }
    }

    /// <summary>Converts between the client's time zone and the storage's.</summary>
    public class TimeZoneHelper {
        public TimeZoneHelper() : this(TimeZoneInfo.Local, TimeZoneInfo.Local) { }
        public TimeZoneHelper(TimeZoneInfo clientTimeZone, TimeZoneInfo storageTimeZone) {
            ClientTimeZone = clientTimeZone; StorageTimeZone = storageTimeZone;
        }
        public TimeZoneInfo ClientTimeZone { get; }
        public TimeZoneInfo StorageTimeZone { get; }
        DateTime Convert(DateTime date, TimeZoneInfo from, TimeZoneInfo to) {
            return from == to ? date : TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(date, DateTimeKind.Unspecified), from, to);
        }
        public DateTime FromClientTime(DateTime date) { return Convert(date, ClientTimeZone, StorageTimeZone); }
        public DateTime ToClientTime(DateTime date) { return Convert(date, StorageTimeZone, ClientTimeZone); }
        public TimeInterval FromClientTime(TimeInterval interval) {
            return new TimeInterval(FromClientTime(interval.Start), FromClientTime(interval.End)) { AllDay = interval.AllDay };
        }
    }

    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }
    public enum AppointmentStatusType { Free, Tentative, Busy, OutOfOffice, WorkingElsewhere }
    public enum SchedulerGroupType { None, Date, Resource }
    public enum SchedulerViewType { Day, WorkWeek, Week, Month, Timeline, Agenda, FullWeek, Gantt, Year }

    /// <summary>
    /// Here Appointment is a class that code can create with new and that keeps its own values. In
    /// the library it is an interface whose objects come from the storage's CreateAppointment, so
    /// constructing one directly only works against this stub.
    /// </summary>
    public class Appointment {
        public Appointment() : this(AppointmentType.Normal) { }
        public Appointment(AppointmentType type) { Type = type; }
        public Appointment(DateTime start, TimeSpan duration, string subject = "") : this() {
            Start = start; Duration = duration; Subject = subject;
        }
        public AppointmentType Type { get; set; }
        public DateTime Start { get; set; }
        public TimeSpan Duration { get; set; }
        public DateTime End { get => Start + Duration; set => Duration = value - Start; }
        public bool AllDay { get; set; }
        public bool LongerThanADay => AllDay || Duration >= TimeSpan.FromDays(1);
        public string Subject { get; set; } = "";
        public string Location { get; set; } = "";
        public TimeSpan? ReminderTimeBeforeStart { get; set; }
        public object RowHandle { get; set; }
        public Appointment RecurrencePattern { get; set; }
        public RecurrenceInfo RecurrenceInfo { get; set; }
        public AppointmentResourceIdCollection ResourceIds { get; } = new AppointmentResourceIdCollection();
        public object ResourceId {
            get => ResourceIds.Count > 0 ? ResourceIds[0] : EmptyResourceId.Id;
            set { ResourceIds.Clear(); if (value != null && value != EmptyResourceId.Id) ResourceIds.Add(value); }
        }
        public override string ToString() { return Subject; }
    }

    public class AppointmentResourceIdCollection : List<object> { }
    public class AppointmentBaseCollection : DXCollection<Appointment> {
        public AppointmentBaseCollection() { }
        public AppointmentBaseCollection(DXCollectionUniquenessProviderType uniqueness) : base(uniqueness) { }
    }

    /// <summary>
    /// Only daily and weekly recurrence exist in this stub, while the library's enum also has
    /// Monthly and Yearly among others.
    /// </summary>
    public enum RecurrenceType { Daily, Weekly }
    public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }
    /// <summary>
    /// The bits match the library's weekday flags, but the library's WeekendDays member (Sunday |
    /// Saturday) is missing here.
    /// </summary>
    [Flags]
    public enum WeekDays { None = 0, Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
        WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday, EveryDay = 127 }

    public class RecurrenceInfo {
        public RecurrenceType Type { get; set; }
        public DateTime Start { get; set; }
        /// <summary>The last day an occurrence may start on, with Range EndByDate.</summary>
        public DateTime End { get; set; }
        public int Periodicity { get; set; } = 1;
        public WeekDays WeekDays { get; set; } = WeekDays.EveryDay;
        public RecurrenceRange Range { get; set; }
        public int OccurrenceCount { get; set; }
    }

    /// <summary>Daily and weekly occurrences of a RecurrenceInfo.</summary>
    public class OccurrenceCalculator {
        readonly RecurrenceInfo info;
        OccurrenceCalculator(RecurrenceInfo info) { this.info = info; }
        public static OccurrenceCalculator CreateInstance(RecurrenceInfo info) { return new OccurrenceCalculator(info); }
        /// <summary>
        /// timeZone is ignored in this stub, so occurrences step by plain DateTime arithmetic with
        /// no daylight-saving adjustment. The library's calculator computes them in the given zone.
        /// </summary>
        public static OccurrenceCalculator CreateInstance(RecurrenceInfo info, TimeZoneInfo timeZone) { return new OccurrenceCalculator(info); }

        IEnumerable<DateTime> Starts(RecurrenceInfo recurrence) {
            int count = 0;
            int period = Math.Max(1, recurrence.Periodicity);
            DateTime first = recurrence.Start;
            DateTime weekStart = first.Date.AddDays(-(int)first.DayOfWeek);
            for (long step = 0; ; step++) {
                IEnumerable<DateTime> candidates = recurrence.Type == RecurrenceType.Daily
                    ? new[] { first.AddDays(step * period) }
                    : Enumerable.Range(0, 7).Select(d => weekStart.AddDays(step * 7 * period + d) + first.TimeOfDay)
                        .Where(d => d >= first && (recurrence.WeekDays & (WeekDays)(1 << (int)d.DayOfWeek)) != 0);
                foreach (DateTime start in candidates) {
                    if (recurrence.Range == RecurrenceRange.EndByDate && start.Date > recurrence.End.Date) yield break;
                    if (recurrence.Range == RecurrenceRange.OccurrenceCount && count >= recurrence.OccurrenceCount) yield break;
                    if (start.Year >= 9999) yield break;
                    count++;
                    yield return start;
                }
            }
        }
        public TimeInterval CalcSequenceInterval(RecurrenceInfo recurrence, TimeSpan duration) {
            DateTime first = Starts(recurrence).DefaultIfEmpty(recurrence.Start).First();
            if (recurrence.Range == RecurrenceRange.NoEndDate)
                return new TimeInterval(first, DateTime.MaxValue);
            DateTime last = Starts(recurrence).DefaultIfEmpty(first).Last();
            return new TimeInterval(first, last + duration);
        }
        public TimeInterval CalcSequenceInterval(Appointment pattern) { return CalcSequenceInterval(pattern.RecurrenceInfo ?? info, pattern.Duration); }
        /// <summary>The starts of the occurrences that overlap interval.</summary>
        public IEnumerable<DateTime> CalcOccurrences(TimeInterval interval, RecurrenceInfo recurrence, TimeSpan duration) {
            return Starts(recurrence).TakeWhile(s => s < interval.End).Where(s => new TimeInterval(s, duration).IntersectsWithExcludingBoundsEx(interval)).ToList();
        }
        /// <summary>The first occurrence that ends after date (the last one when none does).</summary>
        public int FindNearestOccurrenceIndex(Appointment pattern, DateTime date) {
            int index = 0;
            foreach (DateTime start in Starts(pattern.RecurrenceInfo ?? info)) {
                if (start + pattern.Duration > date) return index;
                index++;
            }
            return Math.Max(0, index - 1);
        }
        public DateTime CalcOccurrenceStartTime(int index) { return Starts(info).Skip(index).First(); }
        public Appointment CalcOccurrenceByIndex(int index, Appointment pattern) {
            return new Appointment(AppointmentType.Occurrence) {
                Start = CalcOccurrenceStartTime(index), Duration = pattern.Duration, Subject = pattern.Subject, RecurrencePattern = pattern
            };
        }
    }

    public class TimeRegion {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public RecurrenceInfo Recurrence { get; set; }
        public List<DateTime> ExceptionDates { get; } = new List<DateTime>();
        public AppointmentResourceIdCollection ResourceIds { get; } = new AppointmentResourceIdCollection();
        public bool Editable { get; set; }
    }
    public class TimeRegionCustomizeEventArgs : EventArgs {
        public TimeRegionCustomizeEventArgs(TimeRegion timeRegion, Appointment appointment, TimeInterval interval, IList<object> resourceIds) {
            TimeRegion = timeRegion; Appointment = appointment; Interval = interval; ResourceIds = resourceIds;
        }
        public TimeRegion TimeRegion { get; }
        public Appointment Appointment { get; }
        public TimeInterval Interval { get; }
        public IList<object> ResourceIds { get; }
        public bool Editable { get; set; }
    }

    public static class EmptyResourceId {
        public static readonly object Id = new object();
    }
    public class ResourceBase {
        public static bool InternalAreResourceIdsCollectionsIntersect(IList<object> ids1, IList<object> ids2) {
            return ids1.Any(id => ids2.Contains(id));
        }
    }
    /// <summary>
    /// Resource is a class with a public constructor here, while the library's Resource is an
    /// interface that the storage's CreateResource makes.
    /// </summary>
    public class Resource : ResourceBase {
        public Resource(object id, string caption = "") { Id = id; Caption = caption; }
        public object Id { get; }
        public string Caption { get; set; }
        public override string ToString() { return Caption; }
    }
    public static class ResourceEmpty {
        public static readonly Resource Resource = new Resource(EmptyResourceId.Id, "(none)");
    }
    public class ResourceBaseCollection : List<Resource> { }
    public interface IResourceCategory { string Caption { get; } }
    public class ResourceCategory : IResourceCategory {
        public string Caption { get; set; }
    }

    public class SchedulerOptionsBehavior {
        public static readonly TimeSpan DefaultTimeRegionValidationInterval = TimeSpan.FromDays(365);
        public bool InstantLayoutUpdateOnResize { get; set; }
    }
    public class SchedulerOptionsFlyout {
        public bool SubjectAutoHeight { get; set; }
    }

    /// <summary>Matches an appointment whose resources include a visible one; an appointment without
    /// resources, or no visible resources, matches.</summary>
    public class AppointmentResourcesMatchFilter {
        public AppointmentResourcesMatchFilter(ResourceBaseCollection visibleResources) { VisibleResources = visibleResources; }
        public ResourceBaseCollection VisibleResources { get; }
        public bool Match(Appointment apt) {
            if (VisibleResources == null || VisibleResources.Count == 0 || apt.ResourceIds.Count == 0) return true;
            return VisibleResources.Any(r => apt.ResourceIds.Contains(r.Id));
        }
    }

    public class AppointmentDataStorage {
        public List<AppointmentItem> Items { get; } = new List<AppointmentItem>();
        public AppointmentItem Add(AppointmentItem apt) { Items.Add(apt); return apt; }
        /// <summary>An appointment that the storage does not hold yet is new.</summary>
        public bool IsNewAppointment(Appointment apt) { return !Items.Contains(apt as AppointmentItem); }
    }
    public interface IInternalSchedulerStorage {
        void ClearOccurrenceCache();
    }
    public class SchedulerDataStorage : IInternalSchedulerStorage {
        public AppointmentDataStorage Appointments { get; } = new AppointmentDataStorage();
        public int OccurrenceCacheClears { get; private set; }
        /// <summary>
        /// This stub keeps no occurrence cache and only counts the calls, whereas the library's
        /// storage drops its cached occurrences here.
        /// </summary>
        public void ClearOccurrenceCache() { OccurrenceCacheClears++; }
        /// <summary>The appointments that overlap interval and pass the filter, sorted by comparer.</summary>
        public AppointmentBaseCollection GetAppointmentsForLayoutContext(TimeInterval interval, SchedulerControl control, AppointmentResourcesMatchFilter filter, AppointmentBaseComparer comparer, CancellationToken token) {
            // In this stub, control is ignored, and a recurring pattern is tested by its own Start
            // and End without being expanded into occurrences. The library's storage returns the
            // occurrences that fall in the interval. Because of the Ex test, a zero-length
            // appointment that starts exactly at interval.Start is still included.
            var result = new AppointmentBaseCollection(DXCollectionUniquenessProviderType.None);
            foreach (AppointmentItem apt in Appointments.Items) {
                token.ThrowIfCancellationRequested();
                if (new TimeInterval(apt.Start, apt.End).IntersectsWithExcludingBoundsEx(interval) && filter.Match(apt))
                    result.Add(apt);
            }
            result.Sort(comparer);
            return result;
        }
    }
    public class SchedulerStorage : SchedulerDataStorage {
        public AppointmentBaseCollection GetAppointmentsForLayoutContext(TimeInterval interval, SchedulerControl control, AppointmentResourcesMatchFilter filter, AppointmentBaseComparer comparer) {
            return GetAppointmentsForLayoutContext(interval, control, filter, comparer, CancellationToken.None);
        }
    }

    public interface IAppointmentLayoutInfo {
        Appointment Appointment { get; }
    }
    public class CustomAppointmentSortEventArgs : EventArgs {
        public CustomAppointmentSortEventArgs(IAppointmentLayoutInfo first, IAppointmentLayoutInfo second) { SetValues(first, second); }
        public IAppointmentLayoutInfo AppointmentLayoutInfo1 { get; private set; }
        public IAppointmentLayoutInfo AppointmentLayoutInfo2 { get; private set; }
        public int Result { get; set; }
        public void SetValues(IAppointmentLayoutInfo first, IAppointmentLayoutInfo second) {
            AppointmentLayoutInfo1 = first; AppointmentLayoutInfo2 = second; Result = 0;
        }
    }
    public interface ISupportCustomAppointmentLayout {
        void RaiseCustomAppointmentSort(CustomAppointmentSortEventArgs e);
    }

    public static class AppointmentStatusCollection {
        public static Color GetDefaultStatusColor(AppointmentStatusType type) {
            switch (type) {
                case AppointmentStatusType.Tentative: return Color.FromArgb(217, 217, 255);
                case AppointmentStatusType.Busy: return Color.FromArgb(0, 0, 255);
                case AppointmentStatusType.OutOfOffice: return Color.FromArgb(128, 0, 128);
                case AppointmentStatusType.WorkingElsewhere: return Color.FromArgb(160, 160, 160);
                default: return Color.White;
            }
        }
    }
    public class UserInterfaceObjectWin {
        public UserInterfaceObjectWin(Brush brush) { Brush = brush; }
        public Brush Brush { get; set; }
    }

    public class SchedulerColorSchema {
        public SchedulerColorSchema(Color baseColor) { Cell = baseColor; }
        public Color Cell { get; set; }
    }
    /// <summary>Schemas by key; a key's list is indexed cyclically.</summary>
    public class SchedulerColorSchemaCollectionBase<T> : DXCollection<T> where T : SchedulerColorSchema {
        public T GetSchema(int key, int index) {
            List<T> matches = this.Where(s => s.Cell.ToArgb() == key).ToList();
            if (matches.Count == 0) matches = this.ToList();
            return matches.Count == 0 ? null : matches[Math.Abs(index) % matches.Count];
        }
    }
}

namespace DevExpress.XtraScheduler.Internal.Implementations {
    public class RecurrenceChain {
        public AppointmentBaseCollection RecurrenceExceptions { get; } = new AppointmentBaseCollection();
    }
    /// <summary>An appointment as the storage holds it.</summary>
    public class AppointmentItem : Appointment {
        public AppointmentItem() { }
        public AppointmentItem(AppointmentType type) : base(type) { }
        public AppointmentItem(DateTime start, TimeSpan duration, string subject = "") : base(start, duration, subject) { }
        public int RecurrenceIndex { get; set; }
        public RecurrenceChain RecurrenceChain { get; } = new RecurrenceChain();
    }
}

namespace DevExpress.XtraScheduler.Native {
    public static class DictionaryExtensions {
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create) {
            if (!dictionary.TryGetValue(key, out TValue value))
                dictionary[key] = value = create();
            return value;
        }
    }

    public abstract class AppointmentBaseComparer : IComparer<Appointment> {
        public abstract int Compare(Appointment x, Appointment y);
    }
    /// <summary>Earlier start first, then the longer one, then CompareAppointmentHandles.</summary>
    public class AppointmentTimeIntervalComparer : AppointmentBaseComparer {
        public override int Compare(Appointment x, Appointment y) {
            if (ReferenceEquals(x, y)) return 0;
            int result = x.Start.CompareTo(y.Start);
            if (result == 0) result = -x.End.CompareTo(y.End);
            return result != 0 ? result : CompareAppointmentHandles(x, y);
        }
        protected internal virtual int CompareAppointmentHandles(Appointment aptX, Appointment aptY) {
            return System.Collections.Comparer.Default.Compare(aptX.RowHandle, aptY.RowHandle);
        }
        protected int CompareHandlersAsInt(int x, int y) { return x.CompareTo(y); }
    }
    /// <summary>Week-view order: appointments longer than a day first, then the time order.</summary>
    public class WeekViewAppointmentComparer : AppointmentTimeIntervalComparer {
        readonly AppointmentTimeIntervalComparer inner;
        public WeekViewAppointmentComparer(AppointmentTimeIntervalComparer inner) { this.inner = inner; }
        public override int Compare(Appointment x, Appointment y) {
            int result = y.LongerThanADay.CompareTo(x.LongerThanADay);
            return result != 0 ? result : inner.Compare(x, y);
        }
    }
    public class ExternalAppointmentTimeIntervalComparer : AppointmentBaseComparer {
        readonly IComparer<Appointment> external;
        public ExternalAppointmentTimeIntervalComparer(IComparer<Appointment> external) { this.external = external; }
        public override int Compare(Appointment x, Appointment y) { return external.Compare(x, y); }
    }
    public class ExternalWeekViewAppointmentComparer : ExternalAppointmentTimeIntervalComparer {
        public ExternalWeekViewAppointmentComparer(IComparer<Appointment> external) : base(external) { }
    }
    /// <summary>Creates the comparers; an IComparer&lt;Appointment&gt; that the service provider
    /// offers takes priority.</summary>
    public class AppointmentComparerProvider {
        public AppointmentComparerProvider(IServiceProvider provider) { Provider = provider; }
        public IServiceProvider Provider { get; }
        public static AppointmentBaseComparer CreateDefaultAppointmentComparer() { return new AppointmentTimeIntervalComparer(); }
        protected IComparer<Appointment> GetExternalAppointmentComparer() {
            return Provider?.GetService(typeof(IComparer<Appointment>)) as IComparer<Appointment>;
        }
        public virtual AppointmentBaseComparer CreateAppointmentComparer() { return CreateDefaultAppointmentComparer(); }
        public virtual AppointmentBaseComparer CreateWeekViewAppointmentComparer() { return new WeekViewAppointmentComparer(new AppointmentTimeIntervalComparer()); }
    }
}

namespace DevExpress.XtraScheduler.Internal {
    using DevExpress.XtraScheduler.Native;
    class WeekViewAppointmentItemComparer : WeekViewAppointmentComparer {
        public WeekViewAppointmentItemComparer(AppointmentDataStorage storage) : base(new AppointmentItemTimeIntervalComparer(storage)) { }
    }
}
