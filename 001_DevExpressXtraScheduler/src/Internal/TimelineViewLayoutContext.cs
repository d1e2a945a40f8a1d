/*
 * Timeline-view layout context. Its interval objects are each cell container's IntervalResources
 * in order, and each navigation step spans the whole view interval.
 */
using System.Collections.Generic;
namespace DevExpress.XtraScheduler.Internal {
	public class TimelineViewLayoutContext : IntervalLayoutContextBase {
		TimelineView timelineView;
		public TimelineViewLayoutContext(TimelineView view)
			: base(view) {
			timelineView = view;
		}
		/// <summary>
		/// The iterator is lazy, so PreliminaryLayoutResult is read only when the caller enumerates
		/// it.
		/// </summary>
		protected override IEnumerable<IntervalObject> GetViewBasedIntervalResources() {
			foreach (DevExpress.XtraScheduler.Drawing.SchedulerViewCellContainer cellContainer in ViewInfo.PreliminaryLayoutResult.CellContainers) {
				foreach (IntervalObject obj in cellContainer.IntervalResources)
					yield return obj;
			}
		}
		protected override TimeInterval CalculateStepInterval(TimeInterval viewInterval) {
			return viewInterval.Clone(false);
		}
	}
}
