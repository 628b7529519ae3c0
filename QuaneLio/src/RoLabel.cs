/*
 * Draws a Windows Forms label inside a chosen outline instead of the stock label look. On every
 * paint, OnPaint reads the appearance properties and builds a GraphicsPath with one of the shape
 * helpers. It then clips the window to that path through Region, fills it with BackColor, strokes
 * a border, and draws Text and, when Text is empty, a hint inside the padding and border. The
 * shape helpers also store their result in GraphPath or BorderPath, so those properties hold the
 * outlines of the last paint. A reflection-based Clone extension and a text comparer sit alongside
 * for copying and sorting labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace QuaneLio
{
    /// <summary>
    /// DesignTimeVisible lets the designer offer the control, and IComparable lets lists of labels
    /// be sorted by their Text.
    /// </summary>
    [DesignTimeVisible(true)]
    public class RoLabel : Label, IComparable<RoLabel>
    {
        /// <summary>
        /// Picks the branch OnPaint takes; System hands drawing back to Label and so skips the
        /// custom outline, border and hint.
        /// </summary>
        public enum Styles
        {
            System,
            Rectangle,
            RoundedCorners,
            RoundCaps,
            RoundLeftCap,
            RoundRightCap,
            TopLabel,
            TopLabelOnFoot,
            Trapezium
        }

        /// <summary>
        /// Stroke width in pixels; zero or less draws no border. The text area also shrinks by this
        /// amount on every side.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description(@"Border width"), Category("Appearance")]
        public int BorderWidth { get; set; }

        /// <summary>
        /// Copied onto the border pen on every paint, so dashed or dotted strokes follow whichever
        /// outline is drawn.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description(@"Pen style"), Category("Appearance")]
        public DashStyle BorderPenStyle { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description(@"Text alignment horizontal"), Category("Appearance")]
        public StringAlignment TextAlignmentHorizontal { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description(@"Text alignment horizontal"), Category("Appearance")]
        public StringAlignment TextAlignmentVertical { get; set; }

        /// <summary>
        /// Set through the constructors or the property; it takes no part in drawing or in
        /// comparing labels.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description(@"Id of the label"), Category("Appearance")]
        public int LabelId { get; set; }

        /// <summary>
        /// Rebuilt from TextAlign on each paint by GetStringFormat; only Text uses it, while the
        /// hint always uses its own centered format.
        /// </summary>
        private StringFormat TextStringFormat;

        /// <summary>
        /// Recreated from BackColor on every paint and used to fill the outline.
        /// </summary>
        public Brush backgroundBrush;
        /// <summary>
        /// Recreated on every paint from BorderColor, BorderWidth and BorderPenStyle.
        /// </summary>
        public Pen borderPen;
        private Size textSize;
        /// <summary>
        /// Whole client area at the origin, used for outlines that also become the Region.
        /// </summary>
        private Rectangle controlRectangle;
        /// <summary>
        /// One pixel in from every edge; RoundedCorners strokes its border along this so the line
        /// stays inside the clipped area.
        /// </summary>
        private Rectangle borderRectangle;
        /// <summary>
        /// Same one-pixel inset, used by the tab and trapezium styles for fill and border, while
        /// the unshrunk rectangle shapes the Region.
        /// </summary>
        private Rectangle DrawRectangle;

        /// <summary>
        /// Default outline is a pill with half-circle ends.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Outline of the panel"), Category("Appearance")]
        public Styles Style { get; set; } = Styles.RoundCaps;

        /// <summary>
        /// Used by RoundedCorners, TopLabel and TopLabelOnFoot; the round cap styles ignore it and
        /// take half the height instead.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Radius of the panel corners"), Category("Appearance")]
        public int CornerRadius { get; set; } = 7;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Border color"), Category("Appearance")]
        public Color BorderColor { get; set; } = Color.Gray;

        /// <summary>
        /// Font for HintText; while it is not set, the hint uses Font.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Hint text color"), Category("Appearance")]
        public Font HintFont { get; set; }

        /// <summary>
        /// Shown centered only while Text is null or empty, in the same area the text would use.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Text of the hint"), Category("Appearance")]
        public string HintText { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Hint text color"), Category("Appearance")]
        public Color HintColor { get; set; } = Color.Gray;

        /// <summary>
        /// Re-exposed so the designer lists the image and writes it into generated code.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override Image BackgroundImage { get => base.BackgroundImage; set => base.BackgroundImage = value; }

        /// <summary>
        /// Fill outline from the last paint; the Get… path helpers also overwrite it as a side
        /// effect.
        /// </summary>
        public GraphicsPath GraphPath
        {
            get;
            set;
        }
        /// <summary>
        /// Outline built from the full, unshrunk control rectangle for the tab and trapezium
        /// styles; it becomes the control's Region.
        /// </summary>
        public GraphicsPath RegionPath
        {
            get;
            set;
        }
        /// <summary>
        /// Border stroke from the last paint; for TopLabel and Trapezium it is an open path with no
        /// bottom edge.
        /// </summary>
        public GraphicsPath BorderPath
        {
            get;
            set;
        }


        public RoLabel() : base()
        {

        }
        /// <summary>
        /// These constructors chain to the default one, then set Text, LabelId or both.
        /// </summary>
        public RoLabel(string p_text) : this()
        {
            Text = p_text;
        }
        public RoLabel(int p_id) : this()
        {
            LabelId = p_id;
        }
        public RoLabel(string p_text, int p_id) : this()
        {
            Text = p_text;
            LabelId = p_id;
        }

        public RoLabel(RoLabel p_roLabel) : base()
        {

        }

        /// <summary>
        /// Paints the whole control by hand for every style except System. Each branch builds the
        /// outline and assigns Region, so the window is clipped to the shape and clicks outside it
        /// pass to what lies beneath. It then fills the shape with BackColor and strokes the border
        /// when BorderWidth is positive. Text and hint are drawn last, in the shared
        /// boundaryRectangle.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Forced off on each paint so the size set on the control, not the text length,
            // defines the shape.
            AutoSize = false;

            // The stock label border would draw a plain rectangle around the clipped shape, so it
            // is turned off.
            BorderStyle = BorderStyle.None;

            borderPen = new Pen(BorderColor, BorderWidth);

            // Inset asks GDI+ to lay the stroke inside the outline, where the Region would
            // otherwise cut away its outer half.
            borderPen.Alignment = PenAlignment.Inset;
            borderPen.DashStyle = BorderPenStyle;

            textSize = TextRenderer.MeasureText(Text, Font);

            controlRectangle = new Rectangle(0, 0, Width, Height);
            borderRectangle = new Rectangle(1, 1, Width - 2, Height - 2);

            Rectangle boundaryRectangle = new Rectangle();

            TextStringFormat = GetStringFormat(TextAlign);

            // The hint ignores TextAlign and is always centered both ways.
            StringFormat sf = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };

            backgroundBrush = new SolidBrush(BackColor);

            switch (Style)
            {
                // Label draws itself; the early return also skips the text and hint drawing below.
                case Styles.System:
                    base.OnPaint(e);
                    return;

                case Styles.RoundedCorners:
                    // When CornerRadius is zero or negative the corners are square.
                    if (CornerRadius > 0)
                    {
                        GraphPath = GetRoundedPath(controlRectangle, CornerRadius);
                        // The border follows the one-pixel-inset rectangle, so it sits just inside
                        // the filled shape.
                        BorderPath = GetRoundedPath(borderRectangle, CornerRadius);
                    }
                    else
                    {
                        GraphPath = new GraphicsPath();
                        GraphPath.AddRectangle(controlRectangle);
                        BorderPath = new GraphicsPath();
                        BorderPath.AddRectangle(borderRectangle);
                    }
                    SetRegion(this, new System.Drawing.Region(GraphPath), e.Graphics);
                    e.Graphics.FillPath(backgroundBrush, GraphPath);
                    if (BorderWidth > 0) 
                    {
                        e.Graphics.DrawPath(borderPen, BorderPath);
                    }
                    // Text area is padding plus border width in from every side. Example: a 120 by
                    // 40 label with Padding 3 and BorderWidth 2 gives (5, 5, 110, 30).
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;

                case Styles.RoundCaps:
                    // Radius comes from the height, so CornerRadius has no effect here; fill and
                    // border share one path.
                    GraphPath = GetRoundCapPath(controlRectangle);
                    SetRegion(this, new System.Drawing.Region(GraphPath), e.Graphics);
                    e.Graphics.FillPath(backgroundBrush, GraphPath);
                    if (BorderWidth > 0)
                    {
                        e.Graphics.DrawPath(borderPen, GraphPath);
                    }
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;

                case Styles.RoundLeftCap:
                    GraphPath = GetRoundLeftCapPath(controlRectangle);
                    SetRegion(this, new System.Drawing.Region(GraphPath), e.Graphics);
                    e.Graphics.FillPath(backgroundBrush, GraphPath);
                    if (BorderWidth > 0)
                    {
                        e.Graphics.DrawPath(borderPen, GraphPath);
                    }
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;

                case Styles.RoundRightCap:
                    GraphPath = GetRoundRightCapPath(controlRectangle);
                    SetRegion(this, new System.Drawing.Region(GraphPath), e.Graphics);
                    e.Graphics.FillPath(backgroundBrush, GraphPath);
                    if (BorderWidth > 0)
                    {
                        e.Graphics.DrawPath(borderPen, GraphPath);
                    }
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;

                case Styles.TopLabel:
                    // Builds the region outline first. Because GetTopLabelPath also writes
                    // GraphPath, the next call replaces GraphPath, while RegionPath keeps the
                    // first path object.
                    RegionPath = GetTopLabelPath(controlRectangle, CornerRadius);
                    DrawRectangle = new Rectangle(new Point(1, 1), new Size(controlRectangle.Width - 2, controlRectangle.Height - 2));
                    GraphPath = GetTopLabelPath(DrawRectangle, CornerRadius);
                    // Open border with no bottom edge, so the tab's foot carries no line.
                    BorderPath = GetTopLabelBorderPath(DrawRectangle, CornerRadius);
                    SetRegion(this, new System.Drawing.Region(RegionPath), e.Graphics);
                    e.Graphics.FillPath(backgroundBrush, GraphPath);
                    if (BorderWidth > 0)
                    {
                        e.Graphics.DrawPath(borderPen, BorderPath);
                    }
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;

                case Styles.TopLabelOnFoot:
                    // Same region and inset split as TopLabel, but the border strokes the full
                    // closed fill path.
                    RegionPath = GetTopLabelPathOnFoot(controlRectangle, CornerRadius);
                    DrawRectangle = new Rectangle(new Point(1, 1), new Size(controlRectangle.Width - 2, controlRectangle.Height - 2));
                    GraphPath = GetTopLabelPathOnFoot(DrawRectangle, CornerRadius);
                    SetRegion(this, new System.Drawing.Region(RegionPath), e.Graphics);
                    e.Graphics.FillPath(backgroundBrush, GraphPath);
                    if (BorderWidth > 0)
                    {
                        e.Graphics.DrawPath(borderPen, GraphPath);
                    }
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;

                case Styles.Trapezium:
                    // Like TopLabel, the region comes from the full rectangle and the fill and
                    // open border come from the one-pixel inset.
                    RegionPath = GetTrapeziumPath(controlRectangle);
                    DrawRectangle = new Rectangle(new Point(1, 1), new Size(controlRectangle.Width - 2, controlRectangle.Height - 2));
                    GraphPath = GetTrapeziumPath(DrawRectangle);
                    BorderPath = GetTrapeziumBorderPath(DrawRectangle);
                    SetRegion(this, new System.Drawing.Region(RegionPath), e.Graphics);
                    e.Graphics.FillPath(backgroundBrush, GraphPath);
                    if (BorderWidth > 0)
                    {
                        e.Graphics.DrawPath(borderPen, BorderPath);
                    }
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;

                case Styles.Rectangle:
                    // No Region is set in this branch, so a Region assigned while another style
                    // was active stays in place.
                    e.Graphics.FillRectangle(backgroundBrush, controlRectangle);
                    if (BorderWidth > 0)
                    {
                        e.Graphics.DrawRectangle(borderPen, controlRectangle);
                    }
                    boundaryRectangle = new Rectangle(Padding.Left + BorderWidth, Padding.Top + BorderWidth, Width - Padding.Left - Padding.Right - 2 * BorderWidth, Height - Padding.Top - Padding.Bottom - 2 * BorderWidth);
                    break;
            }
            // DrawString with a layout rectangle wraps long text and clips it to
            // boundaryRectangle.
            e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), boundaryRectangle, TextStringFormat);
            // The hint is drawn only when Text is null or empty, so it never overlaps real text.
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(HintText))
            {
                e.Graphics.DrawString(HintText, HintFont ?? Font, new SolidBrush(HintColor), boundaryRectangle, sf);
            }
        }

        /// <summary>
        /// Clips p_control's window to p_outline. Region is replaced only when the outline has changed,
        /// because a new Region repaints the control and a paint would then start the next one.
        /// </summary>
        internal static void SetRegion(Control p_control, Region p_outline, Graphics p_graphics)
        {
            if (p_control.Region == null || !p_control.Region.Equals(p_outline, p_graphics))
                p_control.Region = p_outline;
            else
                p_outline.Dispose();
        }

        /// <summary>
        /// Builds a closed outline with four quarter-circle corners, walking clockwise from the
        /// top-left. Each arc sits in a 2r by 2r box in its corner, and straight edges join the
        /// arcs. Angles follow GDI+, measured clockwise from the positive x axis, so 180 to 270 is
        /// the top-left corner. With a radius of 7, every corner box is 14 by 14.
        /// </summary>
        public GraphicsPath GetRoundedPath(RectangleF p_rect, int p_radius)
        {

            GraphicsPath p_graphicsPath = new GraphicsPath();
            p_graphicsPath.AddArc(p_rect.X, p_rect.Y, 2 * p_radius, 2 * p_radius, 180, 90);
            p_graphicsPath.AddLine(p_rect.X + p_radius, p_rect.Y, p_rect.Width - p_radius, p_rect.Y);
            p_graphicsPath.AddArc(p_rect.X + p_rect.Width - (2 * p_radius), p_rect.Y, 2 * p_radius, 2 * p_radius, 270, 90);
            p_graphicsPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_radius, p_rect.X + p_rect.Width, (p_rect.Y + p_rect.Height) - p_radius);
            p_graphicsPath.AddArc(p_rect.X + p_rect.Width - (2 * p_radius), (p_rect.Y + p_rect.Height) - (2 * p_radius), 2 * p_radius, 2 * p_radius, 0, 90);
            p_graphicsPath.AddLine(p_rect.X + p_rect.Width - p_radius, p_rect.Y + p_rect.Height, p_rect.X + p_radius, p_rect.Y + p_rect.Height);
            p_graphicsPath.AddArc(p_rect.X, (p_rect.Y + p_rect.Height) - (2 * p_radius), 2 * p_radius, 2 * p_radius, 90, 90);
            p_graphicsPath.AddLine(p_rect.X, (p_rect.Y + p_rect.Height) - p_radius, p_rect.X, p_rect.Y + p_radius);
            p_graphicsPath.CloseFigure();

            return p_graphicsPath;
        }
        /// <summary>
        /// Pill outline whose two ends are half circles with the full height as diameter. For a 100
        /// by 30 rectangle at the origin the radius is 15. The left arc in (0, 0, 30, 30) sweeps
        /// 180 degrees from the bottom round to the top, and the top edge runs from x 15 to 85. The
        /// right arc sits in (70, 0, 30, 30), and the bottom edge closes back.
        /// </summary>
        GraphicsPath GetRoundCapPath(RectangleF p_rect)
        {
            float cornerRadius = p_rect.Height / 2;
            GraphicsPath graphicsPath = new GraphicsPath();

            RectangleF p_arcRectLeft = new RectangleF(p_rect.X, p_rect.Y, p_rect.Height, p_rect.Height);
            RectangleF p_arcRectRight = new RectangleF(p_rect.X + p_rect.Width - (cornerRadius * 2), p_rect.Y,
                p_rect.Height, p_rect.Height);

            graphicsPath.AddArc(p_arcRectLeft, 90, 180);
            graphicsPath.AddLine(p_rect.X + cornerRadius, p_rect.Y, p_rect.X + p_rect.Width - cornerRadius, p_rect.Y);

            graphicsPath.AddArc(p_arcRectRight, 270, 180);
            graphicsPath.AddLine(p_rect.X + p_rect.Width - cornerRadius, p_rect.Y + p_rect.Height, p_rect.X + cornerRadius, p_rect.Y + p_rect.Height);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        /// <summary>
        /// Half circle on the left end only; the right end is a straight edge with square corners.
        /// </summary>
        GraphicsPath GetRoundLeftCapPath(RectangleF p_rect)
        {
            float cornerRadius = p_rect.Height / 2;
            GraphicsPath graphicsPath = new GraphicsPath();

            RectangleF p_arcRectLeft = new RectangleF(p_rect.X, p_rect.Y, p_rect.Height, p_rect.Height);
            graphicsPath.AddArc(p_arcRectLeft, 90, 180);
            graphicsPath.AddLine(p_rect.X + cornerRadius, p_rect.Y, (p_rect.X + p_rect.Width), p_rect.Y);
            graphicsPath.AddLine((p_rect.X + p_rect.Width), p_rect.Y, (p_rect.X + p_rect.Width), p_rect.Y + p_rect.Height);
            graphicsPath.AddLine((p_rect.X + p_rect.Width), p_rect.Y + p_rect.Height, p_rect.X + cornerRadius, p_rect.Y + p_rect.Height);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        /// <summary>
        /// Mirror of the left cap: it starts at the bottom-left, climbs the straight left edge,
        /// crosses the top, rounds the right half circle and returns along the bottom.
        /// </summary>
        GraphicsPath GetRoundRightCapPath(RectangleF p_rect)
        {
            float cornerRadius = p_rect.Height / 2;
            GraphicsPath graphicsPath = new GraphicsPath();

            RectangleF p_arcRectRight = new RectangleF(p_rect.X + p_rect.Width - (cornerRadius * 2), p_rect.Y,
                p_rect.Height, p_rect.Height);

            graphicsPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y);
            graphicsPath.AddLine(p_rect.X, p_rect.Y, p_rect.X + p_rect.Width - cornerRadius, p_rect.Y);
            graphicsPath.AddArc(p_arcRectRight, 270, 180);
            graphicsPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y + p_rect.Height);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        /// <summary>
        /// Tab outline with rounded top corners and square bottom corners. It assigns the new path
        /// to GraphPath before returning it, so a call changes that property too.
        /// </summary>
        public GraphicsPath GetTopLabelPath(RectangleF p_rect, int p_radius)
        {
            GraphPath = new GraphicsPath();
            GraphPath.AddArc(p_rect.X, p_rect.Y, 2 * p_radius, 2 * p_radius, 180, 90);
            GraphPath.AddLine(p_rect.X + p_radius, p_rect.Y, p_rect.Width - p_radius, p_rect.Y);
            GraphPath.AddArc(p_rect.X + p_rect.Width - (2 * p_radius), p_rect.Y, 2 * p_radius, 2 * p_radius, 270, 90);
            GraphPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_radius, p_rect.X + p_rect.Width, (p_rect.Y + p_rect.Height));
            GraphPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y + p_rect.Height);
            GraphPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y + p_radius);
            GraphPath.CloseFigure();
            return GraphPath;
        }

        /// <summary>
        /// Open path for the tab border: up the left side, over both rounded top corners and down
        /// the right side. There is no CloseFigure, so DrawPath leaves the bottom edge bare. It
        /// also overwrites BorderPath.
        /// </summary>
        public GraphicsPath GetTopLabelBorderPath(RectangleF p_rect, int p_radius)
        {
            BorderPath = new GraphicsPath();
            BorderPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y + p_radius);
            BorderPath.AddArc(p_rect.X, p_rect.Y, 2 * p_radius, 2 * p_radius, 180, 90);
            BorderPath.AddLine(p_rect.X + p_radius, p_rect.Y, p_rect.Width - p_radius, p_rect.Y);
            BorderPath.AddArc(p_rect.X + p_rect.Width - (2 * p_radius), p_rect.Y, 2 * p_radius, 2 * p_radius, 270, 90);
            BorderPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_radius, p_rect.X + p_rect.Width, (p_rect.Y + p_rect.Height));
            return BorderPath;
        }

        /// <summary>
        /// Trapezium with a full-width bottom and a top shortened by half the height at each end,
        /// so each slanted side moves one pixel inward for every two it rises, whatever the width.
        /// Example for (0, 0, 100, 30): the top runs from (15, 0) to (85, 0), slants down to (100,
        /// 30), returns along the bottom to (0, 30) and slants up to the start. Also writes
        /// GraphPath.
        /// </summary>
        public GraphicsPath GetTrapeziumPath(RectangleF p_rect)
        {
            GraphPath = new GraphicsPath();
            GraphPath.AddLine(p_rect.X + (p_rect.Height / 2), p_rect.Y, p_rect.Width - (p_rect.Height / 2), p_rect.Y);
            GraphPath.AddLine(p_rect.X + p_rect.Width - (p_rect.Height / 2), p_rect.Y, p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height);
            GraphPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height, p_rect.X, (p_rect.Y + p_rect.Height));
            GraphPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height, p_rect.X + (p_rect.Height / 2), p_rect.Y);
            GraphPath.CloseFigure();
            return GraphPath;
        }

        /// <summary>
        /// Left slant, top and right slant as one open path, so the bottom gets no stroke; it
        /// overwrites BorderPath.
        /// </summary>
        public GraphicsPath GetTrapeziumBorderPath(RectangleF p_rect)
        {
            BorderPath = new GraphicsPath();
            BorderPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height, p_rect.X + (p_rect.Height / 2), p_rect.Y);
            BorderPath.AddLine(p_rect.X + (p_rect.Height / 2), p_rect.Y, p_rect.Width - (p_rect.Height / 2), p_rect.Y);
            BorderPath.AddLine(p_rect.X + p_rect.Width - (p_rect.Height / 2), p_rect.Y, p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height);
            return BorderPath;
        }

        /// <summary>
        /// Tab whose sides stand p_radius in from the rectangle's edges, with rounded top corners.
        /// At the bottom, concave quarter arcs flare the sides out to the full width. The bottom
        /// arcs sweep by minus 90 degrees, counter-clockwise, which bends them inward. GraphicsPath
        /// joins each segment's end to the next one's start with a straight line. The result is
        /// also written to GraphPath.
        /// </summary>
        public GraphicsPath GetTopLabelPathOnFoot(RectangleF p_rect, int p_radius)
        {
            GraphPath = new GraphicsPath();
            RectangleF p_arcRectLeftTop = new RectangleF(p_radius, p_rect.Y, 2 * p_radius, 2 * p_radius);
            RectangleF p_arcRectRightTop = new RectangleF(p_rect.X + p_rect.Width - (3 * p_radius), p_rect.Y, 2 * p_radius, 2 * p_radius);
            RectangleF p_arcRectRightBot = new RectangleF(p_rect.X + p_rect.Width - (p_radius), p_rect.Y + p_rect.Height - 2 * p_radius, 2 * p_radius, 2 * p_radius);
            RectangleF p_arcRectLeftBot = new RectangleF(p_rect.X - (p_radius), p_rect.Y + p_rect.Height - 2 * p_radius, 2 * p_radius, 2 * p_radius);

            GraphPath.AddArc(p_arcRectLeftTop, 180, 90);
            GraphPath.AddLine(p_rect.X + p_radius, p_rect.Y, p_rect.Width - 2 * p_radius, p_rect.Y);
            GraphPath.AddArc(p_arcRectRightTop, 270, 90);
            GraphPath.AddLine(p_rect.X + p_rect.Width - p_radius, p_rect.Y + p_radius, p_rect.X - p_radius + p_rect.Width, (p_rect.Y + p_rect.Height) - p_radius);
            GraphPath.AddArc(p_arcRectRightBot, 180, -90);
            GraphPath.AddLine(p_rect.X + p_rect.Width - p_radius, p_rect.Y + p_rect.Height, p_rect.X + p_radius, p_rect.Y + p_rect.Height);
            GraphPath.AddArc(p_arcRectLeftBot, 90, -90);
            GraphPath.AddLine(p_rect.X + p_radius, p_rect.Y + p_rect.Height - p_radius, p_rect.X + p_radius, p_rect.Y + p_radius);
            GraphPath.CloseFigure();
            return GraphPath;
        }

        /// <summary>
        /// Turns a ContentAlignment into a StringFormat. Alignment carries the horizontal part
        /// (Near for left, Center, Far for right), and LineAlignment carries the vertical part
        /// (Near for top, Far for bottom). A value outside the nine cases keeps the default
        /// Near/Near, which is top-left.
        /// </summary>
        StringFormat GetStringFormat(ContentAlignment p_contentAlignment)
        {
            StringFormat p_stringFormat = new StringFormat();
            switch (p_contentAlignment)
            {
                case ContentAlignment.TopCenter:
                    p_stringFormat.Alignment = StringAlignment.Center;
                    p_stringFormat.LineAlignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopLeft:
                    p_stringFormat.Alignment = StringAlignment.Near;
                    p_stringFormat.LineAlignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopRight:
                    p_stringFormat.Alignment = StringAlignment.Far;
                    p_stringFormat.LineAlignment = StringAlignment.Near;
                    break;

                case ContentAlignment.BottomCenter:
                    p_stringFormat.Alignment = StringAlignment.Center;
                    p_stringFormat.LineAlignment = StringAlignment.Far;
                    break;

                case ContentAlignment.BottomLeft:
                    p_stringFormat.Alignment = StringAlignment.Near;
                    p_stringFormat.LineAlignment = StringAlignment.Far;
                    break;

                case ContentAlignment.BottomRight:
                    p_stringFormat.Alignment = StringAlignment.Far;
                    p_stringFormat.LineAlignment = StringAlignment.Far;
                    break;

                case ContentAlignment.MiddleCenter:
                    p_stringFormat.Alignment = StringAlignment.Center;
                    p_stringFormat.LineAlignment = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleLeft:
                    p_stringFormat.Alignment = StringAlignment.Near;
                    p_stringFormat.LineAlignment = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleRight:
                    p_stringFormat.Alignment = StringAlignment.Far;
                    p_stringFormat.LineAlignment = StringAlignment.Center;
                    break;
            }
            return p_stringFormat;
        }

        /// <summary>
        /// Culture-sensitive comparison by Text with the other label's text passed first, so
        /// sorting with it gives descending order. For example, this "B" against "A" returns a
        /// negative value and places "B" before "A". LabelComparer gives ascending order.
        /// </summary>
        public int CompareTo(RoLabel s)
        {
            var r = string.Compare(s.Text, Text);
            return r;
        }
    }

    public static class ControlExtensions
    {
        /// <summary>
        /// Creates a new T through its public parameterless constructor and copies every public
        /// writable instance property of T from the source. The property list comes from typeof(T),
        /// so properties declared only on a subclass of T are not copied.
        /// </summary>
        public static T Clone<T>(this T controlToClone)
            where T : System.Windows.Forms.Control
        {
            PropertyInfo[] controlProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            T instance = Activator.CreateInstance<T>();

            foreach (PropertyInfo propInfo in controlProperties)
            {
                if (propInfo.CanWrite)
                {
                    // WindowTarget is skipped. Every other writable property is set, Parent
                    // included, which puts the copy into the same container as the source.
                    if (propInfo.Name != "WindowTarget")
                        propInfo.SetValue(instance, propInfo.GetValue(controlToClone, null), null);
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Ascending, culture-sensitive order by Text; a null Text sorts before any string.
    /// </summary>
    class LabelComparer : IComparer<RoLabel>
    {
        public int Compare(RoLabel x, RoLabel y)
        {
            return string.Compare(x.Text, y.Text);
        }
    }
}
