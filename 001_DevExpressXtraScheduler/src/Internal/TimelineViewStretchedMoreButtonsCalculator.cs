/*
 * Places a timeline more button at the bottom of a cell's content area. The area is inset by the
 * appointment painter's left and right padding and by the cell's border width on the leading side.
 * The width is the measured content plus the skin's content padding, capped at the padded cell
 * width. The height is the long more button height, raised one pixel plus one interspacing above
 * the padded bottom.
 */
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler.Drawing;
using System;
using System.Drawing;
namespace DevExpress.XtraScheduler.Internal {
	#region TimelineViewStretchedMoreButtonsCalculator
	class TimelineViewStretchedMoreButtonsCalculator : TimelineViewMoreButtonsCalculator {
		public TimelineViewStretchedMoreButtonsCalculator(SchedulerViewInfoBase viewInfo)
			: base(viewInfo) {
		}
		internal override void CalculateMoreButtonLayout(MoreButton moreButton, SchedulerViewCellBase cell, AppointmentLayoutMode layoutMode) {
			int bounds = cell.ContentBounds.Y;
			// In relative layout the Y becomes zero, so the bounds are measured from the cell's
			// own top rather than the container's.
			if (layoutMode == AppointmentLayoutMode.Relative)
				bounds -= cell.ContentBounds.Y;
			AppointmentPainter appointmentPainter = ViewInfo.Painter.AppointmentPainter;
			int offset = Painter.IsRightToLeft ? cell.RightBorderBounds.Width : cell.LeftBorderBounds.Width;
			Rectangle cellBounds = new Rectangle(cell.ContentBounds.X + appointmentPainter.LeftPadding + offset,
				bounds,
				cell.ContentBounds.Width - (appointmentPainter.LeftPadding + appointmentPainter.RightPadding) - offset,
				cell.ContentBounds.Height);
			Size preferredSize = CalculateMoreButtonContentSize(GraphicsCachePool.GetCache(ViewInfo.ScaleDPI, ViewInfo.View?.Control?.DirectXProvider?.DirectXPaint), moreButton, cellBounds);
			MoreButtonPainter moreButtonPainter = ViewInfo.Painter.MoreButtonPainter;
			SkinPaddingEdges contentPadding = moreButtonPainter.ContentPadding;
			int contentWidth = preferredSize.Width + contentPadding.Width;
			int height = ViewInfo.LongMoreButtonHeight;
			int left = cellBounds.Left;
			int right = cellBounds.Right;
			// The button is as wide as its measured content plus padding. Left-to-right places it
			// against the right edge, clamped so it never starts left of the padded cell.
			// Right-to-left puts it at the left edge.
			int x = IsRightToLeft ? Math.Min(right, left) : Math.Max(left, right - contentWidth);
			int width = Math.Min(contentWidth, right - left);
			int y = cellBounds.Bottom - height - 1 - Painter.VerticalInterspacing;
			moreButton.Bounds = new Rectangle(x, y, width, height);
			// The content area is inset horizontally by the skin's content padding and vertically
			// by the appointment painter's top and bottom padding.
			moreButton.ContentBounds = new Rectangle(x + contentPadding.Left, y + appointmentPainter.TopPadding, width - contentPadding.Width, height - appointmentPainter.TopPadding - appointmentPainter.BottomPadding);
		}
	}
	#endregion
}
