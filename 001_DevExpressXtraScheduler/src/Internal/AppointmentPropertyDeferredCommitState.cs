/*
 * Counts open deferred-commit scopes per appointment and reports each commit flag as usable only
 * once that count is zero or below. Tracker.Begin creates or reuses the appointment's state and
 * increments it. End decrements it and drops the entry at zero, so a later Begin starts from a
 * fresh state with both flags cleared.
 */
using System.Collections.Generic;
using DevExpress.Utils.Serializing;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler.Internal {
	internal class AppointmentPropertyDeferredCommitState {
		#region Tracker

		public class Tracker {
			readonly Dictionary<Appointment, AppointmentPropertyDeferredCommitState> states = new Dictionary<Appointment, AppointmentPropertyDeferredCommitState>();

			public AppointmentPropertyDeferredCommitState Begin(Appointment apt) {
				var state = states.GetOrAdd(apt, () => new AppointmentPropertyDeferredCommitState());
				state.Count++;
				return state;
			}

			public void End(Appointment apt) {
				// An End without a matching Begin creates a state, takes it to -1 and removes it
				// at once.
				var state = states.GetOrAdd(apt, () => new AppointmentPropertyDeferredCommitState());
				state.Count--;

				if (state.Count <= 0) {
					states.Remove(apt);
				}
			}
		}

		int Count { get; set; }
		bool canCommitOriginalInterval = false;
		bool canCommitPatternOriginalInterval = false;

		public bool CanCommitOriginalInterval => CanApplyChanges && canCommitOriginalInterval;
		public bool CanCommitPatternOriginalInterval => CanApplyChanges && canCommitPatternOriginalInterval;
		bool CanApplyChanges => Count <= 0;

		public void CommitPatternOriginalInterval() {
			this.canCommitPatternOriginalInterval = true;
		}

		public void CommitOriginalInterval() {
			this.canCommitOriginalInterval = true;
		}


		#endregion
	}
}
