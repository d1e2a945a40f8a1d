/*
 * More-button calculator for timeline scroll containers with auto-height appointments. An
 * appointment's scroll positions come from the top and bottom of its bounds in the container. It
 * counts toward a cell only if its interval overlaps the cell's interval beyond a shared boundary,
 * so an appointment that only touches the cell's edge is excluded.
 */
using  DevExpress.XtraScheduler.Drawing;
namespace DevExpress.XtraScheduler.Internal {
	#region TimelineViewScrollContainerMoreButtonsForAppointmentAutoHeightCalculator
	class TimelineViewScrollContainerMoreButtonsForAppointmentAutoHeightCalculator : TimelineViewScrollContainerMoreButtonsCalculatorBase<AppointmentViewInfo> {
		public TimelineViewScrollContainerMoreButtonsForAppointmentAutoHeightCalculator(SchedulerViewInfoBase viewInfo)
			: base(viewInfo) {
		}
		protected override bool IsFitToCell(int cellIndex, SchedulerViewCellBase cell, AppointmentViewInfo appointmentView) {
			return appointmentView.Interval.IntersectsWithExcludingBounds(cell.Interval);
		}
		protected override int CalculateAppointmentBottomScrollPosition(AppointmentViewInfo info, SchedulerViewCellContainer cellContainer) {
			return info.GetBoundsInContainer().Bottom;
		}
		protected override int CalculateAppointmentScrollPosition(AppointmentViewInfo info, SchedulerViewCellContainer cellContainer) {
			return info.GetBoundsInContainer().Top;
		}
	}
	#endregion
}
