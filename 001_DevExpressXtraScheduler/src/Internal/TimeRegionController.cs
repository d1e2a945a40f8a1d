/*
 * Decides whether appointments, recurring series or a bare time range on one resource may be
 * edited under a list of time regions, and cuts appointment intervals into view-sized steps for
 * layout. Each CanEdit overload feeds CanEditAppointment, which expands every matching region into
 * concrete intervals, converts them from client time and lets RaiseTimeRegionCustomize, and any
 * Customize handler, give the verdict. Results have three states: null means no region decided,
 * false blocks editing. The layout context classes supply cell container intervals and a step
 * interval that the base class walks across the visible time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler.Internal.Implementations;

namespace DevExpress.XtraScheduler.Internal {
	using DevExpress.XtraScheduler;

	public class AgendaViewLayoutContext : IntervalLayoutContextBase {
		public AgendaViewLayoutContext(AgendaView view) : base(view) { }
		/// <summary>
		/// The agenda step is the whole visible interval, so the base walk yields at most one step;
		/// it is cloned because the walk moves the step's Start.
		/// </summary>
		protected override TimeInterval CalculateStepInterval(TimeInterval viewInterval) {
			return viewInterval.Clone();
		}
	}
}

namespace DevExpress.XtraScheduler.Internal {
	using DevExpress.XtraScheduler.Localization;
	#region TimeRegionController

	internal class TimeRegionController {
		public TimeRegionController(IList<TimeRegion> timeRegion) {
			this.TimeRegions = timeRegion;
		}
		public TimeSpan TimeRegionValidationInterval { get; set; } = SchedulerOptionsBehavior.DefaultTimeRegionValidationInterval;
		public TimeZoneHelper TimeZoneHelper { get; set; }
		IList<TimeRegion> TimeRegions { get; set; }

		public event EventHandler<TimeRegionCustomizeEventArgs> Customize;

		/// <summary>
		/// Stops at the first appointment that gets false; returns true only if at least one got
		/// true, and null if none was decided, including for an empty collection.
		/// </summary>
		public bool? CanEdit(AppointmentBaseCollection appointments) {
			bool hasTimeRegions = false;
			foreach (Appointment apt in appointments) {
				bool? canEdit = CanEdit(apt);
				if (canEdit != null) {
					if (canEdit == false)
						return canEdit;
					hasTimeRegions = true;
				}
			}
			return hasTimeRegions ? new bool?(true) : new bool?();
		}
		public bool? CanEdit(Appointment apt) {
			if (this.TimeRegions.Count <= 0)
				return null;
			// A series' whole span is checked, but no longer than TimeRegionValidationInterval, so
			// a long or endless pattern is validated only over a window of that length.
			if (apt.Type == AppointmentType.Pattern) {
				OccurrenceCalculator calculator = OccurrenceCalculator.CreateInstance(apt.RecurrenceInfo);
				TimeInterval interval = calculator.CalcSequenceInterval(apt);
				if (interval.Duration > this.TimeRegionValidationInterval)
					interval.Duration = this.TimeRegionValidationInterval;
				return CanEditAppointment(apt, interval, apt.ResourceIds);
			}
			else
				return CanEditAppointment(apt, new TimeInterval(apt.Start, apt.End), apt.ResourceIds);
		}
		/// <summary>
		/// The resource must not be null since its Id is read; with no appointment passed, no
		/// occurrence alignment takes place.
		/// </summary>
		public bool? CanEdit(TimeInterval interval, Resource resource) {
			TimeInterval validInterval = interval;
			AppointmentResourceIdCollection resourceIds = new AppointmentResourceIdCollection();
			resourceIds.Add(resource.Id);
			return CanEditAppointment(null, validInterval, resourceIds);
		}
		bool? CanEditAppointment(Appointment appointment, TimeInterval interval, AppointmentResourceIdCollection resources) {
			// Regions are tried from last to first, so a later region in the list takes
			// precedence; a region with no resource ids applies to every resource.
			foreach (TimeRegion timeRegion in TimeRegions.Reverse()) {
				if (timeRegion.ResourceIds.Count > 0 &&
					!ResourceBase.InternalAreResourceIdsCollectionsIntersect(timeRegion.ResourceIds, resources))
					continue;
				TimeInterval validInterval = interval;
				TimeZoneInfo tzInfo = TimeZoneHelper != null ? TimeZoneHelper.ClientTimeZone : null;
				OccurrenceCalculator calculator = null;
				if (appointment != null && appointment.Type == AppointmentType.Pattern)
					calculator = OccurrenceCalculator.CreateInstance(appointment.RecurrenceInfo);
				// A region interval that fully contains the checked interval decides outright; a
				// partial overlap only ends the search when it is not editable. For example, a
				// non-editable 9:00–12:00 region against an 11:00–13:00 appointment returns false.
				foreach (TimeInterval clientTimeInterval in TimeRegionIntervalsCalculator.Calculate(timeRegion, interval, TimeZoneHelper)) {
					TimeInterval timeRegionInterval = TimeZoneHelper == null ? clientTimeInterval : TimeZoneHelper.FromClientTime(clientTimeInterval);
					if (calculator != null) {
						// For a series, an occurrence is found starting from one tick before the
						// region starts, and that occurrence's start plus the appointment duration
						// becomes the interval tested.
						int occurrenceIndex = calculator.FindNearestOccurrenceIndex(appointment, timeRegionInterval.Start.AddTicks(-1));
						DateTime validStart = calculator.CalcOccurrenceStartTime(occurrenceIndex);
						validInterval = new TimeInterval(validStart, appointment.Duration);
					}
					if (timeRegionInterval.Contains(validInterval))
						return RaiseTimeRegionCustomize(timeRegion, appointment, validInterval, resources);
					else {
						if (timeRegionInterval.IntersectsWithExcludingBounds(validInterval) &&
							!RaiseTimeRegionCustomize(timeRegion, appointment, validInterval, resources))
							return false;
					}
				}
			}
			return null;
		}
		bool RaiseTimeRegionCustomize(TimeRegion timeRegion, Appointment apt, TimeInterval interval, IList<object> resourceIds) {
			// With no handlers, the region's own Editable flag is the answer; otherwise handlers
			// start from that flag and the value they leave wins.
			if (Customize == null)
				return timeRegion.Editable;
			TimeRegionCustomizeEventArgs args = new TimeRegionCustomizeEventArgs(timeRegion, apt, interval, resourceIds);
			args.Editable = timeRegion.Editable;
			Customize(this, args);
			return args.Editable;
		}
	}
	#endregion
}

namespace DevExpress.XtraScheduler.Internal {
	using DevExpress.XtraScheduler.Drawing;
	using DevExpress.XtraScheduler.Native;
	using System.Collections.Generic;

	public abstract class IntervalLayoutContextBase : LayoutContextBase {
		protected abstract TimeInterval CalculateStepInterval(TimeInterval viewInterval);
		protected IntervalLayoutContextBase(SchedulerViewBase view) : base(view) { }
		protected override IEnumerable<IntervalObject> GetViewBasedIntervalResources() {
			foreach (var cellContainer in ViewInfo.PreliminaryLayoutResult.CellContainers) {
				if (cellContainer.ResourceCategory != null)
					yield return new IntervalCategory(cellContainer.Interval, cellContainer.ResourceCategory);
				else
					yield return new IntervalResource(cellContainer.Interval, cellContainer.Resource);
			}
		}
		protected override IEnumerable<TimeIntervalWrapper> GetViewBasedIntervals() {
			// The set drops intervals shared by several containers, such as the same day under
			// different resources, so each one is returned once; the order is not fixed.
			var intervalsHash = new HashSet<TimeIntervalWrapper>();
			foreach (var cellContainer in ViewInfo.PreliminaryLayoutResult.CellContainers)
				intervalsHash.Add(new TimeIntervalWrapper(cellContainer.Interval));
			foreach (var interval in intervalsHash)
				yield return interval;
		}
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToViewBasedBounds(TimeInterval interval) {
			var viewActualVisibleInterval = GetViewActualVisibleTime();
			if (!interval.IntersectsWithExcludingBoundsEx(viewActualVisibleInterval))
				yield break;
			var stepInterval = CalculateStepInterval(viewActualVisibleInterval);
			// Each step moves forward by its own duration. With day steps and an appointment
			// running Tue 10:00 to Wed 02:00, the Tue and Wed steps are returned, then the walk
			// stops because the appointment ends within Wed.
			while (stepInterval.End <= viewActualVisibleInterval.End) {
				if (stepInterval.IntersectsWithExcludingBoundsEx(interval) && stepInterval.IntersectsWithExcludingBoundsEx(viewActualVisibleInterval))
					yield return stepInterval.Clone();
				if (interval.End <= stepInterval.End) yield break;
				stepInterval.Start += stepInterval.Duration;
			}
		}
	}
}
