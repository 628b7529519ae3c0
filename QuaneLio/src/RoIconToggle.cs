/*
 * Paints a Button subclass as a shaped face: a rectangle, ellipse or rounded-corner outline,
 * filled with a back color, overlaid with an optional scaled image and an inset border whose color
 * and width depend on the control's state. Mouse enter and leave, and back color changes, set the
 * paintMode string and call Refresh. Resize and every OnPaint rebuild the outline paths through
 * getOutline and clip the control to them. OnPaint picks one painter in a fixed priority order,
 * and the painters read the rectangle and path fields that getOutline has just rewritten. The
 * System style hands painting back to Button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QuaneLio
{
    [Serializable]
    [DefaultEvent("MouseClick")]
    public class RoIconToggle : Button
    {
        /// <summary>
        /// Outline shapes read by getOutline and OnPaint; System paints as a plain Button but still
        /// clips to a rectangular region.
        /// </summary>
        public enum Styles
        {
            System = 0,
            Rectangle = 1,
            Ellipse = 2,
            RoundedCorners = 3
        }

        public enum AlignmentH
        {
            Left,
            Center,
            Right
        }

        public enum AlignmentV
        {
            Top,
            Center,
            Bottom
        }

        /// <summary>
        /// Fill outline covering the whole control; getOutline replaces it on every paint and
        /// resize.
        /// </summary>
        private GraphicsPath controlGraphPath;
        /// <summary>
        /// Outline for the border, inset one pixel on each side of the fill outline.
        /// </summary>
        private GraphicsPath borderGraphPath;
        private StringFormat textStringFormat;
        private Brush backColorBrush;
        /// <summary>
        /// Either "normal" or "mouseOver"; OnPaint compares it by exact string, so any other value
        /// falls through to the enabled or disabled painters.
        /// </summary>
        private string paintMode;
        /// <summary>
        /// Full-size bounds (0, 0, Width, Height), rewritten by getOutline and used as the target
        /// rectangle for images.
        /// </summary>
        private RectangleF controlRectangle;
        private RectangleF borderRectangle;
        private RectangleF imageLeftRectangle;
        private RectangleF imageRightRectangle;
        private RectangleF textRectangle;
        private Font drawFont;
        /// <summary>
        /// Public, but each painter that draws a border replaces it with a new Pen, so settings
        /// made from outside last only until the next paint.
        /// </summary>
        public Pen borderPen;

        private bool initializing = true;

        public RoIconToggle()
        {
            // Lets BackColor carry an alpha value, which the Transparency property relies on.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            MouseEnter += mEnter;
            MouseLeave += mLeave;
            // A back color change goes through mLeave, which resets the mode to normal and
            // repaints at once.
            BackColorChanged += mLeave;
            Resize += resize;

            backColorBrush = new SolidBrush(Color.GhostWhite);
            borderPen = new Pen(Color.Silver);
            // The control's size is still its default here, so this region is rebuilt by resize
            // once a real size is set.
            controlRectangle = new RectangleF(0, 0, base.Width, base.Height);
            borderRectangle = new RectangleF(1, 1, base.Width - 2, base.Height - 2);
            (GraphicsPath path, GraphicsPath borderPath) tuple = getOutline();
            controlGraphPath = tuple.path;
            borderGraphPath = tuple.borderPath;
            // Clipping the control to the outline keeps the corners outside an ellipse or rounded
            // shape from being painted or receiving clicks.
            base.Region = new Region(controlGraphPath);

            // Zoom is the default, so images are fitted and scaled by the per-state percentages
            // unless the layout is changed.
            BackgroundImageLayout = ImageLayout.Zoom;
            paintMode = "normal";
            borderPen.Alignment = PenAlignment.Inset;
            // Holds the Font object current at construction; assigning Font later does not update
            // this field.
            drawFont = Font;
        }

        /// <summary>
        /// Rebuilds the outline and region for the new size so the clipping follows the control's
        /// bounds.
        /// </summary>
        private void resize(object sender, EventArgs e)
        {
            controlRectangle = new RectangleF(0, 0, base.Width, base.Height);
            (GraphicsPath path, GraphicsPath borderPath) tuple = getOutline();
            controlGraphPath = tuple.path;
            borderGraphPath = tuple.borderPath;
            base.Region = new Region(controlGraphPath);
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Inactive state background image")]
        [Category("Appearance")]
        public Bitmap BackImageInactive { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Active state background image")]
        [Category("Appearance")]
        public Bitmap BackImageActive { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Toggle state")]
        [Category("Appearance")]
        public bool Active { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color when the mouse is over it")]
        [Category("Appearance")]
        public Color MouseOverBackColor { get; set; } = Color.YellowGreen;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width when the mouse is over it")]
        [Category("Appearance")]
        public int MouseOverBorderWidth { get; set; } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width when active")]
        [Category("Appearance")]
        public int BorderWidthActive { get; set; } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width when inactive")]
        [Category("Appearance")]
        public int BorderWidthInactive { get; set; } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when the mouse is over it")]
        [Category("Appearance")]
        public Color MouseOverBorderColor { get; set; } = Color.Orange;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when active")]
        [Category("Appearance")]
        public Color BorderColorActive { get; set; } = Color.Gold;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when inactive")]
        [Category("Appearance")]
        public Color BorderColorInactive { get; set; } = Color.Gray;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width")]
        [Category("Appearance")]
        public int BorderWidth { get; set; } = 1;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color")]
        [Category("Appearance")]
        public Color BorderColor { get; set; } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when the button has focus")]
        [Category("Appearance")]
        public Color FocussedBorderColor { get; set; } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Outline form of the button")]
        [Category("Appearance")]
        public Styles Style { get; set; } = Styles.Rectangle;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Radius of the button corners")]
        [Category("Appearance")]
        public int CornerRadius { get; set; } = 9;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Transparency of the button background color")]
        [Category("Appearance")]
        public int Transparency { get; set; } = 255;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Scale of the inactive background image in %")]
        [Category("Appearance")]
        public float InactiveBackImageScale { get; set; } = 100.0f;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Scale of the active background image in %")]
        [Category("Appearance")]
        public float ActiveBackImageScale { get; set; } = 100.0f;

        /// <summary>
        /// Switching to the mouse-over mode and calling Refresh repaints synchronously instead of
        /// waiting for the next invalidation.
        /// </summary>
        private void mEnter(object sender, EventArgs e)
        {
            paintMode = "mouseOver";
            Refresh();
        }

        private void mLeave(object sender, EventArgs e)
        {
            paintMode = "normal";
            Refresh();
        }

        /// <summary>
        /// Chooses one painter per call, so only one state's look is drawn in each paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Style == Styles.System)
            {
                base.OnPaint(e);
                return;
            }

            (GraphicsPath path, GraphicsPath borderPath) tuple = getOutline();
            controlGraphPath = tuple.path;
            borderGraphPath = tuple.borderPath;
            // Hands the freshly built region and the paint Graphics to RoLabel.SetRegion before
            // any filling takes place.
            RoLabel.SetRegion(this, new Region(controlGraphPath), e.Graphics);

            // Mouse-over is checked first, so it overrides focus, active and disabled states while
            // the pointer is over the control.
            if (paintMode == "mouseOver")
            {
                paintMouseOver(controlGraphPath, textStringFormat, e);
                return;
            }

            if (Enabled)
            {
                // Focus is shown only while inactive; an active control that has focus uses the
                // active look.
                if (Focused && !Active)
                {
                    paintFocussed(controlGraphPath, textStringFormat, e);
                    return;
                }
                if (Active)
                {
                    paintActive(controlGraphPath, textStringFormat, e);
                    return;
                }
                paintNormal(controlGraphPath, textStringFormat, e);
                return;
            }
            // Reached only when the control is disabled and the pointer is not over it.
            paintDisabled(controlGraphPath, textStringFormat, e);
        }

        /// <summary>
        /// Fills with BackColor at the Transparency alpha, draws the state's image and then the
        /// inactive border, in that order so the border sits on top of the image.
        /// </summary>
        private void paintNormal(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs ne)
        {
            backColorBrush = new SolidBrush(Color.FromArgb(Transparency, BackColor));
            ne.Graphics.FillPath(backColorBrush, p_path);
            if (Active)
            {
                paintImage(BackImageActive, ActiveBackImageScale, controlRectangle, ne);
            }
            else
            {
                paintImage(BackImageInactive, InactiveBackImageScale, controlRectangle, ne);
            }
            borderPen = new Pen(BorderColorInactive, BorderWidthInactive);
            borderPen.Alignment = PenAlignment.Inset;
            // A border width of zero or less skips the border but keeps the fill and image.
            if (BorderWidthInactive > 0)
            {
                ne.Graphics.DrawPath(borderPen, borderGraphPath);
            }
        }

        /// <summary>
        /// Same sequence as paintNormal, but the border uses the active color and width.
        /// </summary>
        private void paintActive(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs ne)
        {
            backColorBrush = new SolidBrush(Color.FromArgb(Transparency, BackColor));
            ne.Graphics.FillPath(backColorBrush, p_path);
            if (Active)
            {
                paintImage(BackImageActive, ActiveBackImageScale, controlRectangle, ne);
            }
            else
            {
                paintImage(BackImageInactive, InactiveBackImageScale, controlRectangle, ne);
            }
            borderPen = new Pen(BorderColorActive, BorderWidthActive);
            borderPen.Alignment = PenAlignment.Inset;
            if (BorderWidthActive > 0)
            {
                ne.Graphics.DrawPath(borderPen, borderGraphPath);
            }
        }

        /// <summary>
        /// Draws only BackgroundImage at the inactive scale and the text, with no fill or border;
        /// the control's own background shows through.
        /// </summary>
        private void paintFocussed(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs fe)
        {
            paintImage((Bitmap)BackgroundImage, InactiveBackImageScale, controlRectangle, fe);
            fe.Graphics.DrawString(Text, drawFont, new SolidBrush(ForeColor), textRectangle, p_strFormat);
        }

        /// <summary>
        /// Fills at full opacity with MouseOverBackColor and draws BackgroundImage rather than the
        /// state images, so Active does not change the mouse-over look.
        /// </summary>
        private void paintMouseOver(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs ne)
        {
            backColorBrush = new SolidBrush(Color.FromArgb(255, MouseOverBackColor));
            ne.Graphics.FillPath(backColorBrush, p_path);
            paintImage((Bitmap)BackgroundImage, InactiveBackImageScale, controlRectangle, ne);
            if (MouseOverBorderWidth > 0)
            {
                borderPen = new Pen(MouseOverBorderColor, MouseOverBorderWidth);
                borderPen.Alignment = PenAlignment.Inset;
                ne.Graphics.DrawPath(borderPen, borderGraphPath);
            }
        }

        /// <summary>
        /// Disabled look is a flat silver fill with no image, border or text.
        /// </summary>
        private void paintDisabled(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs ne)
        {
            backColorBrush = new SolidBrush(Color.Silver);
            ne.Graphics.FillPath(backColorBrush, p_path);
        }

        /// <summary>
        /// Besides returning the two paths, this rewrites controlRectangle and borderRectangle, so
        /// it must run before any painter reads those fields.
        /// </summary>
        private (GraphicsPath path, GraphicsPath borderPath) getOutline()
        {
            GraphicsPath path = new GraphicsPath();
            GraphicsPath borderPath = new GraphicsPath();
            controlRectangle = new RectangleF(0, 0, base.Width, base.Height);
            borderRectangle = new RectangleF(1, 1, base.Width - 2, base.Height - 2);
            switch (Style)
            {
                // System shares the rectangle outline, which is what the constructor and resize
                // use for the region when that style is chosen.
                case Styles.System:
                case Styles.Rectangle:
                    path.AddRectangle(controlRectangle);
                    borderPath.AddRectangle(borderRectangle);
                    break;
                case Styles.RoundedCorners:
                    if (CornerRadius > 0)
                    {
                        path = GetRoundedPath(controlRectangle, CornerRadius);
                        borderPath = GetRoundedPath(borderRectangle, CornerRadius);
                    }
                    else
                    {
                        path.AddRectangle(controlRectangle);
                        borderPath.AddRectangle(borderRectangle);
                    }
                    break;
                case Styles.Ellipse:
                    // The ellipse is sized from ClientSize rather than Width and Height, while the
                    // other shapes use the full bounds.
                    path.AddEllipse(0, 0, base.ClientSize.Width, base.ClientSize.Height);
                    borderPath.AddEllipse(1, 1, base.ClientSize.Width - 2, base.ClientSize.Height - 2);
                    break;
            }
            return (path, borderPath);
        }

        /// <summary>
        /// Draws a bitmap inside the target rectangle according to BackgroundImageLayout; a null
        /// bitmap, or one narrower than 10 pixels, draws nothing. Tile, the one ImageLayout value
        /// without a case, draws nothing.
        /// </summary>
        private void paintImage(Bitmap p_bitmap, float p_scale, RectangleF p_rectangle, PaintEventArgs be)
        {
            if (p_bitmap == null || p_bitmap.Width < 10)
                return;
            switch (BackgroundImageLayout)
            {
                case ImageLayout.None:
                    // None draws at native size from the rectangle's top-left corner, ignoring
                    // p_scale.
                    be.Graphics.DrawImageUnscaled(p_bitmap, new Point((int)p_rectangle.X, (int)p_rectangle.Y));
                    break;
                case ImageLayout.Center:
                    // Centers at native size. For a 100 by 60 rectangle at the origin and a 40 by
                    // 20 bitmap, x is 50 - 20 = 30 and y is 30 - 10 = 20. p_scale is ignored.
                    int x2 = (int)p_rectangle.X + (int)(p_rectangle.Width / 2.0) - p_bitmap.Width / 2;
                    int y2 = (int)p_rectangle.Y + (int)(p_rectangle.Height / 2.0) - p_bitmap.Height / 2;
                    be.Graphics.DrawImage(p_bitmap, new Point(x2, y2));
                    break;
                case ImageLayout.Zoom:
                    // Takes the smaller of the two axis ratios so the whole image fits while
                    // keeping its aspect ratio, then applies the percent scale.
                    float zoomFactor = Math.Min(p_rectangle.Width / p_bitmap.Width, p_rectangle.Height / p_bitmap.Height);
                    zoomFactor = zoomFactor * p_scale / 100f;
                    // For a 100 by 60 rectangle, a 50 by 50 bitmap and scale 80, the factor is
                    // min(2, 1.2) × 0.8 = 0.96, giving 48 by 48, drawn at x = 50 - 24 = 26, y = 30
                    // - 24 = 6. Both sides must stay at least one pixel, because the Bitmap
                    // constructor rejects a zero size.
                    Bitmap zoomedBitmap = new Bitmap(p_bitmap, new Size((int)(p_bitmap.Width * zoomFactor), (int)(p_bitmap.Height * zoomFactor)));
                    int x3 = (int)p_rectangle.X + (int)p_rectangle.Width / 2 - zoomedBitmap.Width / 2;
                    int y3 = (int)p_rectangle.Y + (int)p_rectangle.Height / 2 - zoomedBitmap.Height / 2;
                    be.Graphics.DrawImage(zoomedBitmap, new Point(x3, y3));
                    // The resized copy is created per paint and released here once it has been
                    // drawn.
                    zoomedBitmap.Dispose();
                    break;
                case ImageLayout.Stretch:
                    // Stretch fills the rectangle exactly, ignoring aspect ratio and p_scale.
                    be.Graphics.DrawImage(p_bitmap, p_rectangle);
                    break;
            }
        }

        /// <summary>
        /// Builds a clockwise rounded rectangle from four quarter arcs, each inside a square of
        /// side 2 × radius at one corner, joined by straight edges. With radius 9, each corner arc
        /// sits in an 18 by 18 square. The radius is not checked against the rectangle's size.
        /// </summary>
        private GraphicsPath GetRoundedPath(RectangleF Rect, int radius)
        {
            GraphicsPath RoundRect = new GraphicsPath();
            RoundRect.AddArc(Rect.X, Rect.Y, 2 * radius, 2 * radius, 180, 90);
            RoundRect.AddLine(Rect.X + radius, Rect.Y, Rect.Width - radius, Rect.Y);
            RoundRect.AddArc(Rect.X + Rect.Width - 2 * radius, Rect.Y, 2 * radius, 2 * radius, 270, 90);
            RoundRect.AddLine(Rect.X + Rect.Width, Rect.Y + radius, Rect.X + Rect.Width, Rect.Y + Rect.Height - radius);
            RoundRect.AddArc(Rect.X + Rect.Width - 2 * radius, Rect.Y + Rect.Height - 2 * radius, 2 * radius, 2 * radius, 0, 90);
            RoundRect.AddLine(Rect.X + Rect.Width - radius, Rect.Y + Rect.Height, Rect.X + radius, Rect.Y + Rect.Height);
            RoundRect.AddArc(Rect.X, Rect.Y + Rect.Height - 2 * radius, 2 * radius, 2 * radius, 90, 90);
            RoundRect.AddLine(Rect.X, Rect.Y + Rect.Height - radius, Rect.X, Rect.Y + radius);
            RoundRect.CloseFigure();
            return RoundRect;
        }

        /// <summary>
        /// Builds a pill shape: half-circles whose diameter equals the height at both ends, joined
        /// by top and bottom lines. arcDia holds half the height. For a 100 by 40 rectangle at the
        /// origin, arcDia is 20, the arcs lie in 40 by 40 squares at x 0 and 60, and the straight
        /// edges run from x 20 to 80.
        /// </summary>
        private GraphicsPath GetRoundCapPath(RectangleF p_rect)
        {
            float arcDia = p_rect.Height / 2f;
            GraphicsPath RoundCapPath = new GraphicsPath();
            RectangleF leftArc = new RectangleF(p_rect.X, p_rect.Y, p_rect.Height, p_rect.Height);
            RectangleF rightArc = new RectangleF(p_rect.X + p_rect.Width - arcDia * 2f, p_rect.Y, p_rect.Height, p_rect.Height);
            RoundCapPath.AddArc(leftArc, 90f, 180f);
            RoundCapPath.AddLine(p_rect.X + arcDia, p_rect.Y, p_rect.X + p_rect.Width - arcDia, p_rect.Y);
            RoundCapPath.AddArc(rightArc, 270f, 180f);
            RoundCapPath.AddLine(p_rect.X + p_rect.Width - arcDia, p_rect.Y + p_rect.Height, p_rect.X + arcDia, p_rect.Y + p_rect.Height);
            RoundCapPath.CloseFigure();
            return RoundCapPath;
        }

        /// <summary>
        /// Round cap on the left end only; the right end is a square edge at the rectangle's right
        /// side.
        /// </summary>
        private GraphicsPath GetRoundLeftCapPath(RectangleF p_rect)
        {
            float arcDia = p_rect.Height / 2f;
            GraphicsPath RoundCapPath = new GraphicsPath();
            RectangleF leftArc = new RectangleF(p_rect.X, p_rect.Y, p_rect.Height, p_rect.Height);
            RoundCapPath.AddArc(leftArc, 90f, 180f);
            RoundCapPath.AddLine(p_rect.X + arcDia, p_rect.Y, p_rect.X + p_rect.Width, p_rect.Y);
            RoundCapPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y, p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height);
            RoundCapPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height, p_rect.X + arcDia, p_rect.Y + p_rect.Height);
            RoundCapPath.CloseFigure();
            return RoundCapPath;
        }

        /// <summary>
        /// Square left edge and a half-circle right end, with a diameter equal to the height,
        /// traced from the bottom-left corner upward and then clockwise.
        /// </summary>
        private GraphicsPath GetRoundRightCapPath(RectangleF p_rect)
        {
            float arcDia = p_rect.Height / 2f;
            GraphicsPath RoundCapPath = new GraphicsPath();
            RectangleF rightArc = new RectangleF(p_rect.X + p_rect.Width - 2f * arcDia, p_rect.Y, p_rect.Height, p_rect.Height);
            RoundCapPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y);
            RoundCapPath.AddLine(p_rect.X, p_rect.Y, p_rect.X + p_rect.Width - arcDia, p_rect.Y);
            RoundCapPath.AddArc(rightArc, 270f, 180f);
            RoundCapPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y + p_rect.Height);
            RoundCapPath.CloseFigure();
            return RoundCapPath;
        }
    }
}
