/*
 * Draws a horizontal rainbow bar into a new bitmap, running red through yellow, green, cyan, blue
 * and magenta back to red, and can paint a black-to-white strip over its lower quarter.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QuaneLio {
	public static class ColorBar {
		public static Bitmap MakeColorBar(int p_width, int p_height, bool p_grayScale) {
			Bitmap bitmap = new Bitmap(p_width, p_height);
			Graphics graphics = Graphics.FromImage(bitmap);
			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Positions = new float[7] {
							0f,
							1f / 6f,
							1f / 3f,
							0.5f,
							2f / 3f,
							5f / 6f,
							1f
						};
			colorBlend.Colors = new Color[7] {
							Color.Red,
							Color.Yellow,
							Color.Green,
							Color.Cyan,
							Color.Blue,
							Color.Magenta,
							Color.Red
						};
			// The two black end colours are overridden once InterpolationColors is set, and angle
			// 0 runs the gradient left to right.
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new Rectangle(0, 0, p_width, p_height), Color.Black, Color.Black, 0f);
			linearGradientBrush.InterpolationColors = colorBlend;
			graphics.FillRectangle(linearGradientBrush, new Rectangle(0, 0, p_width, p_height));
			if (p_grayScale) {
				// The strip starts at three quarters of the height, e.g. y = 30 for height 40, and
				// the part of the rectangle past the bottom edge is clipped.
				LinearGradientBrush grayScaleBrush = new LinearGradientBrush(new Rectangle(0, p_height * 3 / 4, p_width, p_height), Color.Black, Color.White, 0f);
				graphics.FillRectangle(grayScaleBrush, new Rectangle(0, p_height * 3 / 4, p_width, p_height));
			}
			return bitmap;
		}
	}
}
