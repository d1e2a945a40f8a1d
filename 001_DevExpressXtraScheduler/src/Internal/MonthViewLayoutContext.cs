/*
 * Month-view layout context. Each week of the preliminary layout becomes one interval resource
 * that spans its cells and carries the week's resource. Appointments are ordered with the
 * week-view comparer from the view info's provider.
 */
using DevExpress.XtraScheduler.Native;
using System.Collections.Generic;
namespace DevExpress.XtraScheduler.Internal {
	public class MonthViewLayoutContext : WeekViewLayoutContext {
		MonthView monthView;
		public MonthViewLayoutContext(MonthView view)
			: base(view) {
			monthView = view;
		}
		/// <summary>
		/// Builds one interval resource over the cells of each week of the preliminary layout,
		/// through CreateIntervalResource, instead of splitting weeks the way the base class does.
		/// </summary>
		protected override IEnumerable<IntervalObject> GetViewBasedIntervalResources() {
			List<IntervalObject> intervals = new List<IntervalObject>();
			foreach (DevExpress.XtraScheduler.Drawing.SingleWeekViewInfo week in ViewInfo.PreliminaryLayoutResult.CellContainers) {
				intervals.Add(CreateIntervalResource(week, 0, week.Cells.Count));
			}
			return intervals;
		}
		/// <summary>
		/// endIndex is exclusive. The interval runs from the start of cell startIndex to the end of
		/// cell endIndex - 1, so at least one cell is required.
		/// </summary>
		protected virtual IntervalResource CreateIntervalResource(DevExpress.XtraScheduler.Drawing.SingleWeekViewInfo week, int startIndex, int endIndex) {
			return new IntervalResource(new TimeInterval(week.Cells[startIndex].Interval.Start,
				week.Cells[endIndex - 1].Interval.End), week.Resource);
		}
		protected internal override AppointmentBaseComparer CreateAppointmentComparer() {
			// The week-view comparer comes from the view info's provider. A null ViewInfo falls
			// back to the default comparer.
			ISupportAppointmentsBase supportAppointmentBase = (ISupportAppointmentsBase)ViewInfo;
			if (supportAppointmentBase != null)
				return supportAppointmentBase.AppointmentComparerProvider.CreateWeekViewAppointmentComparer();
			return AppointmentComparerProvider.CreateDefaultAppointmentComparer();
		}
	}
}
