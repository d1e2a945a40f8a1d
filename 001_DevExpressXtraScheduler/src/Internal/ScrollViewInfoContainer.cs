/*
 * Holds view infos that sit in an area scrolled per pixel and maps their stored bounds to
 * on-screen bounds. GetVisualBounds shifts a held item up by the current vertical scroll offset.
 * For example, a cell with Top 200 under an offset of 50 is drawn at Top 150. Items it does not
 * hold, or a null scroll info, leave the bounds unchanged.
 */
namespace DevExpress.XtraScheduler.Internal {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using DevExpress.XtraScheduler.Drawing;
	using DevExpress.XtraScheduler.Drawing.Internal;
	using System.Linq;
	using DevExpress.XtraScheduler.Texts.Internal;
	using DevExpress.Utils.Text;
	internal class ScrollViewInfoContainer {
		IList<BorderObjectViewInfo> infos = new List<BorderObjectViewInfo>();
		private IPerPixelScrollInfo scrollInfo;
		public IPerPixelScrollInfo ScrollInfo {
			get => scrollInfo;
			set => scrollInfo = value;
		}
		public IList<BorderObjectViewInfo> Items => infos;
		public void AddRange(IEnumerable<BorderObjectViewInfo> items) {
			foreach (var item in items)
				this.Items.Add(item);
		}
		public Rectangle GetVisualBounds(BorderObjectViewInfo itemInfo) {
			if (!Items.Contains(itemInfo))
				return itemInfo.Bounds;
			var cellBounds = itemInfo.Bounds;
			var scroll = this.ScrollInfo?.GetOffsetPoint().Y ?? 0;
			return Rectangle.FromLTRB(cellBounds.Left,
				cellBounds.Top - scroll,
				cellBounds.Right,
				cellBounds.Bottom - scroll);
		}
		public bool Contains(BorderObjectViewInfo itemInfo) {
			return Items.Contains(itemInfo);
		}
	}
}
