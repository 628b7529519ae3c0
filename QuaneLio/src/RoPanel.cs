/*
 * A Panel drawn inside a chosen outline, the way RoLabel and RoForm draw theirs. On every paint
 * OnPaint builds the outline (ControlPath) and the one-pixel-inset border outline (BorderPath),
 * clips the window to ControlPath through Region, fills it with BackColor at the chosen
 * Transparency, paints an optional title bar with its text and line, and strokes the border.
 * A collapsable panel shrinks to CollapsedWidth and grows back to the width it had; a click on
 * the title bar toggles it, and with AutoCollapse it expands while the mouse is over it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QuaneLio
{
    [DesignTimeVisible(true)]
    public class RoPanel : Panel
    {
        /// <summary>
        /// Picks the branch OnPaint takes; System hands drawing back to Panel.
        /// </summary>
        public enum Styles
        {
            System,
            Rectangle,
            RoundedCorners
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Outline of the panel"), Category("Appearance")]
        public Styles Style { get; set; } = Styles.RoundedCorners;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Radius of the panel corners"), Category("Appearance")]
        public int CornerRadius { get; set; } = 7;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Border color"), Category("Appearance")]
        public Color BorderColor { get; set; } = Color.Gray;

        /// <summary>
        /// Stroke width in pixels; zero or less draws no border.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Border width"), Category("Appearance")]
        public int BorderWidth { get; set; } = 1;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Border pen style"), Category("Appearance")]
        public DashStyle BorderPenStyle { get; set; }

        /// <summary>
        /// Alpha of the background fill: 255 is opaque, 0 lets the parent show through.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Transparency of the panel background color"), Category("Appearance")]
        public byte Transparency { get; set; } = 255;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Use a title bar"), Category("Misc")]
        public bool Titlebar { get; set; }

        /// <summary>
        /// Drawn centered in the title bar in the panel's Font and ForeColor.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Title bar text"), Category("Misc")]
        public string TitlebarText { get; set; } = "";

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Title bar height"), Category("Appearance")]
        public int TitlebarHeight { get; set; } = 24;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Title bar background color"), Category("Appearance")]
        public Color TitlebarBackgroundColor { get; set; } = Color.Empty;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Title bar line color"), Category("Appearance")]
        public Color TitlebarLineColor { get; set; } = Color.Gray;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Title bar line style"), Category("Appearance")]
        public DashStyle TitlebarLineStyle { get; set; }

        /// <summary>
        /// Width of the line under the title bar; zero or less draws no line.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Title bar line width"), Category("Appearance")]
        public int TitlebarLineWidth { get; set; } = 1;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Panel can collapse"), Category("Misc")]
        public bool Collapsable { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Panel starts collapsed (if Collapsable is True)"), Category("Misc")]
        public bool StartCollapsed { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Panel expands while the mouse is over it and collapses when it leaves (if Collapsable is True)"), Category("Misc")]
        public bool AutoCollapse { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Width in collapsed state"), Category("Appearance")]
        public int CollapsedWidth { get; set; } = 30;

        /// <summary>
        /// Fill outline from the last paint; it also becomes the Region.
        /// </summary>
        [Browsable(false)]
        public GraphicsPath ControlPath { get; set; } = new GraphicsPath();

        /// <summary>
        /// Border stroke from the last paint, one pixel in from the fill outline.
        /// </summary>
        [Browsable(false)]
        public GraphicsPath BorderPath { get; set; } = new GraphicsPath();

        /// <summary>
        /// Setting it collapses or expands the panel; both do nothing unless Collapsable is set.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Collapsed
        {
            get => collapsed;
            set
            {
                if (value)
                    Collapse();
                else
                    Expand();
            }
        }

        private bool collapsed;
        /// <summary>
        /// Width before the last collapse, given back on expanding.
        /// </summary>
        private int expandedWidth;

        public RoPanel() : base()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        private void Collapse()
        {
            if (!Collapsable || collapsed) return;

            expandedWidth = Width;
            collapsed = true;
            Width = CollapsedWidth;
            Invalidate();
        }

        private void Expand()
        {
            if (!Collapsable || !collapsed) return;

            collapsed = false;
            Width = expandedWidth;
            Invalidate();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (StartCollapsed)
            {
                Collapse();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (AutoCollapse)
            {
                Expand();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Moving onto a child control also leaves the panel; it collapses only when the
            // pointer is outside it.
            if (AutoCollapse && !ClientRectangle.Contains(PointToClient(Cursor.Position)))
            {
                Collapse();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Titlebar && e.Button == MouseButtons.Left && e.Y < TitlebarHeight)
            {
                Collapsed = !collapsed;
            }
        }

        /// <summary>
        /// The parent's background and painting go first, so they show through a fill that is
        /// not fully opaque and in the corners outside the outline (Mono does not clip the
        /// painting to Region, and those corners would stay unpainted).
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Style == Styles.System)
            {
                base.OnPaintBackground(e);
                return;
            }
            if (Parent != null)
            {
                GraphicsState state = e.Graphics.Save();
                e.Graphics.TranslateTransform(-Left, -Top);
                PaintEventArgs parentArgs = new PaintEventArgs(e.Graphics, Bounds);
                InvokePaintBackground(Parent, parentArgs);
                InvokePaint(Parent, parentArgs);
                e.Graphics.Restore(state);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Style == Styles.System)
            {
                base.OnPaint(e);
                return;
            }

            Rectangle controlRectangle = new Rectangle(0, 0, Width, Height);
            // One pixel in from every edge, so the border stays inside the clipped area.
            Rectangle borderRectangle = new Rectangle(1, 1, Width - 2, Height - 2);

            if (Style == Styles.RoundedCorners && CornerRadius > 0)
            {
                ControlPath = GetRoundedCornersPath(controlRectangle, CornerRadius);
                BorderPath = GetRoundedCornersPath(borderRectangle, CornerRadius);
            }
            else
            {
                ControlPath = new GraphicsPath();
                ControlPath.AddRectangle(controlRectangle);
                BorderPath = new GraphicsPath();
                BorderPath.AddRectangle(borderRectangle);
            }
            Region = new Region(ControlPath);

            using (Brush backgroundBrush = new SolidBrush(Color.FromArgb(Transparency, BackColor)))
            {
                e.Graphics.FillPath(backgroundBrush, ControlPath);
            }

            if (Titlebar)
            {
                Rectangle titleRectangle = new Rectangle(0, 0, Width, TitlebarHeight);
                e.Graphics.SetClip(ControlPath);
                using (Brush titlebarBrush = new SolidBrush(TitlebarBackgroundColor))
                {
                    e.Graphics.FillRectangle(titlebarBrush, titleRectangle);
                }
                e.Graphics.ResetClip();

                if (TitlebarLineWidth > 0)
                {
                    using (Pen titlebarLinePen = new Pen(TitlebarLineColor, TitlebarLineWidth))
                    {
                        titlebarLinePen.DashStyle = TitlebarLineStyle;
                        e.Graphics.DrawLine(titlebarLinePen, 0, TitlebarHeight, Width, TitlebarHeight);
                    }
                }

                if (!string.IsNullOrEmpty(TitlebarText))
                {
                    TextRenderer.DrawText(e.Graphics, TitlebarText, Font, titleRectangle, ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }

            // Drawn last so the fill and title bar do not cover it.
            if (BorderWidth > 0)
            {
                using (Pen borderPen = new Pen(BorderColor, BorderWidth))
                {
                    borderPen.Alignment = PenAlignment.Inset;
                    borderPen.DashStyle = BorderPenStyle;
                    e.Graphics.DrawPath(borderPen, BorderPath);
                }
            }
        }

        /// <summary>
        /// Closed outline with four quarter-circle corners, walking clockwise from the top-left.
        /// Each arc sits in a 2r by 2r box in its corner and straight edges join the arcs.
        /// </summary>
        private GraphicsPath GetRoundedCornersPath(RectangleF p_rect, int p_radius)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddArc(p_rect.X, p_rect.Y, 2 * p_radius, 2 * p_radius, 180, 90);
            graphicsPath.AddLine(p_rect.X + p_radius, p_rect.Y, p_rect.X + p_rect.Width - p_radius, p_rect.Y);
            graphicsPath.AddArc(p_rect.X + p_rect.Width - (2 * p_radius), p_rect.Y, 2 * p_radius, 2 * p_radius, 270, 90);
            graphicsPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_radius, p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height - p_radius);
            graphicsPath.AddArc(p_rect.X + p_rect.Width - (2 * p_radius), p_rect.Y + p_rect.Height - (2 * p_radius), 2 * p_radius, 2 * p_radius, 0, 90);
            graphicsPath.AddLine(p_rect.X + p_rect.Width - p_radius, p_rect.Y + p_rect.Height, p_rect.X + p_radius, p_rect.Y + p_rect.Height);
            graphicsPath.AddArc(p_rect.X, p_rect.Y + p_rect.Height - (2 * p_radius), 2 * p_radius, 2 * p_radius, 90, 90);
            graphicsPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height - p_radius, p_rect.X, p_rect.Y + p_radius);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
    }
}
