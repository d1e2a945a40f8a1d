/*
 * Mouse handler state for a pressed scheduler button. On release it runs the button's click only
 * if the current hit is still that same button view info, then returns the handler to its default
 * state either way.
 */
using System;
using DevExpress.Portable.Input;
using DevExpress.XtraScheduler.Buttons.Internal;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler.Internal {
	internal class SchedulerButtonMouseHandlerState : SchedulerMouseHandlerState {
		public SchedulerButtonMouseHandlerState(SchedulerMouseHandler mouseHandler, SchedulerButtonViewInfo buttonInfo)
			: base(mouseHandler) {
			this.PressedButtonInfo = buttonInfo;
		}

		SchedulerControl SchedulerControl => (SchedulerControl)base.Control.Owner;
		SchedulerButtonViewInfo PressedButtonInfo { get; set; }

		public override void OnMouseUp(PortableMouseEventArgs e) {
			base.OnMouseUp(e);
			// Compares by reference, so a different view info instance never triggers the click.
			if (Object.ReferenceEquals(MouseHandler.CurrentHitInfo.ViewInfo, PressedButtonInfo))
				PressedButtonInfo.ProcessClick(SchedulerControl);
			MouseHandler.SwitchToDefaultState();
		}


		public override void Start() {
			base.Start();
		}

		public override void Finish() {
			base.Finish();
		}
	}
}
