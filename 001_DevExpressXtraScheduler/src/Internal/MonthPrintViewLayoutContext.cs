/*
 * Month print-view layout context that narrows each week's interval so it skips cells whose
 * content the print view hides at either end.
 */
using DevExpress.XtraScheduler.Printing;
namespace DevExpress.XtraScheduler.Internal {
	public class MonthPrintViewLayoutContext : MonthViewLayoutContext {
		MonthPrintView monthPrintView;
		public MonthPrintViewLayoutContext(MonthPrintView view)
			: base(view) {
			monthPrintView = view;
		}
		protected override IntervalResource CreateIntervalResource(DevExpress.XtraScheduler.Drawing.SingleWeekViewInfo week, int startIndex, int endIndex) {
			// Both loops stop while a single cell remains, so the interval is never empty.
			// Example: startIndex 0 and endIndex 7 with cells 0 and 6 hidden become 1 and 6, so
			// the interval spans cells 1 to 5.
			while (monthPrintView.ViewInfo.ShouldHideCellContent(week.Cells[startIndex]) && startIndex < endIndex - 1)
				startIndex++;
			while (monthPrintView.ViewInfo.ShouldHideCellContent(week.Cells[endIndex - 1]) && startIndex < endIndex - 1)
				endIndex--;
			return base.CreateIntervalResource(week, startIndex, endIndex);
		}
	}
}
