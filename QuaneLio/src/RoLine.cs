/*
 * Paints a plain bar filled with BackColor over its whole area, so its size and color alone make
 * the line; UserPaint and a zero margin let it sit flush against neighbouring controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuaneLio
{
    public class RoLine : Control
    {
        public RoLine() : base()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.Margin = new Padding(0);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics p_graphics = e.Graphics;
            base.OnPaint(e);

            p_graphics.Clear(this.BackColor);
            p_graphics.FillRectangle(new SolidBrush(this.BackColor), new RectangleF(0, 0, this.Width, this.Height));
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
