/*
 * Builds the day view's cache of visible appointments by splitting the view into the all-day area
 * and the time-cell columns. The all-day area takes part only when the view shows it and does not
 * force every appointment into time cells, and that condition is re-read on each call. Interval
 * resources come from the preliminary layout result, and those not yet cached get empty
 * containers. Appointment intervals are then snapped to the all-day interval, to one visible-time
 * window per day, or to whole columns. Filtering sends appointments longer than a day only to
 * all-day intervals while the all-day area is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraScheduler.Internal {
	#region DayViewLayoutContext
	public class DayViewLayoutContext : LayoutContextBase {
		#region Ctor
		public DayViewLayoutContext(DayView view)
			: base(view) {
			this.DayView = view;
		}
		#endregion 
		public DayView DayView { get; private set; }
		protected bool IsAllDayAreaAvailable {
			// Both conditions must hold; with ShowAllAppointmentsAtTimeCells set, long
			// appointments are laid out in time cells like any other.
			get { return !this.DayView.ShowAllAppointmentsAtTimeCells && this.DayView.ShowAllDayArea; }
		}
		#region CleanUp
		public override void CleanUp() {
			// Without an all-day area the base cleanup handles everything.
			if (!IsAllDayAreaAvailable) {
				base.CleanUp();
				return;
			}
			IEnumerable<IntervalObject> viewIntervalResources = GetViewBasedIntervalResources();
			// Cached keys that the current layout no longer produces are stale; any stale key
			// leads to a full clear below rather than removal of just those keys.
			List<IntervalObject> intervalResoucesToRemove = VisibleAppointmentsCache.Where(
				(cacheEntry) => !viewIntervalResources.Contains(cacheEntry.Key)).Select(cacheEntry => cacheEntry.Key).ToList();
			if (intervalResoucesToRemove.Count == 0)
				return;
			// Clears without dropping the occurrence cache, then resynchronizes storage
			// appointments so the cache can be refilled for the new layout.
			ClearCore(false);
			DataHelper.SynchronizeStorageAppointments();
		}
		public override void SortAppointmentCollection(IntervalResource ir) {
			base.SortAppointmentCollection(ir);
		}
		protected override void ClearCore(bool clearOccurrenceCache) {
			base.ClearCore(clearOccurrenceCache);
		}
		#endregion
		#region Methods
		protected override List<IntervalObject> GetIntervalResourcesToFill() {
			// Returns only resources missing from the cache, so a repeated fill skips intervals
			// that are already cached.
			return GetViewBasedIntervalResources().Where((ir) => !VisibleAppointmentsCache.ContainsKey(ir)).ToList();
		}
		protected override void PutIntervalResourcesToCache(List<IntervalObject> intervalObject) {
			// GetOrAdd keeps any container already stored for the key and adds an empty one
			// otherwise.
			foreach (IntervalObject ir in intervalObject)
				VisibleAppointmentsCache.GetOrAdd(ir, new AsyncAppointmentsContainer(ir));
		}
		protected override IEnumerable<IntervalObject> GetViewBasedIntervalResources() {
			// All-day intervals are yielded before the column intervals.
			if(IsAllDayAreaAvailable) {
				AllDayAreaScrollContainer allDayAreaScrollContainer = DayView.ViewInfo.PreliminaryLayoutResult.AllDayAreaScrollContainer;
				foreach(IntervalObject interval in allDayAreaScrollContainer.IntervalResources)
					yield return interval;
			}
			SchedulerViewCellContainerCollection cellContainers = DayView.ViewInfo.PreliminaryLayoutResult.CellContainers;
			foreach(DayViewColumn column in cellContainers) {
				foreach(IntervalObject interval in column.IntervalResources)
					yield return interval;
			}
		}
		protected override IEnumerable<TimeIntervalWrapper> GetViewBasedIntervals() {
			if(IsAllDayAreaAvailable)
				yield return new TimeIntervalWrapper(DayView.ViewInfo.PreliminaryLayoutResult.AllDayAreaScrollContainer.Interval);
			TimeIntervalCollection intervals = DayView.ViewInfo.VisibleIntervals;
			foreach(TimeInterval interval in intervals)
				yield return new TimeIntervalWrapper(interval);
		}
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToViewBasedBounds(TimeInterval interval) {
			// A long appointment maps to the single all-day interval, or to null (not an empty
			// sequence) when it does not overlap that interval beyond a shared bound.
			if (IsAllDayAreaAvailable && interval.LongerThanADay) {
				if (!DayView.ViewInfo.AllDayAreaScrollContainer.Interval.IntersectsWithExcludingBoundsEx(interval))
					return null;
				TimeInterval allDayAreaInterval = DayView.ViewInfo.AllDayAreaScrollContainer.Interval.Clone(true);
				return new TimeInterval[] { allDayAreaInterval };
			}
			// Visible time of a day or less uses per-day windows; a longer span uses whole column
			// intervals.
			if (DayView.ActualVisibleTime.Duration.TotalDays <= 1)
				return SnapAppointmentIntervalToNormalView(interval);
			else
				return SnapAppointmentIntervalToProlongedView(interval);
		}
		protected override List<AsyncAppointmentsContainer> GetViewBasedIntervalResourcesFromAppointment(Appointment apt, TimeInterval interval, IEnumerable<AsyncAppointmentsContainer> appointmentContainers) {
			if (IsAllDayAreaAvailable && apt.LongerThanADay)
				return base.GetViewBasedIntervalResourcesFromAppointment(apt, interval, appointmentContainers.Where(x => x.Interval.AllDay));
			else
				return base.GetViewBasedIntervalResourcesFromAppointment(apt, interval, appointmentContainers.Where(x => !x.Interval.AllDay));
		}
		protected override TimeInterval GetViewActualVisibleTime() {
			TimeInterval visibleInterval = DayView.GetVisibleIntervals().Interval;
			TimeOfDayInterval actualVisibleTimes = DayView.ActualVisibleTime;
			if (actualVisibleTimes.Duration == TimeSpan.Zero)
				return visibleInterval;
			// Example: visible days D to D+1 at midnight and visible time 08:00–18:00 give an end
			// offset of -6h, so the result is D 08:00 to D 18:00. A zero-length visible time
			// returns the whole visible interval.
			TimeSpan actualEndTime = actualVisibleTimes.End - TimeSpan.FromDays(1);
			DateTime actualStart = visibleInterval.Start.Date.Add(actualVisibleTimes.Start);
			DateTime actualEnd = visibleInterval.End.Add(actualEndTime);
			return new TimeInterval(actualStart, actualEnd);
		}
		IEnumerable<TimeInterval> SnapAppointmentIntervalToNormalView(TimeInterval interval) {
			//there might be an appointment that intersects twice with visible time
			TimeInterval normalViewInterval = GetViewActualVisibleTime();
			if(!interval.IntersectsWithExcludingBoundsEx(normalViewInterval))	
				yield break;
			DateTime start;
			// An appointment starting at or after the daily visible start gets that day's window;
			// an earlier start takes the previous day's window, but never one before the view's
			// first visible day.
			if (interval.Start.TimeOfDay >= DayView.ActualVisibleTime.Start)
				start = interval.Start.Date.Add(DayView.ActualVisibleTime.Start);
			else {
				DateTime visibleNextDayStart = DayView.VisibleStart.Add(DayView.ActualVisibleTime.Start);
				DateTime visibleCurrDayStart = interval.Start.Date.AddDays(-1).Add(DayView.ActualVisibleTime.Start);
				start = visibleNextDayStart > visibleCurrDayStart ? visibleNextDayStart : visibleCurrDayStart;
			}
			// Each window is as long as the daily visible time.
			TimeInterval actualDuration = new TimeInterval(start, start.Add(DayView.ActualVisibleTime.Duration));
			// Walks day by day, yielding a copy of each window that overlaps both the appointment
			// and the visible range, and stops once a window reaches the appointment's end.
			while (actualDuration.End <= normalViewInterval.End) {
				if (actualDuration.IntersectsWithExcludingBoundsEx(interval) && actualDuration.IntersectsWithExcludingBoundsEx(normalViewInterval)) {
					yield return actualDuration.Clone(false);
				}
				if (interval.End <= actualDuration.End)
					yield break;
				actualDuration.Start = actualDuration.Start.AddDays(1);
			}
		}
		IEnumerable<TimeInterval> SnapAppointmentIntervalToProlongedView(TimeInterval interval) {
			foreach (SchedulerViewCellContainer cellContainer in DayView.ViewInfo.PreliminaryLayoutResult.CellContainers) {
				// The cast requires every cell container here to be a DayViewColumn.
				DayViewColumn column = (DayViewColumn)cellContainer;
				TimeInterval columnInterval = column.ActualInterval;
				if (columnInterval.IntersectsWithExcludingBoundsEx(interval))
					yield return columnInterval;
			}
		}
		protected override AppointmentBaseCollection FilterAppointments(AppointmentBaseCollection appointments, IntervalObject intervalObject) {
			AppointmentBaseCollection apts = base.FilterAppointments(appointments, intervalObject);
			// The result collection is built without uniqueness checks.
			AppointmentBaseCollection filteredApts = new AppointmentBaseCollection(DXCollectionUniquenessProviderType.None);
			DayView view = (DayView)ViewInfo.View;
			// All-day intervals keep only long appointments; time-cell intervals keep every
			// appointment when the all-day area is unused, and otherwise only the shorter ones.
			if (intervalObject.Interval.AllDay) {
				foreach (Appointment apt in apts)
					if (apt.LongerThanADay)
						filteredApts.Add(apt);
			}
			else {
				foreach (Appointment apt in apts)
					if (!IsAllDayAreaAvailable || !apt.LongerThanADay)
						filteredApts.Add(apt);
			}
			return filteredApts;
		}
		#endregion
	}
	#endregion
}
