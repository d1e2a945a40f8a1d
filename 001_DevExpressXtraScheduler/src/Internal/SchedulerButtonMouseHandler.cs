/*
 * Forwards mouse move, leave, up and down to the buttons-panel handler of each tab area among the
 * active view's resource headers and of each tab within that area. The handlers get the underlying
 * Windows Forms mouse args, or null when the original args are of another type. The headers are
 * read from the active view on every call, so the panels follow view switches.
 */
using System.Collections.Generic;
using DevExpress.Portable.Input;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraScheduler.Drawing;
namespace DevExpress.XtraScheduler.Internal {
	internal class SchedulerButtonMouseHandler {
		public SchedulerButtonMouseHandler(SchedulerControl scheduler) {
			Scheduler = scheduler;
		}

		SchedulerControl Scheduler { get; }
		SchedulerViewInfoBase ViewInfo => Scheduler.ActiveView.ViewInfo;
		public void OnMouseMove(PortableMouseEventArgs e) {
			foreach (IButtonsPanelHandler panel in GetButtonsPanels()) {
				panel.OnMouseMove(e.OriginalEventArgs as System.Windows.Forms.MouseEventArgs);
			}
		}

		public void OnMouseLeave() {
			foreach (IButtonsPanelHandler panel in GetButtonsPanels()) {
				panel.OnMouseLeave();
			}
		}

		public void OnMouseUp(PortableMouseEventArgs e) {
			foreach (IButtonsPanelHandler panel in GetButtonsPanels()) {
				panel.OnMouseUp(e.OriginalEventArgs as System.Windows.Forms.MouseEventArgs);
			}
		}

		public void OnMouseDown(PortableMouseEventArgs e) {
			foreach (IButtonsPanelHandler panel in GetButtonsPanels()) {
				panel.OnMouseDown(e.OriginalEventArgs as System.Windows.Forms.MouseEventArgs);
			}
		}

		IEnumerable<IButtonsPanelHandler> GetButtonsPanels() {
			foreach (SchedulerHeader header in ViewInfo.ResourceHeaders) {
				TabArea tabArea = header as TabArea;
				// Enumeration stops at the first header that is not a tab area, so later headers
				// are never reached even if they are tab areas.
				if (tabArea == null)
					yield break;
				yield return tabArea.ButtonsPanel.Handler;
				foreach (SchedulerHeaderTab tab in tabArea.HeaderTabs) {
					yield return tab.ButtonsPanel.Handler;
				}
			}
		}
	}
}
