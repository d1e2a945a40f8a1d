/*
 * Renders a UI object's brush into a new bitmap of the given size and outlines it with one-pixel
 * black strips on all four sides.
 */
using DevExpress.Utils;
using System.Drawing;
namespace DevExpress.XtraScheduler {
    public static class UserInterfaceObjectWinHelper {
        public static System.Drawing.Bitmap CreateBitmap(UserInterfaceObjectWin uiObject, int width, int height) {
            return CreateBitmap(uiObject.Brush, width, height);
        }
        /// <summary>
        /// The caller owns the returned bitmap. A null brush skips the fill so only the black edges
        /// are drawn, and a non-positive width or height makes the Bitmap constructor throw
        /// ArgumentException.
        /// </summary>
        internal static System.Drawing.Bitmap CreateBitmap(System.Drawing.Brush brush, int width, int height) {
            Rectangle bounds = new Rectangle(0, 0, width, height);
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(bounds.Width, bounds.Height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image)) {
                if (brush != null)
                    graphics.FillRectangle(brush, bounds);
                // Edges are drawn after the fill so they stay black over it; each strip is 1 pixel
                // thick on its side of bounds.
                graphics.FillRectangle(System.Drawing.Brushes.Black, Native.RectUtils.GetTopSideRect(bounds, 1));
                graphics.FillRectangle(Brushes.Black, Native.RectUtils.GetLeftSideRect(bounds, 1));
                graphics.FillRectangle(Brushes.Black, Native.RectUtils.GetRightSideRect(bounds, 1));
                graphics.FillRectangle(Brushes.Black, Native.RectUtils.GetBottomSideRect(bounds, 1));
            }
            return image;
        }
    }
}
