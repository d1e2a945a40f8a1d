/*
 * Extends the change manager so that, while the control is resized in async mode, the final layout
 * pass skips appointment calculation. The full layout and scroll bar update is queued to run
 * afterwards, unless instant updates on resize are enabled or the active view is WorkWeek.
 */
using System.Collections.Generic;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.Internal {
	public class WinSchedulerControlChangeManager : SchedulerControlChangeManager {
		public WinSchedulerControlChangeManager(SchedulerControl scheduler, List<SchedulerControlChangeType> changeTypes, ChangeActions actions)
			: base(changeTypes, actions) {
			this.Scheduler = scheduler;
		}
		SchedulerControl Scheduler { get; set; }
		protected internal override ChangeActions RecalcFinalLayout() {
			if (!IsResizing || !Scheduler.GetActualUseAsyncMode() || Scheduler.OptionsBehavior.InstantLayoutUpdateOnResize)
				return base.RecalcFinalLayout();
			// Reaching this line already means resizing in async mode, so only the WorkWeek view
			// check matters.
			if (IsResizing && Scheduler.GetActualUseAsyncMode() && Scheduler.ActiveViewType == SchedulerViewType.WorkWeek)
				return base.RecalcFinalLayout();
			// Suppression is reset in finally, so an exception in the base recalculation cannot
			// leave appointments permanently uncalculated.
			Scheduler.ActiveView.SuppressCalculateAppointments = true;
			try {
				ChangeActions actions = base.RecalcFinalLayout();
				Scheduler.ActionQueue.EnqueueAction(ForceApplyChangesBoundsChanged);
				return actions;
			} finally {
				Scheduler.ActiveView.SuppressCalculateAppointments = false;
			}
		}
		void ForceApplyChangesBoundsChanged() {
			Scheduler.ApplyChanges(SchedulerControlChangeType.LayoutChanged | SchedulerControlChangeType.ScrollBars);
		}
	}	
}
