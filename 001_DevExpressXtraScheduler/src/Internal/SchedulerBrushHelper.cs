/*
 * Maps appointment status types to GDI+ brushes and colors for appointments, time cells and the
 * timeline. Tentative and WorkingElsewhere get hatched patterns, and the other statuses get solid
 * fills. Every Get…Brush call creates a new brush. A companion method reads a representative color
 * back out of a brush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraScheduler.Internal {
	public static class SchedulerBrushHelper {
		static readonly Color TimelineOutOfOfficeColor = Color.FromArgb(153, 0, 153);
		static readonly Color TimelineBusyColor = Color.FromArgb(66, 66, 234);
		static readonly Color TimelineTentativeColor1 = Color.FromArgb(106, 106, 198);
		static readonly Color TimelineTentativeColor2 = Color.FromArgb(233, 236, 252);
		static readonly Color TimelineWorkingElsewhereColor1 = Color.FromArgb(68, 68, 68);
		static readonly Color TimelineWorkingElsewhereColor2 = Color.FromArgb(240, 240, 240);
		
		static readonly Color TimelineOutOfOfficeBorderColor = Color.FromArgb(122, 0, 122);
		static readonly Color TimelineBusyBorderColor = Color.FromArgb(53, 53, 219);
		static readonly Color TimelineTentativeBorderColor = Color.FromArgb(164, 165, 222);
		static readonly Color TimelineWorkingElsewhereBorderColor = Color.FromArgb(170, 170, 170);

		/// <summary>
		/// Tile size of the bitmap that a hatch pattern is rendered into when building a texture
		/// brush.
		/// </summary>
		static readonly Size TextureSize = new Size(8, 8);

		/// <summary>
		/// The caller's color becomes the hatch foreground for Tentative and the hatch background
		/// for WorkingElsewhere. GetColorFromAppointmentStatusType reads it back from those same
		/// places.
		/// </summary>
		public static Brush GetBrushFromAppointmentStatusType(AppointmentStatusType type, Color color) {
			switch(type) {
				case AppointmentStatusType.Tentative:
					return new HatchBrush(HatchStyle.WideUpwardDiagonal, color, Color.White);
				case AppointmentStatusType.WorkingElsewhere:
					return new HatchBrush(HatchStyle.Percent75, Color.White, color);
				default: return new SolidBrush(color);
			}
		}
		/// <summary>
		/// Cell fills are translucent: hatches use the color at alpha 150 and other statuses use
		/// alpha 60. OutOfOffice ignores the color argument and uses the default OutOfOffice status
		/// color at alpha 15.
		/// </summary>
		public static Brush GetCellBrushByStatusType(AppointmentStatusType type, Color color) {
			switch(type) {
				case AppointmentStatusType.Tentative:
					// The hatch brush is disposed as soon as it has been rasterized into the
					// texture, and only the texture brush is returned.
					using(HatchBrush brush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(150, color), Color.Transparent))
						return GetTextureBrushByHatchBrush(brush);
				case AppointmentStatusType.WorkingElsewhere:
					using(HatchBrush brush = new HatchBrush(HatchStyle.Percent75, Color.Transparent, Color.FromArgb(150, color)))
						return GetTextureBrushByHatchBrush(brush);
				case AppointmentStatusType.OutOfOffice:
					return new SolidBrush(Color.FromArgb(15, AppointmentStatusCollection.GetDefaultStatusColor(AppointmentStatusType.OutOfOffice)));
				default:
					return new SolidBrush(Color.FromArgb(60, color));
			}
		}
		/// <summary>
		/// Uses the fixed timeline palette above, so no appointment color is involved.
		/// </summary>
		public static Brush GetTimelineBrushByStatusType(AppointmentStatusType type) {
			switch(type) {
				case AppointmentStatusType.Tentative:
					using(HatchBrush brush = new HatchBrush(HatchStyle.BackwardDiagonal, TimelineTentativeColor1, TimelineTentativeColor2))
						return GetTextureBrushByHatchBrush(brush);
				case AppointmentStatusType.WorkingElsewhere:
					using(HatchBrush brush = new HatchBrush(HatchStyle.Percent75, TimelineWorkingElsewhereColor2, TimelineWorkingElsewhereColor1))
						return GetTextureBrushByHatchBrush(brush);
				case AppointmentStatusType.OutOfOffice:
					return new SolidBrush(TimelineOutOfOfficeColor);
				default:
					return new SolidBrush(TimelineBusyColor);
			}
		}
		public static Color GetTimelineCellBorderColorByStatusType(AppointmentStatusType type) {
			switch(type) {
				case AppointmentStatusType.Tentative:
					return TimelineTentativeBorderColor;
				case AppointmentStatusType.WorkingElsewhere:
					return TimelineWorkingElsewhereBorderColor;
				case AppointmentStatusType.OutOfOffice:
					return TimelineOutOfOfficeBorderColor;
				default:
					return TimelineBusyBorderColor;
			}
		}
		/// <summary>
		/// Paints the hatch over the whole 8x8 bitmap and wraps the result in a TextureBrush, which
		/// tiles the pattern when it fills larger areas.
		/// </summary>
		static Brush GetTextureBrushByHatchBrush(HatchBrush brush) {
			using(Bitmap bitmap = new Bitmap(TextureSize.Width, TextureSize.Height)) {
				using(Graphics gr = Graphics.FromImage(bitmap))
					gr.FillRectangle(brush, 0, 0, TextureSize.Width, TextureSize.Height);
				return new TextureBrush(bitmap);
			}
		}
		/// <summary>
		/// Reverses the encoding of GetBrushFromAppointmentStatusType. For example, (Tentative,
		/// Red) produces a hatch with foreground Red, so this returns Red. A solid brush returns
		/// its color, and any other brush returns White.
		/// </summary>
		public static Color GetColorFromAppointmentStatusType(AppointmentStatusType type, Brush brush) {
			HatchBrush hatch = brush as HatchBrush;
			SolidBrush solid = brush as SolidBrush;
			switch(type) {
				case AppointmentStatusType.Tentative:
					if (hatch != null)
						return hatch.ForegroundColor;
					if (solid != null)
						return solid.Color;
					return Color.White;
				case AppointmentStatusType.WorkingElsewhere:
					if (hatch != null)
						return hatch.BackgroundColor;
					if (solid != null)
						return solid.Color;
					return Color.White;
				default:
					if (solid != null)
						return solid.Color;
					return Color.White;
			}
		}
		/// <summary>
		/// Unlike the status-aware method, a hatch always yields its background color here.
		/// </summary>
		public static Color GetColor(Brush brush) {
			SolidBrush solidBrush = brush as SolidBrush;
			if (solidBrush != null)
				return solidBrush.Color;
			HatchBrush hatch = brush as HatchBrush;
			if (hatch != null)
				return hatch.BackgroundColor;
			return Color.White;
		}
	}
}
