/*
 * Week-view layout context that turns each week of the preliminary layout into interval objects.
 * With date grouping and visible resources, a week is split after its Sunday cell. Date grouping
 * without resources yields one interval per cell with the empty resource. In other cases one
 * interval covers the whole week. A category, when present, takes precedence over the week's
 * resource, and steps are seven days from the view start.
 */
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using System.Collections.Generic;
namespace DevExpress.XtraScheduler.Internal {
	public class WeekViewLayoutContext : IntervalLayoutContextBase {
		public WeekViewLayoutContext(WeekView view)
			: base(view) {
		}
		protected override IEnumerable<IntervalObject> GetViewBasedIntervalResources() {
			foreach (SingleWeekViewInfo week in ViewInfo.PreliminaryLayoutResult.CellContainers) {
				if (View.ActualGroupType == SchedulerGroupType.Date && View.VisibleResources.Count > 0) {
					int startIndex = 0;
					// The first part ends with the Sunday cell; a week with no Sunday (int.MinValue)
					// is one part.
					int sundayIndex = GetSundayCellIndex(week);
					int endIndex = sundayIndex < 0 ? week.Cells.Count : sundayIndex + 1;
					// Example: seven cells from Wednesday to Tuesday have Sunday at index 4. The
					// first part covers cells 0 to 4. Cell 5 is a Monday, so the second part
					// covers cells 5 to 6.
					while (startIndex < week.Cells.Count) {
						TimeInterval interval = new TimeInterval(week.Cells[startIndex].Interval.Start, week.Cells[endIndex - 1].Interval.End);
						if (week.ResourceCategory != null)
							yield return new IntervalCategory(interval, (IResourceCategory)week.ResourceCategory);
						else
							yield return new IntervalResource(interval, week.Resource);
						startIndex = endIndex;
						// A later part ends right after its first cell only when that cell is a
						// Sunday. Otherwise it runs to the end of the week.
						endIndex = week.Cells.Count != startIndex && (int)week.Cells[startIndex].Interval.Start.DayOfWeek == 0 ?
							startIndex + 1 : week.Cells.Count;
					}
				}
				else {
					if (View.ActualGroupType == SchedulerGroupType.Date && View.VisibleResources.Count == 0) {
						foreach (ITimeCell timeCell in week.Cells)
							yield return new IntervalResource(timeCell.Interval, ResourceEmpty.Resource);
					}
					else {
						TimeInterval interval = new TimeInterval(week.Cells[0].Interval.Start, week.Cells[week.Cells.Count - 1].Interval.End);
						if (week.ResourceCategory != null)
							yield return new IntervalCategory(interval, (IResourceCategory)week.ResourceCategory);
						else
							yield return new IntervalResource(interval, week.Resource);
					}
				}
			}
		}
		protected override TimeInterval CalculateStepInterval(TimeInterval viewInterval) {
			// Each navigation step is seven days from the start of the view interval.
			return new TimeInterval(viewInterval.Start, System.TimeSpan.FromDays(7));
		}
		protected int GetSundayCellIndex(SingleWeekViewInfo week) {
			for (int i = 0; i < week.Cells.Count; i++) {
				// DayOfWeek value 0 is Sunday.
				if ((int)week.Cells[i].Interval.Start.DayOfWeek == 0)
					return i;
			}
			return int.MinValue;
		}
	}
}
