/*
 * Turns the laid-out appointments of one horizontal cell container into view infos. Appointments
 * whose row position does not fit the cell height are dropped unless the derived class forces them
 * to be built. As it walks the appointments, it records per cell the highest hidden position and
 * the count of hidden appointments. Appointments that fit only when no more button is shown are
 * collected and, after the walk, hidden behind the button if a cell they span holds a recorded
 * position. If cancellation is requested, everything built so far is disposed.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using System.Collections.Generic;
using System.Linq;
namespace DevExpress.XtraScheduler.Internal {
	#region HorizontalAppointmentFinalLayoutCalculator
	abstract class HorizontalAppointmentFinalLayoutCalculator : AppointmentFinalLayoutCalculator {
		protected HorizontalAppointmentFinalLayoutCalculator(SchedulerViewInfoBase viewInfo, GraphicsCache cache)
			: base(viewInfo, cache) {
			// A negative interspacing from the derived class falls back to the painter's vertical
			// interspacing.
			this.AppointmentOffset = this.AppointmentVerticalInterspacing;
			if(this.AppointmentOffset < 0)
				this.AppointmentOffset = Painter.VerticalInterspacing;
			// Height reserved for a more button is the long more button height plus two painter
			// vertical interspacings.
			this.moreButtonHeight = this.ViewInfo.LongMoreButtonHeight + 2 * this.Painter.VerticalInterspacing;
		}
		int moreButtonHeight;
		internal int MoreButtonHeight { get { return moreButtonHeight; } }
		protected override int AppointmentOffset { get; }
		protected abstract bool ShouldForceInvisibleAppointmentCalculation { get; }
		protected virtual bool ShouldForceMaxAppointmentPositionByCellsCalculation { get { return false; } }
		protected abstract int AppointmentVerticalInterspacing { get; }
		protected override AppointmentViewInfoCollection CalculateFinalLayoutForCellInfo(AppointmentLayoutInfoCollection appointmentLayoutInfoCollection, SchedulerViewCellContainer cellContainer) {
			AppointmentViewInfoCollection result = new AppointmentViewInfoCollection();
			if (appointmentLayoutInfoCollection.Count == 0)
				return result;
			int cellCount = cellContainer.Cells.Count;
			// Every cell starts at -1, meaning no position recorded yet; the hiding pass treats
			// only values above zero as occupied.
			cellContainer.MaxAppointmentPositionByCells = Enumerable.Repeat((double)-1, cellCount).ToArray();
			List<AppointmentViewInfoLayoutInfoPair> mayHideByMoreButtonAppointments = null;
			if (ViewInfo.ShowNumbersInMoreButtons) {
				cellContainer.InvisibleAppointmentCountByCells = new int[cellCount];
				// The list stays null when numbers are off or invisible appointments are forced to
				// be built, and a null list turns the hiding pass into a no-op.
				mayHideByMoreButtonAppointments = ShouldForceInvisibleAppointmentCalculation ? null : new List<AppointmentViewInfoLayoutInfoPair>();
			}
			// Both limits use only the first visible cell's content height. The second subtracts
			// the more button's height, giving the last row index that fits when a more button is
			// shown.
			int appointmentMaxIndex = CalculateAppointmentMaxIndex(cellContainer.Cells[cellContainer.FirstVisibleIndex].ContentBounds.Height);
			int appointmentMaxIndexWithMoreButton = CalculateAppointmentMaxIndex(cellContainer.Cells[cellContainer.FirstVisibleIndex].ContentBounds.Height - MoreButtonHeight);
			CellContainerLayoutInfo cellContainerLayoutInfo = new CellContainerLayoutInfo(cellContainer);
			cellContainerLayoutInfo.MaxAppointmentPosition = appointmentLayoutInfoCollection.MaxPosition;
			foreach(AppointmentLayoutInfo info in appointmentLayoutInfoCollection) {
				if (ViewInfo.CancellationToken.IsCancellationRequested) {
					result.ForEach(x => x.Dispose());
					return new AppointmentViewInfoCollection();
				}
				if (ShouldForceMaxAppointmentPositionByCellsCalculation)
					CalculatedMaxAppointmentPositionByCells(cellContainer, info, info.Position);
				// The fit test is skipped only when appointments stretch in GrowAndShrink mode,
				// where every appointment is built.
				if (StretchAppointmentsMode != StretchAppointmentsMode.GrowAndShrink || !StretchAppointments) {
					if (info.Position > appointmentMaxIndex) {
						CalculatedInvisibleAppointmentCountByCells(cellContainer, info);
						if (!ShouldForceMaxAppointmentPositionByCellsCalculation)
							CalculatedMaxAppointmentPositionByCells(cellContainer, info, info.Position);
						// Hidden appointments are still counted, but they are built below only
						// when the derived class forces invisible appointments to be calculated.
						if (!ShouldForceInvisibleAppointmentCalculation)
							continue;
					}
				}
				AppointmentViewInfo res = CreateAppointmentViewInfo(info, cellContainerLayoutInfo);
				result.Add(res);
				if (StretchAppointmentsMode != StretchAppointmentsMode.GrowAndShrink || !StretchAppointments) {
					// Positions above this limit fit the cell but would overlap a more button if
					// one appears.
					if (info.Position > appointmentMaxIndexWithMoreButton && mayHideByMoreButtonAppointments != null)
						mayHideByMoreButtonAppointments.Add(new AppointmentViewInfoLayoutInfoPair(res, info));
				}
			}
			// A cancellation after the loop also discards the built view infos, before any
			// appointment is hidden.
			if (ViewInfo.CancellationToken.IsCancellationRequested) {
				result.ForEach(x => x.Dispose());
				return new AppointmentViewInfoCollection();
			}
			HideAppointmentsIntersectedWithMoreButtons(mayHideByMoreButtonAppointments, cellContainerLayoutInfo);
			return result;
		}
		protected virtual void HideAppointmentsIntersectedWithMoreButtons(List<AppointmentViewInfoLayoutInfoPair> mayHideByMoreButtonAppointments, CellContainerLayoutInfo cellContainerLayoutInfo) {
			if (mayHideByMoreButtonAppointments == null)
				return;
			SchedulerViewCellContainer cellContainer = cellContainerLayoutInfo.CellContainer;
			foreach (AppointmentViewInfoLayoutInfoPair viewAppointmentPair in mayHideByMoreButtonAppointments) {
				bool occupiedByOtherAppointments = false;
				AppointmentLayoutInfo layoutInfo = viewAppointmentPair.LayoutInfo;
				for (int i = layoutInfo.StartCellIndex; i <= layoutInfo.EndCellIndex; i++) {
					// Any spanned cell with a recorded position above zero marks the appointment
					// for hiding.
					if (cellContainer.MaxAppointmentPositionByCells[i] > 0) {
						occupiedByOtherAppointments = true;
						break;
					}
				}
				if (occupiedByOtherAppointments)
					HideAppointmentIntersectedWithMoreButton(cellContainer, viewAppointmentPair);
			}
		}
		protected virtual void HideAppointmentIntersectedWithMoreButton(SchedulerViewCellContainer cellContainer, AppointmentViewInfoLayoutInfoPair layoutPair) {
			AppointmentLayoutInfo layoutInfo = layoutPair.LayoutInfo;
			AppointmentViewInfo appointmentInfo = layoutPair.ViewInfo;
			// Recording the appointment as hidden in its cells makes the more button's count and
			// max position include it.
			CalculatedMaxAppointmentPositionByCells(cellContainer, layoutInfo, layoutInfo.Position);
			CalculatedInvisibleAppointmentCountByCells(cellContainer, layoutInfo);
			appointmentInfo.Visibility.InvisibleMoreButton = true;
		}
		protected virtual int CalculateAppointmentMaxIndex(int cellHeight) {
			// Adding one offset lets n rows of height h plus n gaps fit in n*(h+offset). Example:
			// height 100, paddings 2 and 2, offset 2, row height 20 gives 98/22 = 4 rows, so index
			// 3. Returns -1 for nonpositive space, a value equal to int.MaxValue, or a nonpositive
			// row height.
			double bounds = (double)cellHeight - Painter.TopPadding - Painter.BottomPadding + AppointmentOffset;
			if (bounds == int.MaxValue || bounds <= 0 || AppointmentViewInfoHeight <= 0)
				return -1;
			return (int)(bounds / (AppointmentViewInfoHeight + AppointmentOffset)) - 1;
		}
	}
	#endregion
}
