/*
 * Draws a horizontal slider on a button surface and maps mouse clicks, drags and wheel turns to an
 * integer between MinValue and MaxValue. All geometry is recomputed in OnPaint: each style sets
 * barMargin, barLength and the bar rectangle, and the Value setter and mouse handlers reuse those
 * last painted numbers to convert between pixel x and value. The first paint finishes setup,
 * optionally copying look settings from TemplateTrackbar. While disabled, colors are swapped to
 * gray only for the duration of one paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace QuaneLio
{
    /// <summary>
    /// Derives from Button, so Text holds the value as a string and is drawn centered when
    /// WriteValueText is set; focus and tab behaviour come from the base control.
    /// </summary>
    public class RoTrackbar : Button
    {
	    /// <summary>
	    /// Backing store for Value, kept within MinValue..MaxValue by the setter.
	    /// </summary>
	    private int val;
	    private StringFormat textStringFormat;
	    private Rectangle rectangleBase;
	    private Rectangle rectangleBar;
	    /// <summary>
	    /// Used by the Line style when a custom ColorBlend is applied.
	    /// </summary>
	    private LinearGradientBrush backColorGradientBrush;
	    /// <summary>
	    /// Starts as GhostWhite but is replaced on every paint with a solid or gradient bar brush.
	    /// </summary>
	    private Brush backColorBrush = new SolidBrush(Color.GhostWhite);
	    private Pen borderPen = new Pen(Color.Silver);
	    /// <summary>
	    /// Stays true until the first OnPaint runs its one-time setup.
	    /// </summary>
	    private bool initializing = true;

	    private bool mouseIsDown;
	    private bool mouseIsOver;

	    /// <summary>
	    /// Pixel x of the slider center; recomputed from Value in every paint, so a value set while
	    /// dragging is what finally positions it.
	    /// </summary>
	    private int clickX;

	    /// <summary>
	    /// Left and right inset of the bar in pixels: 6 for most styles, the ellipse width for
	    /// Ellipse.
	    /// </summary>
	    private int barMargin;
	    private int barLength;

	    /// <summary>
	    /// When set, the first paint copies this trackbar's appearance settings onto this one.
	    /// </summary>
	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Appearance of the trackbar"), Category("Misc")]
	    public RoTrackbar TemplateTrackbar
	    {
		    get;
		    set;
	    }

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Minimum value"), Category("")]
	    public int MinValue
	    {
		    get;
		    set;
	    }

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Maximum value"), Category("")]
	    public int MaxValue
	    {
		    get;
		    set;
	    }

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Value"), Category("")]
	    public int Value
	    {
		    get
		    {
			    return val;
		    }    
		    // Clamps to the range, then raises ValueChanged with null event args on every
		    // assignment, even if the value did not change, and only then updates Text. Handlers
		    // therefore see the new Value but the old Text.
		    set
		    {
			    val = value;
			    if (Value < MinValue) val = MinValue;
			    if (Value > MaxValue) val = MaxValue;
			    if (this.ValueChanged != null)
			    {
				    ValueChanged(this, null);
			    }
			    Text = val.ToString();
			    // Uses barMargin and barLength from the last paint; before the first paint both
			    // are 0, so clickX becomes 0 until OnPaint recomputes it.
			    if (MaxValue != MinValue) clickX = barMargin + ((val - MinValue) * barLength) / (MaxValue - MinValue);
		    }
	    }

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Background color is a gradient"), Category("Appearance")]
	    public bool GradientBarColor
	    {
		    get;
		    set;
	    }    

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Bar border"), Category("Appearance")]
	    public bool BarBorder
	    {
		    get;
		    set;
	    }    

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("WriteValueText"), Category("Appearance")]
	    public bool WriteValueText
	    {
		    get;
		    set;
	    }

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Print tick marks"), Category("Appearance")]
	    public bool TickMarks
	    {
		    get;
		    set;
	    }

	    /// <summary>
	    /// Only the Line style reads this blend, and only when its Colors and Positions each hold
	    /// more than two entries.
	    /// </summary>
	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Advanced), Description("Colors and their positions of a gradient color bar (must be set in code in a ColorBlend object)"), Category("Appearance")]
	    public ColorBlend GradientColors
	    {
		    get;
		    set;
	    }
	
	    public event EventHandler ValueChanged;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Bar color"), Category("Appearance")]
        public Color BarColor { get; set; } = Color.LightSalmon;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("First gradient color"), Category("Appearance")]
	    public Color BarColorStart { get; set; } = Color.Blue;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Second gradient color"), Category("Appearance")]
	    public Color BarColorEnd { get; set; } = Color.Red;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Slider color"), Category("Appearance")]
	    public Color SliderColor { get; set; } = Color.Black;

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Slider DotStyle"), Category("Appearance")]
	    public Styles Style { get; set; } = Styles.Circles;

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Bar border color"), Category("Appearance")]
	    public Color BarBorderColor { get; set; } = Color.Black;	

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Mouse hover border color"), Category("Appearance")]
	    public Color HoverBorderColor { get; set; } = Color.Red;	

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Proportion Width/Height of the ellipse (only if Slider type is Ellipse)"), Category("")]
	    public int EllipseProportion { get; set; } = 60;

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Tick mark distance"), Category("Appearance")]
	    public int TickMarkInterval { get; set; } = 1;

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Tick mark color"), Category("Appearance")]
	    public Color TickMarkColor { get; set; } = Color.Black;

	    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Mouse wheel step"), Category("Appearance")]
	    public int MouseWheelStep { get; set; } = 2;	

	    public RoTrackbar()
	    {
		    // Double buffering keeps the repeated Refresh calls during a drag from flickering.
		    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

		    this.MouseDown += new MouseEventHandler(mouseDown);
		    this.MouseMove += new MouseEventHandler(mouseMove);
		    this.MouseUp += new MouseEventHandler(mouseUp);
		    this.MouseEnter += new EventHandler(mouseEnter);
		    // MouseHover and MouseEnter both set the same flag, so the hover border appears on
		    // entry without waiting for the hover delay.
		    this.MouseHover += new EventHandler(mouseOver);
		    this.MouseLeave += new EventHandler(mouseLeave);
		    this.MouseWheel += new MouseEventHandler(mouseWheel);
			
		    // Centers the value text both ways inside the whole control rectangle.
		    textStringFormat = new StringFormat();
		    textStringFormat.Alignment = StringAlignment.Center;
		    textStringFormat.LineAlignment = StringAlignment.Center;

		    this.TabStop = true;
	    }

	    /// <summary>
	    /// Copies appearance from the template and ends initialization; called from the first
	    /// OnPaint, so changes to the template after that are not picked up.
	    /// </summary>
	    private void setTemplateProperties(RoTrackbar p_template)
	    {
		    this.Style = p_template.Style;
		    this.GradientBarColor = p_template.GradientBarColor;
		    // Assigns a fresh ColorBlend rather than the template's blend.
		    this.GradientColors = new ColorBlend();				
		    this.BarColor = p_template.BarColor;
		    this.BarBorder = p_template.BarBorder;
		    this.BarBorderColor = p_template.BarBorderColor;
		    this.WriteValueText = p_template.WriteValueText;
		    this.HoverBorderColor = p_template.HoverBorderColor;
		    this.EllipseProportion = p_template.EllipseProportion;
		    this.TickMarks = p_template.TickMarks;
		    this.TickMarkColor = p_template.TickMarkColor;
		    this.BackColor = p_template.BackColor;
		    this.ForeColor = p_template.ForeColor;
		    this.Font = p_template.Font;
		    this.TextAlign = p_template.TextAlign;

		    this.initializing = false;
	    }

	    #region MouseEvents
	    private void mouseDown(object sender, MouseEventArgs e)
	    {
		    mouseIsDown = true;
			
		    // Clicks in the margins are ignored for positioning but still start a drag.
		    if (e.X >= barMargin && e.X <= Width - barMargin)
		    {
			    clickX = e.X;
			    // Fraction of the bar to the left of the pointer. Example: Width 112, barMargin 6,
			    // barLength 100, click at x 56 gives 0.5; with range 0..10 the value becomes 5.
			    double distance = ((double)(e.X - barMargin)) / ((double)barLength);
			    Value = (int)Math.Round(((MaxValue - MinValue) * distance + MinValue), 0);
			    this.Refresh();
		    }
	    }

	    private void mouseMove(object sender, MouseEventArgs e)
	    {
		    // Only acts while the button is held, using the same pixel-to-value mapping as
		    // mouseDown.
		    if (mouseIsDown == true)
		    {
			    if (e.X >= barMargin && e.X <= Width - barMargin)
			    {
				    clickX = e.X;
				    double distance = ((double)(e.X - barMargin)) / ((double)barLength);
				    Value = (int)Math.Round(((MaxValue - MinValue) * distance + MinValue), 0);
				    this.Refresh();
			    }
		    }
	    }

	    private void mouseUp(object sender, MouseEventArgs e)
	    {
		    mouseIsDown = false;
	    }

	    private void mouseEnter(object sender, EventArgs e)
	    {
		    mouseIsOver = true;
	    }

	    private void mouseOver(object sender, EventArgs e)
	    {
		    mouseIsOver = true;
	    }

	    private void mouseLeave(object sender, EventArgs e)
	    {
		    mouseIsOver = false;
	    }

	    /// <summary>
	    /// One step per event regardless of the size of Delta; the checks stop stepping past a
	    /// bound, and the setter clamps overshoot. Example: Max 10, Value 9, step 2 gives 11,
	    /// clamped to 10.
	    /// </summary>
	    private void mouseWheel(object sender, MouseEventArgs e)
	    {
		    if (e.Delta > 0 && Value < MaxValue)
		    {
			    Value += MouseWheelStep;
		    }
			
		    if (e.Delta < 0 && Value > MinValue)
		    {
			    Value -= MouseWheelStep;
		    }

		    // Repeats the position and text update the Value setter already did, then repaints
		    // immediately.
		    clickX = barMargin + ((Value - MinValue) * barLength) / (MaxValue - MinValue);
		    Text = Value.ToString();
		    this.Refresh();
	    }		
	    #endregion

	    protected override void OnPaint(PaintEventArgs e)
	    {
		    // One-time setup on the first paint, when the designer or caller has already set the
		    // properties.
		    if (initializing == true)
		    {
			    // A MaxValue left at 0 is treated as unset and becomes 10, which gives a nonzero
			    // range for the position arithmetic below.
			    if (MaxValue == 0) MaxValue = 10;
			    Text = Value.ToString();

			    if (TemplateTrackbar == null)
			    {
				    initializing = false;
			    }
			    else
			    {
				    // setTemplateProperties clears initializing itself.
				    setTemplateProperties(TemplateTrackbar);
			    }
		    }

		    // Whole control area, also used as the layout box for the value text and the tick mark
		    // height.
		    rectangleBase = new Rectangle(0, 0, Width,Height); 
		    e.Graphics.FillRectangle(new SolidBrush(this.BackColor), rectangleBase);

		    // Saves the user colors so the gray substitutions below can be undone at the end of
		    // this paint.
		    var userColors = (BarColor, BarColorStart, BarColorEnd, HoverBorderColor, SliderColor, TickMarkColor);
		    if (this.Enabled == false)
		    {
			    BarColor = Color.Gray;
			    BarColorStart = Color.Gray;
			    BarColorEnd = Color.Gray;
			    HoverBorderColor = this.BackColor;
			    SliderColor = Color.Gray;
			    TickMarkColor = Color.Gray;
		    }

		    switch (Style)
		    {
			    case Styles.Ellipse:
				    // The ellipse is 7 pixels shorter than the control; its width is
				    // EllipseProportion percent of that height. Example: Height 27 gives height 20
				    // and, at 60, width 12, which also becomes barMargin so the ellipse never
				    // extends past either end.
				    int ellipseHeight = Height - 7;
				    int ellipseWidth = (int)Math.Round((double)((ellipseHeight * EllipseProportion) / 100), 0);
				    barMargin = ellipseWidth;

				    barLength = Width - 2 * barMargin;
				    // Maps the value to a pixel position on the bar. Example: range 0..10, Value
				    // 5, Width 112 gives barLength 100 and clickX 6 + 50 = 56.
				    clickX = barMargin + ((Value - MinValue) * barLength / (MaxValue - MinValue));

				    rectangleBar = new Rectangle(barMargin, 2, barLength, Height - 4);

				    if (GradientBarColor == true)
				    {
					    backColorBrush = new LinearGradientBrush(rectangleBar, BarColorStart, BarColorEnd, 0f);
				    }
				    else
				    {
					    backColorBrush = new SolidBrush(BarColor);
				    }

				    e.Graphics.FillRectangle(backColorBrush, rectangleBar);			
				    // Unlike the other styles, tick marks are drawn after the bar here, so they
				    // cross over it.
				    if (TickMarks == true) paintTickMarks(rectangleBase, rectangleBar, e);

				    Brush ellipseBrush = new SolidBrush(SliderColor);
				    // Centered horizontally on clickX.
				    Rectangle rect = new Rectangle(clickX - ellipseWidth / 2, 3, ellipseWidth, ellipseHeight);
				    e.Graphics.FillEllipse(ellipseBrush, rect);

				    break;				

			    case Styles.Line:
				    barMargin = 6;
				    barLength = Width - 2 * barMargin;
				    clickX = barMargin + ((Value - MinValue) * barLength / (MaxValue - MinValue));

				    rectangleBar = new Rectangle(barMargin, 8, barLength, Height - 16);			

				    // Tick marks are drawn first and then covered by the bar, so they show only
				    // above and below it.
				    if (TickMarks == true) paintTickMarks(rectangleBase, rectangleBar, e);

				    if (GradientBarColor == true)
				    {
					    backColorGradientBrush = new LinearGradientBrush(rectangleBar, BarColorStart, BarColorEnd, 0f);

					    // A custom blend is applied only if it has more than two colors and
					    // positions; GDI+ also requires its positions to run from 0.0 to 1.0.
					    if (GradientColors != null && GradientColors.Colors.Length > 2 && GradientColors.Positions.Length > 2)
					    //check if color blending is valid
					    {
						    backColorGradientBrush.InterpolationColors = GradientColors;
						    e.Graphics.FillRectangle(backColorGradientBrush, rectangleBar);
					    }
					    else //fallback gradient
					    {
						    backColorBrush = new LinearGradientBrush(rectangleBar, BarColorStart, BarColorEnd, 0f);
						    e.Graphics.FillRectangle(backColorBrush, rectangleBar);
					    }

				    }
				    else
				    {
					    backColorBrush = new SolidBrush(BarColor);
					    e.Graphics.FillRectangle(backColorBrush, rectangleBar);
				    }

				    Brush rectangleBrush = new SolidBrush(SliderColor);
				    // A 3-pixel-wide vertical line centered on clickX.
				    Rectangle rectangleValue = new Rectangle(clickX - 1, 4, 3, Height - 7);

				    e.Graphics.FillRectangle(rectangleBrush, rectangleValue);			
				    break;

			    // Slider is a thin vertical line with a 7-pixel circle at its top and bottom ends.
			    case Styles.Circles:
				    rectangleBase = new Rectangle(0, 0, Width,Height);

				    barMargin = 6;
				    barLength = Width - 2 * barMargin;
				    clickX = barMargin + ((Value - MinValue) * barLength / (MaxValue - MinValue));
				    rectangleBar = new Rectangle(barMargin, 10, barLength, Height - 19);

				    if (GradientBarColor == true)
				    {
					    backColorBrush = new LinearGradientBrush(rectangleBar, BarColorStart, BarColorEnd, 0f);
				    }
				    else
				    {
					    backColorBrush = new SolidBrush(BarColor);
				    }

				    // Painted before the bar so the bar hides them in its middle band.
				    if (TickMarks == true) paintTickMarks(rectangleBase, rectangleBar, e);		
				    e.Graphics.FillRectangle(backColorBrush, rectangleBar);

				    Brush circleBrush = new SolidBrush(SliderColor);
				    Rectangle rectangleLineCenter = new Rectangle(clickX - 1, 3, 2, Height - 7);
				    e.Graphics.FillRectangle(circleBrush, rectangleLineCenter);

				    Rectangle wholeCircleTop = new Rectangle(clickX - 4, 1, 7, 7);
				    e.Graphics.FillEllipse(circleBrush, wholeCircleTop);

				    Rectangle wholeCircleBottom = new Rectangle(clickX - 4, Height - 8, 7, 7);
				    e.Graphics.FillEllipse(circleBrush, wholeCircleBottom);
				    break;

			    // Slider is a 1-pixel line with a 7-pixel square at each end.
			    case Styles.Squares:
				    barMargin = 6;
				    barLength = Width - 2 * barMargin;
				    clickX = barMargin + ((Value - MinValue) * barLength / (MaxValue - MinValue));
				    rectangleBar = new Rectangle(barMargin, 10, barLength, Height - 19);

				    if (GradientBarColor == true)
				    {
					    backColorBrush = new LinearGradientBrush(rectangleBar, BarColorStart, BarColorEnd, 0f);
				    }
				    else
				    {
					    backColorBrush = new SolidBrush(BarColor);
				    }

				    if (TickMarks == true) paintTickMarks(rectangleBase, rectangleBar, e);		
				    e.Graphics.FillRectangle(backColorBrush, rectangleBar);

				    Brush squareBrush = new SolidBrush(SliderColor);
				    Rectangle rectangleLine = new Rectangle(clickX, 2, 1 , Height - 6);
				    e.Graphics.FillRectangle(squareBrush, rectangleLine);

				    Rectangle wholeRectangleTop = new Rectangle(clickX - 3, 1 , 7, 7);
				    e.Graphics.FillRectangle(squareBrush, wholeRectangleTop);

				    Rectangle wholeRectangleBottom = new Rectangle(clickX - 3, Height - 7 , 7, 7);
				    e.Graphics.FillRectangle(squareBrush, wholeRectangleBottom);				
				    break;

			    // Slider is a 1-pixel line with a downward triangle at the top and an upward
			    // triangle at the bottom, each 10 pixels wide and about 6 high.
			    case Styles.Triangles:
				    barMargin = 6;
				    barLength = Width - 2 * barMargin;
				    clickX = barMargin + ((Value - MinValue) * barLength / (MaxValue - MinValue));
				    rectangleBar = new Rectangle(barMargin, 10, barLength, Height - 19);

				    if (GradientBarColor == true)
				    {
					    backColorBrush = new LinearGradientBrush(rectangleBar, BarColorStart, BarColorEnd, 0f);
					    backColorGradientBrush = new LinearGradientBrush(rectangleBar, BarColorStart, BarColorEnd, 0f);
				    }
				    else
				    {
					    backColorBrush = new SolidBrush(BarColor);
				    }

				    if (TickMarks == true) paintTickMarks(rectangleBase, rectangleBar, e);		
				    e.Graphics.FillRectangle(backColorBrush, rectangleBar);

				    Brush triangleBrush = new SolidBrush(SliderColor);
				    Rectangle rectangleLineTriangle = new Rectangle(clickX, 3, 1, Height - 7);
				    e.Graphics.FillRectangle(triangleBrush, rectangleLineTriangle);

				    PointF upperTip = new PointF(clickX - 5, 3);
				    PointF upperRight = new PointF(clickX + 5, 3);
				    PointF upperMiddle = new PointF(clickX, 9);
				    PointF[] spitz1 = {upperTip, upperRight, upperMiddle};
				    e.Graphics.FillPolygon(triangleBrush, spitz1);

				    PointF lowerTip = new PointF(clickX - 5, Height - 2);
				    PointF lowerRight = new PointF(clickX + 5, Height - 2);
				    PointF lowerMiddle = new PointF(clickX, Height - 8);
				    PointF[] spitz2 = {lowerTip, lowerRight, lowerMiddle};
				    e.Graphics.FillPolygon(triangleBrush, spitz2);

				    break;
		    }

		    // Drawn inside rectangleBar, which holds the rectangle from whichever style ran above.
		    if (BarBorder == true)
		    {
			    Pen borderPen = new Pen(BarBorderColor, 1);
			    borderPen.Alignment = PenAlignment.Inset;
			    e.Graphics.DrawRectangle(borderPen, rectangleBar);
		    }

		    if (WriteValueText == true)
		    {
			    // Text is grayed when disabled; it was set to Value in the setter or on first
			    // paint.
			    e.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.Enabled ? this.ForeColor : Color.Gray), rectangleBase, textStringFormat);
		    }

		    if (mouseIsOver == true)
		    {
			    // Dotted border inset by one pixel while the pointer is over the control.
			    Rectangle rectangleHover = new Rectangle(1, 1, this.Width - 2, this.Height - 2);
			    Pen penHover = new Pen(HoverBorderColor, 1);
			    penHover.DashStyle = DashStyle.Dot;
			    penHover.Alignment = PenAlignment.Inset;
			    e.Graphics.DrawRectangle(penHover, rectangleHover);
		    }	
		    // the grey of a disabled paint is for that paint alone
		    (BarColor, BarColorStart, BarColorEnd, HoverBorderColor, SliderColor, TickMarkColor) = userColors;
	    }

	    /// <summary>
	    /// Draws full-height vertical lines across the control, one every TickMarkInterval value
	    /// units, starting at the bar's left edge.
	    /// </summary>
	    private void paintTickMarks(Rectangle p_base, Rectangle p_bar, PaintEventArgs te)
	    {
		    int ticktopY = p_base.Top + 3;
		    int tickbottomY = p_base.Bottom - 3;

		    Pen tickPen = new Pen(TickMarkColor, 1);

		    int leftTickBarX = p_bar.X;
		    int rightTickBarX = p_bar.X + p_bar.Width;
		    int ixTick = p_bar.X;
		    int i = 0;

		    // Pixel spacing of one interval. Example: bar width 100, range 0..10, interval 1 gives
		    // 10 pixels, so lines at 6, 16, 26 and so on when the bar starts at 6.
		    double tickMarkIntervalPixels = (double)TickMarkInterval * (double)p_bar.Width / (double)(MaxValue - MinValue);

		    while (ixTick <= rightTickBarX)
		    {
			    // Each position comes from the left edge plus a multiple of the spacing, so
			    // rounding does not accumulate across lines.
			    ixTick = leftTickBarX + (int)(i * tickMarkIntervalPixels);
			    te.Graphics.DrawLine(tickPen, ixTick, ticktopY, ixTick, tickbottomY);
			    i++;
		    }
	    }

	    /// <summary>
	    /// Selects the slider shape and the bar layout drawn in OnPaint.
	    /// </summary>
	    public enum Styles
	    {
		    Line,
		    Circles,
		    Triangles,
		    Squares,
		    Ellipse
	    }
    }
}
