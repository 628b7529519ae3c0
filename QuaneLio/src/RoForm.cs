/*
 * Paints a borderless window itself: background, optional title and footer bars, border and text,
 * with the window region clipped to a plain or rounded rectangle. Mouse handlers record the press
 * point and which edge zones were hit, use that while the button is held to resize or drag, and on
 * release toggle the collapsed state or snap to the working area and raise MetricsChanged.
 * Collapsing shrinks the form to its title-bar height and keeps the full size in ExpandedSize so
 * Expand can restore it. Mouse enter and a timer tick drive auto-expand and auto-collapse. The
 * methods that take a form parameter also read this instance's own flags, size and location, so
 * the callers shown pass this.
 */
namespace QuaneLio;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

/// <summary>
/// Represents a form (a window) with custom styling
/// </summary>
[DesignTimeVisible(true)]
[Browsable(true)]
[EditorBrowsable(EditorBrowsableState.Always)]
[Description("Outline of the form")]
[Category("Appearance")]
[DefaultEvent("MouseUp")]
public class RoForm : Form
{
    /// <summary>
    /// These brushes and pens are disposed and rebuilt on every OnPaint from the current appearance
    /// properties, so a property change shows on the next repaint.
    /// </summary>
    public Brush backgroundBrush;
    public Pen borderPen;
    public Brush titlebarBrush;
    public Brush FooterbarBrush;
    public Pen titlebarLinePen;
    public Pen footerbarLinePen;
    /// <summary>
    /// True while shrunk to the title bar; OnPaint uses it to choose CollapsedSize or ExpandedSize,
    /// and MouseIsMoving blocks resizing while it is set.
    /// </summary>
    public bool Collapsed;
    /// <summary>
    /// Width follows the form; height is TitlebarHeight plus TitlebarLineWidth, minus 1 in Shown
    /// and MouseIsUp (22 with the defaults), but CollapsedHeight after an edge resize.
    /// </summary>
    public Size CollapsedSize;
    /// <summary>
    /// Restored by Expand; captured at Shown and after each user move or resize in MouseIsUp.
    /// </summary>
    public Size ExpandedSize;
    /// <summary>
    /// Set in OnPaint only; OnPaint then replaces titleRectangle with one spanning the form width
    /// and TitlebarHeight.
    /// </summary>
    public Size AppliedSize;
    public Rectangle titleRectangle;
    /// <summary>
    /// Bounds captured at mouse press; left and top edge resizing updates them on each move so the
    /// next move starts from the new edge.
    /// </summary>
    public int originalLeft;
    public int originalTop;
    public int originalWidth;
    public int originalHeight;
    /// <summary>
    /// Location to restore on Expand when CollapseDown has moved the form.
    /// </summary>
    public Point beforeCollapseLocation;
    /// <summary>
    /// Set by MouseIsDown and cleared by MouseIsUp; RoForm_MouseUp calls MouseIsUp only while it is
    /// set.
    /// </summary>
    public bool mouseDown;
    /// <summary>
    /// Snapshot at press; MouseIsUp compares the form against it to tell a click from a move or
    /// resize, and lastMouseLocation is the client-space anchor for dragging.
    /// </summary>
    public Point lastFormLocation;
    public Size lastFormSize;
    public Point lastMouseLocation;
    /// <summary>
    /// Which resize zones the pointer is in: set at press, recomputed on hover while no button is
    /// held.
    /// </summary>
    public bool Lborder = false;
    public bool Tborder = false;
    public bool Rborder = false;
    public bool Bborder = false;
    /// <summary>
    /// Scratch values filled by GetMainCanvasRectangel.
    /// </summary>
    private Point MainCanvasLocation;
    private Size MainCanvasSize;

    // A quick way to make sure the window will not collapse, expand, move or resize
    public static bool IsLockedSize = false;
    /// <summary>
    /// Cleared on every press by MouseIsDown.
    /// </summary>
    public bool longClickHandled;

    /// <summary>
    /// Chooses the branch in OnPaint; System leaves all painting, including the title text, to the
    /// base form.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Outline of the form")]
    [Category("Appearance")]
    public Styles Style
    { get; set; } = Styles.RoundedCorners;

    /// <summary>
    /// Used only by the RoundedCorners style; zero or less skips all shape painting in that branch,
    /// though the bar texts are still drawn.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Radius of the form corners")]
    [Category("Appearance")]
    public int CornerRadius
    { get; set; } = 9;

    /// <summary>
    /// Stroke width of the inset border pen and the side inset of MainCanvasRectangle; zero skips
    /// the border.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Border width")]
    [Category("Appearance")]
    public int BorderWidth
    { get; set; } = 2;

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Border color")]
    [Category("Appearance")]
    public Color BorderColor
    { get; set; } = Color.Gray;

    /// <summary>
    /// Defaults to the enum's zero value, DashStyle.Solid.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Border pen style")]
    [Category("Appearance")]
    public DashStyle BorderPenStyle
    { get; set; }

    /// <summary>
    /// Also adds to the collapsed height; zero skips the separator line.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar line width")]
    [Category("Appearance")]
    public int TitlebarLineWidth
    { get; set; } = 1;

    /// <summary>
    /// Read for footerbarLinePen only in the constructor, which OnPaint does not rebuild, so the
    /// footer line keeps its construction-time width.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar line width")]
    [Category("Appearance")]
    public int FooterbarLineWidth
    { get; set; } = 1;

    /// <summary>
    /// The footer line pen takes this color too, but only once, at construction.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar line color")]
    [Category("Appearance")]
    public Color TitlebarLineColor
    { get; set; } = Color.Gray;

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar line style")]
    [Category("Appearance")]
    public DashStyle TitlebarLineStyle
    { get; set; }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar background color")]
    [Category("Appearance")]
    public Color TitlebarBackgroundColor
    { get; set; } = Color.FromArgb(200, 225, 230);

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar background color")]
    [Category("Appearance")]
    public Color FooterbarBackgroundColor
    { get; set; } = Color.FromArgb(200, 225, 230);

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar text color")]
    [Category("Appearance")]
    public Color TitleTextColor
    { get; set; } = Color.Black;

    /// <summary>
    /// Null falls back to the form's Font when drawing.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar font")]
    [Category("Appearance")]
    public Font TitleTextFont
    { get; set; }

    /// <summary>
    /// Null falls back to the form's Font when drawing.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Footer bar font")]
    [Category("Appearance")]
    public Font FooterTextFont
    { get; set; }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Footer bar text color")]
    [Category("Appearance")]
    public Color FooterTextColor
    { get; set; } = Color.Black;

    /// <summary>
    /// Sets the title strip height, the separator line's y, the collapsed height, the top offset of
    /// MainCanvasRectangle and the click zone that toggles collapsing.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar height")]
    [Category("Appearance")]
    public int TitlebarHeight
    { get; set; } = 22;

    /// <summary>
    /// Footer strip occupies the bottom of the form: with Height 261 and 18 here, it starts at y
    /// 243.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Footer bar height")]
    [Category("Appearance")]
    public int FooterbarHeight
    { get; set; } = 18;

    /// <summary>
    /// Text is drawn only when ShowTitlebar is also true and TitlebarText is not null or empty.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Show title bar text")]
    [Category("Misc")]
    public bool ShowTitlebarText
    { get; set; } = true;

    /// <summary>
    /// Text is drawn only when ShowFooterbar is also true and FooterbarText is not null or empty.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Show footer bar text")]
    [Category("Misc")]
    public bool ShowFooterbarText
    { get; set; } = false;

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Title bar text")]
    [Category("Misc")]
    public string TitlebarText
    { get; set; } = "Form title";

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Footer bar text")]
    [Category("Misc")]
    public string FooterbarText
    { get; set; } = "";

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Use a footer bar")]
    [Category("Misc")]
    public bool ShowFooterbar
    { get; set; } = false;

    /// <summary>
    /// When false, Collapse and Expand leave the size alone and only flip the Collapsed flag, and
    /// auto-expand and auto-collapse do nothing.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Use a title bar")]
    [Category("Misc")]
    public bool ShowTitlebar
    { get; set; } = true;

    /// <summary>
    /// Gates ToggleCollapsedState, Expand and Collapse; so StartCollapsed, AutoCollapse and
    /// AutoExpand need it too.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("form can collapse")]
    [Category("Misc")]
    public bool Collapsable
    { get; set; } = false;

    /// <summary>
    /// Gates the resize cursors and edge resizing; dragging from an edge zone while not resizeable
    /// moves the form instead.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("User can resize form")]
    [Category("Misc")]
    public bool Resizeable
    { get; set; } = true;

    /// <summary>
    /// Checked by timFormLeave_Tick when the pointer is outside the form.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Form collapses when not active (if Collapsable is True)")]
    [Category("Misc")]
    public bool AutoCollapse
    { get; set; } = false;

    /// <summary>
    /// Checked in RoForm_MouseEnter.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Form expands when active (if Collapsable is True)")]
    [Category("Misc")]
    public bool AutoExpand
    { get; set; } = false;

    /// <summary>
    /// RoForm_Shown collapses the form once when this is set.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Form starts collapsed if Collapsable is True")]
    [Category("Misc")]
    public bool StartCollapsed
    { get; set; } = false;

    /// <summary>
    /// When set, collapsing moves the form down so its title bar sits at the old bottom edge, and
    /// expanding restores beforeCollapseLocation.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Collapse downwards")]
    [Category("Misc")]
    public bool CollapseDown
    { get; set; } = false;

    /// <summary>
    /// MouseIsUp snaps an edge within 12 pixels of the working area's matching edge after a move or
    /// resize.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Snap form to desktop edge(s) if placed near")]
    [Category("Misc")]
    public bool SnapToDesktopEdges
    { get; set; } = false;

    /// <summary>
    /// Set to TitlebarHeight in Shown; used as the collapsed height after an edge resize.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Height in collapsed state")]
    [Category("Appearance")]
    public int CollapsedHeight
    { get; set; }

    /// <summary>
    /// Declares its own Icon, which hides Form.Icon for code typed as RoForm; setting it does not
    /// set the base window icon.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Description("standard form icon")]
    [Category("Appearance")]
    public Icon Icon
    { get; set; }

    /// <summary>
    /// Rebuilt on each paint for the Rectangle and RoundedCorners styles and used as the window
    /// region; the constructor gives it an empty path so MouseIsDown can call GetBounds before the
    /// first paint.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Description("Graphics path")]
    [Category("Appearance")]
    public GraphicsPath GraphPath
    { get; set; }

    /// <summary>
    /// Raised from MouseIsUp with null event args after the user moves or resizes an expanded form.
    /// </summary>
    public event EventHandler MetricsChanged;
    /// <summary>
    /// Recomputed on every read; the setter discards the value.
    /// </summary>
    public Rectangle MainCanvasRectangle { get => GetMainCanvasRectangel(); set { } }

    /// <summary>
    /// Rectangle covering the working desktop, i.e. excluding e.g. the taskbar
    /// </summary>
    public Rectangle WorkingScreenRectangle = Screen.PrimaryScreen.WorkingArea;

    /// <summary>
    /// Width of zone for border related form resizing
    /// </summary>
    public int borderZoneWidth = 6;

    /// <summary>
    /// InitializeComponent runs first so the designer client size and event wiring exist before the
    /// size is captured and the border removed.
    /// </summary>
    public RoForm()
    {
        InitializeComponent();

        // Provisional; RoForm_Shown captures ExpandedSize again once the form is shown.
        ExpandedSize = this.Size;

        // Manual so a Location set by the caller is used as given.
        StartPosition = FormStartPosition.Manual;
        FormBorderStyle = FormBorderStyle.None;
        AutoSize = false;
        FormBorderStyle = FormBorderStyle.None;

        // Now, set the (possibly changed by user) parameters for
        // border, title bar and footer bar
        titlebarBrush = new SolidBrush(TitlebarBackgroundColor);
        // These brushes and the title line pen are replaced on the first paint; the footer line
        // pen made below is not.
        FooterbarBrush = new SolidBrush(FooterbarBackgroundColor);
        titlebarLinePen = new Pen(TitlebarLineColor, TitlebarLineWidth);
        footerbarLinePen = new Pen(TitlebarLineColor, FooterbarLineWidth);

        titlebarLinePen.DashStyle = TitlebarLineStyle;

        // Empty path gives MouseIsDown a non-null GraphPath before any paint.
        GraphPath = new GraphicsPath();
    }

    /// <summary>
    /// Double buffering draws each paint off screen first, which avoids flicker from the full
    /// repaint OnPaint does.
    /// </summary>
    public void RoForm_Load(object sender, EventArgs e)
    {
        CollapsedSize = new Size(Width, TitlebarHeight + TitlebarLineWidth);

        DoubleBuffered = true;
    }

    /// <summary>
    /// Runs after the form is first displayed, so the location and size captured here are the ones
    /// the user sees.
    /// </summary>
    public void RoForm_Shown(object sender, EventArgs e)
    {
        originalLeft = Left;
        originalTop = Top;

        beforeCollapseLocation = this.Location;

        ExpandedSize = Size;
        // The height of a collapsed form
        CollapsedHeight = TitlebarHeight;
        // With TitlebarHeight 22 and TitlebarLineWidth 1 this gives 22 + 1 - 1 = 22, matching
        // CollapsedHeight.
        CollapsedSize = new Size(Width, TitlebarHeight + TitlebarLineWidth - 1);

        if (StartCollapsed)
        {
            // Collapse returns at once unless Collapsable is true and IsLockedSize is false.
            Collapse(this);
        }
    }

    /// <summary>
    /// Builds fresh drawing objects, then paints the background, footer, title bar and border for
    /// the chosen style, and finally the bar texts on top.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        // Set size to be painted
        if (Collapsed)
        {
            // Covers the whole collapsed size; replaced a few steps later by the full-width title
            // strip.
            AppliedSize = CollapsedSize;
            titleRectangle = new Rectangle(new Point(0, 0), AppliedSize);
        }
        else
        {
            AppliedSize = ExpandedSize;
            titleRectangle = new Rectangle(BorderWidth, BorderWidth, AppliedSize.Width, TitlebarHeight);
        }

        // Release the last paint's brushes and pens before making new ones
        backgroundBrush?.Dispose();
        // Null-conditional because backgroundBrush and borderPen are null until the first paint.
        borderPen?.Dispose();
        titlebarBrush?.Dispose();
        FooterbarBrush?.Dispose();
        titlebarLinePen?.Dispose();

        // Background
        backgroundBrush = new SolidBrush(BackColor);

        // Border
        borderPen = new Pen(BorderColor, BorderWidth);
        // Inset keeps the stroke inside the shape's edge so the region clip cuts less of it.
        borderPen.Alignment = PenAlignment.Inset;
        borderPen.DashStyle = BorderPenStyle;

        titlebarBrush = new SolidBrush(TitlebarBackgroundColor);
        FooterbarBrush = new SolidBrush(FooterbarBackgroundColor);

        titlebarLinePen = new Pen(TitlebarLineColor, TitlebarLineWidth);
        titlebarLinePen.DashStyle = TitlebarLineStyle;

        // The form has no system border, so client coordinates start at the window's top-left
        // corner.
        var rectForm = new Rectangle(0, 0, Width, Height);

        // The title strip always starts at the top and spans the full form width, collapsed or
        // not.
        titleRectangle = new Rectangle(0, 0, rectForm.Width, TitlebarHeight);
        var rectFooterbar = new Rectangle(0, (rectForm.Bottom - FooterbarHeight), rectForm.Width, FooterbarHeight);

        using var sf = new StringFormat();
        sf.Alignment = StringAlignment.Center;
        sf.LineAlignment = StringAlignment.Center;

        // For the footer and title bar text, use Windows Forms TextRenderer since this 
        // allows us to use the header somewhat vertically off center, without having to fiddle
        // with start point and more involved formatting.
        var tf = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;

        // Set before any text is drawn for this paint.
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

        switch (Style)
        {
            case Styles.System:
                // Returns before the text step, so System style draws no custom title or footer
                // text.
                base.OnPaint(e);
                return;

            case Styles.RoundedCorners:
                // A non-positive radius draws nothing here and leaves the previous Region and
                // GraphPath in place.
                if (CornerRadius > 0)
                {
                    // Old path and region are disposed before being replaced, since a new one is
                    // made on every paint.
                    GraphPath?.Dispose();
                    GraphPath = GetRoundedCornersPath(rectForm, CornerRadius);
                    Region?.Dispose();
                    // The window region clips both drawing and mouse hit-testing, so the corners
                    // outside the rounded path are not part of the window.
                    this.Region = new Region(GraphPath);

                    // Paint background
                    e.Graphics.FillPath(backgroundBrush, GraphPath);

                    // Paint footer
                    if (ShowFooterbar)
                    {
                        // Footer is painted before the title bar, so if the form is shorter than
                        // both bars the title bar covers the overlap.
                        e.Graphics.FillRectangle(FooterbarBrush, rectFooterbar);

                        // Line runs along the footer's top edge, dividing it from the canvas.
                        if (FooterbarLineWidth > 0)
                            e.Graphics.DrawLine(footerbarLinePen, 0, rectFooterbar.Top, rectFooterbar.Width, rectFooterbar.Top);
                    }

                    // Paint titlebar
                    if (ShowTitlebar)
                    {
                        e.Graphics.FillRectangle(titlebarBrush, titleRectangle);

                        if (TitlebarLineWidth > 0)
                            e.Graphics.DrawLine(titlebarLinePen, 0, TitlebarHeight, titleRectangle.Width, TitlebarHeight);
                    }

                    // Paint border. Must draw after other paints since the pen width
                    // draws partly outside border which otherwise (if painted first) will be erased
                    if (BorderWidth > 0)
                        e.Graphics.DrawPath(borderPen, GraphPath);
                }
                break;

            case Styles.Rectangle:
                // Path covering the full form, used for the region and the background fill.
                GraphPath?.Dispose();
                GraphPath = new GraphicsPath();
                GraphPath.AddRectangle(rectForm);

                // Paint background
                Region?.Dispose();
                this.Region = new Region(GraphPath);
                e.Graphics.FillPath(backgroundBrush, GraphPath);
                e.Graphics.FillRectangle(backgroundBrush, rectForm);

                // Paint footer
                if (ShowFooterbar)
                {
                    e.Graphics.FillRectangle(FooterbarBrush, rectFooterbar);

                    if (FooterbarLineWidth > 0)
                        e.Graphics.DrawLine(footerbarLinePen, 0, rectFooterbar.Top, rectFooterbar.Width, rectFooterbar.Top);
                }

                // Paint title bar
                if (ShowTitlebar)
                {
                    // Same order as the rounded style: footer, then title bar, then border.
                    e.Graphics.FillRectangle(titlebarBrush, titleRectangle);
                    if (TitlebarLineWidth > 0)
                        e.Graphics.DrawLine(titlebarLinePen, 0, TitlebarHeight, titleRectangle.Width, TitlebarHeight);
                }

                // Paint border. Must draw after other paints since the pen width
                // draws partly outside border which otherwise (if painted first) will be erased
                if (BorderWidth > 0)
                    e.Graphics.DrawRectangle(borderPen, rectForm);
                break;
        }

        // Text is drawn after the border so it stays on top; the font falls back to the form's
        // Font when none is set.
        if (ShowTitlebar & ShowTitlebarText & !string.IsNullOrEmpty(TitlebarText))
            TextRenderer.DrawText(e.Graphics, TitlebarText, TitleTextFont ?? Font, titleRectangle, TitleTextColor, tf);

        if (ShowFooterbar & ShowFooterbarText & !string.IsNullOrEmpty(FooterbarText))
            TextRenderer.DrawText(e.Graphics, FooterbarText, FooterTextFont ?? Font, rectFooterbar, FooterTextColor, tf);
    }

    /// <summary>
    /// Determine the main canvas rectangle (where to place controls,  e.g. on the form.
    /// </summary>
    private Rectangle GetMainCanvasRectangel()
    {
        // Top offset is the title bar height, or the border width when there is no title bar.
        int topOffet;
        if (ShowTitlebar)
        {
            MainCanvasLocation = new Point(BorderWidth, TitlebarHeight);
            topOffet = TitlebarHeight;
        }
        else
        {
            MainCanvasLocation = new Point(BorderWidth, BorderWidth);
            topOffet = BorderWidth;
        }

        int bottomOffset;
        // Bottom offset is the footer height, or the border width when there is no footer.
        if (ShowFooterbar)
            bottomOffset = FooterbarHeight;
        else
            bottomOffset = BorderWidth;

        // Example: BorderWidth 2, title bar 22, no footer, client 284 by 261 gives location (2,22)
        // and size 280 by 237; with an 18 pixel footer the height is 221.
        MainCanvasSize = new Size(ClientRectangle.Width - 2 * BorderWidth, ClientRectangle.Height - topOffet - bottomOffset);
        Rectangle rect = new Rectangle(MainCanvasLocation, MainCanvasSize);
        return rect;
    }

    /// <summary>
    /// Toggle collapsed state
    /// </summary>
    public void ToggleCollapsedState(RoForm p_form)
    {
        // Expand and Collapse test this instance's Collapsed flag, so the toggle matches only when
        // p_form is this form.
        if (!p_form.Collapsable) return;

        if (p_form.Collapsed)
        {
            Expand(p_form);
            p_form.Collapsed = false;
        }
        else
        {
            Collapse(p_form);
            p_form.Collapsed = true;
        }
    }

    /// <summary>
    /// Does nothing unless collapsable and currently collapsed; otherwise restores ExpandedSize
    /// when there is a title bar and always clears the flag.
    /// </summary>
    public void Expand(RoForm p_form)
    {
        if (!p_form.Collapsable) return;
        if (!this.Collapsed) return;

        if (ShowTitlebar)
        {
            // Size comes back before Location so a CollapseDown form is restored with its full
            // height at its saved top.
            p_form.Size = p_form.ExpandedSize;

            // Must be placed after Size is set since we need the expanded height for setting location
            if (p_form.CollapseDown)
                p_form.Location = beforeCollapseLocation;
        }

        p_form.Collapsed = false;
    }

    /// <summary>
    /// Shrinks to CollapsedSize when there is a title bar and the form is not already collapsed;
    /// otherwise it only sets the flag, unless not collapsable or IsLockedSize.
    /// </summary>
    public void Collapse(RoForm p_form)
    {
        if (!p_form.Collapsable) return;
        if (IsLockedSize) return;

        if (!this.Collapsed & ShowTitlebar)
        {
            if (p_form.CollapseDown)
            {
                // If bottom is below screen height, move so that the title 
                // (not the bottom) is shown again (might be abyove top then)

                int screenHeight = WorkingScreenRectangle.Height;
                // Example: working height 1040, Top 900, Height 261 gives a bottom of 1161, so Top
                // becomes 1040 - 261 = 779 before collapsing.
                if ((p_form.Top + p_form.Height) > screenHeight)
                    p_form.Location = new Point(p_form.Left, screenHeight - p_form.Height);

                // Save current border location before shrinking so this it can be 
                // restored when expanding
                p_form.beforeCollapseLocation = this.Location;

                // If old form is longer than collapsed height then collapsed form will be closer 
                // to upper screen border than old form was, counted from form text (not from form bottom)
                p_form.Location = new Point(p_form.Location.X, (p_form.Top + p_form.Height - p_form.TitlebarHeight - p_form.TitlebarLineWidth));
            }

            p_form.Size = p_form.CollapsedSize;
        }

        p_form.Collapsed = true;
    }

    /// <summary>
    /// Auto-expand triggers on entry; Hand is the form's normal cursor and MouseIsMoving resets to
    /// it before picking a resize cursor.
    /// </summary>
    private void RoForm_MouseEnter(object sender, EventArgs e)
    {
        if (ShowTitlebar & AutoExpand)
        {
            Expand(this);
            Invalidate();
        }

        this.Cursor = Cursors.Hand;
    }

    private void RoForm_MouseLeave(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Point is in screen coordinates; strict comparisons treat the edge pixels as outside, so with
    /// Left 100 and Width 284 only X from 101 to 383 counts.
    /// </summary>
    private bool FormContainsPoint(Point p_point)
    {
        if (p_point.X > this.Left & p_point.X < this.Left + this.Width
            & p_point.Y > this.Top & p_point.Y < this.Top + this.Height)
            return true;
        else
            return false;
    }

    private void RoForm_MouseDown(object sender, MouseEventArgs e)
    {
        // No top offset, so the top resize zone is the first borderZoneWidth pixels of the client
        // area.
        MouseIsDown(this, e, 0);
    }

    private void RoForm_MouseMove(object sender, MouseEventArgs e)
    {
        // ClientRectangle gives the right and bottom limits for hover zone detection.
        MouseIsMoving(this, e, ClientRectangle, 0);
    }

    private void RoForm_MouseUp(object sender, MouseEventArgs e)
    {
        if (this.mouseDown)
        {
            MouseIsUp(this, e);
            Invalidate();
        }
    }

    /// <summary>
    /// Snapshots bounds and press point and decides, from the press point, which resize zones are
    /// active for the whole drag.
    /// </summary>
    public void MouseIsDown(RoForm p_form, MouseEventArgs p_e, int p_tabHeight)
    {
        mouseDown = true;

        originalLeft = p_form.Left;
        originalTop = p_form.Top;
        originalWidth = p_form.Width;
        originalHeight = p_form.Height;

        p_form.GraphPath.GetBounds();

        lastFormLocation = p_form.Location;
        lastFormSize = p_form.Size;
        lastMouseLocation = p_e.Location;
        // With borderZoneWidth 6 and Width 284, X below 6 is the left zone and X above 278 the
        // right; corners set two flags.
        Lborder = (p_e.Location.X < borderZoneWidth);
        // p_tabHeight shifts the top zone down by that many pixels.
        Tborder = (p_e.Location.Y - p_tabHeight < borderZoneWidth);
        Rborder = (p_e.Location.X > (p_form.Width - borderZoneWidth));
        Bborder = (p_e.Location.Y > (p_form.Height - borderZoneWidth));

        longClickHandled = false;
    }

    /// <summary>
    /// With the left button held it resizes or drags using the flags from the press; with no left
    /// button it only recomputes the flags for the next press.
    /// </summary>
    public void MouseIsMoving(RoForm p_form, MouseEventArgs p_e, RectangleF p_path, int p_tabHeight)
    {
        if (this.Resizeable && !p_form.Collapsed)
        {
            // Reset cursor
            this.Cursor = Cursors.Hand;

            // Change mousecursor according to mouse position
            if (Lborder) this.Cursor = Cursors.SizeWE;
            // Later checks override earlier ones, so the corner cursors set last win when two
            // flags hold.
            if (Tborder) this.Cursor = Cursors.SizeNS;
            if (Rborder) this.Cursor = Cursors.SizeWE;
            if (Bborder) this.Cursor = Cursors.SizeNS;
            if ((Tborder) && (Lborder)) this.Cursor = Cursors.SizeNWSE;
            if ((Tborder) && (Rborder)) this.Cursor = Cursors.SizeNESW;
            if ((Bborder) && (Lborder)) this.Cursor = Cursors.SizeNESW;
            if ((Bborder) && (Rborder)) this.Cursor = Cursors.SizeNWSE;
        }

        // Dragging window (by left button). Either move or resize
        if (p_e.Button == MouseButtons.Left)
        {
            if (Lborder | Tborder | Rborder | Bborder)
            {
                // Resizing form
                if (!p_form.Collapsed && this.Resizeable)
                {
                    // Right and bottom edges: the pointer's client position grows with the form,
                    // so size is the original plus the total offset; width 284 pressed at X 281
                    // and now at X 300 gives 303.
                    if (Rborder) p_form.Width = originalWidth - lastMouseLocation.X + p_e.X;
                    if (Bborder) p_form.Height = originalHeight - lastMouseLocation.Y + p_e.Y;
                    if (Lborder)
                    {
                        // The left edge moves with the pointer, so each move applies only the
                        // offset from the press point and the originals are updated; width 284,
                        // left 100, pressed at X 3 and now at X -7 gives width 294 and left 90.
                        p_form.Width = originalWidth + lastMouseLocation.X - p_e.X;
                        p_form.Left = originalLeft - lastMouseLocation.X + p_e.X;
                        originalWidth = p_form.Width;
                        originalLeft = p_form.Left;
                    }
                    if (Tborder)
                    {
                        p_form.Height = originalHeight + lastMouseLocation.Y - p_e.Y;
                        p_form.Top = originalTop - lastMouseLocation.Y + p_e.Y;
                        originalHeight = p_form.Height;
                        originalTop = p_form.Top;
                    }

                    // Keeps the collapsed width matched to the new width.
                    p_form.CollapsedSize = new Size(p_form.Width, p_form.CollapsedHeight);
                    Invalidate();
                    // Return so a resize does not also move the form.
                    return;
                }
            }

            // Drag: the form shifts by the pointer's offset from the press point; since the form
            // follows the pointer, pressing at (50,10) and moving to (60,15) moves it by (10,5).
            this.Cursor = Cursors.SizeAll;
            p_form.Location = new Point(p_form.Location.X - lastMouseLocation.X + p_e.X, p_form.Location.Y - lastMouseLocation.Y + p_e.Y);
        }
        else
        {
            // Recalculate mouse position relative to form
            RectangleF path = p_path;

            // Hover zones ignore p_tabHeight and use the passed rectangle's right and bottom.
            Lborder = p_e.Location.X < borderZoneWidth;
            Tborder = p_e.Location.Y < borderZoneWidth;
            Rborder = p_e.Location.X > (path.Right - borderZoneWidth);
            Bborder = p_e.Location.Y > (path.Bottom - borderZoneWidth);
        }
    }

    /// <summary>
    /// Treats the release as a click or as the end of a move or resize, by comparing the form with
    /// the snapshot from MouseIsDown.
    /// </summary>
    public void MouseIsUp(RoForm p_form, MouseEventArgs p_e)
    {
        
        mouseDown = false;

        int snapTreshold = 12;

        // Toggle if clicked on titlebar or titlebar
        if (p_form.Location == this.lastFormLocation && p_e.Y < p_form.TitlebarHeight && p_e.Button == MouseButtons.Left)
        {
            ToggleCollapsedState(this);
        }

        // When collapsing or expandening, size is changed by app so only change
        // collapsed size when user resizes
        if (this.Collapsed == false)
        {
            // Runs only when the form moved or changed size since the press, so a plain click does
            // not snap or raise MetricsChanged.
            if (p_form.Location != this.lastFormLocation || p_form.Size != this.lastFormSize)
            {
                // Snap to screen edges. Normally feels right to do this only when resized, 
                if (SnapToDesktopEdges)
                {
                    // Example: Left 8 with working-area Left 0 differs by 8, below 12, so the form
                    // snaps to 0.
                    if (Math.Abs(p_form.Left - WorkingScreenRectangle.Left) < snapTreshold)
                        p_form.Left = WorkingScreenRectangle.Left;

                    if (Math.Abs(p_form.Top - WorkingScreenRectangle.Top) < snapTreshold)
                        p_form.Top = WorkingScreenRectangle.Top;

                    // Right and bottom snaps keep the size and move the form so that edge lines up
                    // with the working area.
                    if (Math.Abs(p_form.Right - WorkingScreenRectangle.Right) < snapTreshold)
                        p_form.Left = WorkingScreenRectangle.Right - this.Width;

                    if (Math.Abs(p_form.Bottom - WorkingScreenRectangle.Bottom) < snapTreshold)
                        p_form.Top = WorkingScreenRectangle.Bottom - this.Height;
                }

                // New size becomes the expanded size, and the collapsed size takes the new width.
                CollapsedSize = new Size(Width, TitlebarHeight + TitlebarLineWidth - 1);
                ExpandedSize = Size;

                // Inform main form that this form has changed position or size
                // so that main form may update visibility and settings
                MetricsChanged?.Invoke(this, null);
                // true also repaints child controls, which may depend on the new size.
                Invalidate(true);
            }
        }
    }

    /// <summary>
    /// Return a GraphicsPath of a rectangle with rounded corners
    /// </summary>
    /// <param name="Rect">The rectangle to base the GraphicsPath on</param>
    /// <param name="radius">Corner radius</param>
    /// <returns></returns>
    public GraphicsPath GetRoundedCornersPath(RectangleF Rect, int radius)
    {
        // Builds the outline clockwise from the top-left corner: each corner is a quarter arc in a
        // 2r square, joined by straight edges, then closed; OnPaint calls it only with a positive
        // radius. With radius 9 on 284 by 261, the top-right arc box starts at x 266.
        var gp = new GraphicsPath();
        gp.AddArc(Rect.X, Rect.Y, 2 * radius, 2 * radius, 180, 90);
        gp.AddLine(Rect.X + radius, Rect.Y, Rect.Width - radius, Rect.Y);
        gp.AddArc(Rect.X + Rect.Width - (2 * radius), Rect.Y, 2 * radius, 2 * radius, 270, 90);
        gp.AddLine(Rect.X + Rect.Width, Rect.Y + radius, Rect.X + Rect.Width, Rect.Y + Rect.Height - radius);
        gp.AddArc(Rect.X + Rect.Width - (2 * radius), Rect.Y + Rect.Height - (2 * radius), 2 * radius, 2 * radius, 0, 90);
        gp.AddLine(Rect.X + Rect.Width - radius, Rect.Y + Rect.Height, Rect.X + radius, Rect.Y + Rect.Height);
        gp.AddArc(Rect.X, Rect.Y + Rect.Height - (2 * radius), 2 * radius, 2 * radius, 90, 90);
        gp.AddLine(Rect.X, Rect.Y + Rect.Height - radius, Rect.X, Rect.Y + radius);
        gp.CloseFigure();
        return gp;
    }

    /// <summary>
    /// Polls the screen pointer position; auto-collapse happens only once the pointer is outside
    /// the form.
    /// </summary>
    private void timFormLeave_Tick(object sender, EventArgs e)
    {
        // Handle mouse opening/collapse of window
        if (FormContainsPoint(Control.MousePosition)) return;

        if (ShowTitlebar & AutoCollapse)
        {
            Collapse(this);
            Invalidate();
        }
    }

    /// <summary>
    /// The Font constructor substitutes another family when the name is unknown, so a
    /// case-insensitive match of the resulting Name shows whether the requested family exists.
    /// </summary>
    private static bool IsFontInstalled(string p_fontName)
    {
        using (var testFont = new Font(p_fontName, 8))
        {
            return p_fontName.Equals(testFont.Name, StringComparison.InvariantCultureIgnoreCase);
        }
    }
    /// <summary>
    /// Chooses the painting branch in OnPaint.
    /// </summary>
    public enum Styles
    {
        /// <summary>
        /// Os default form style
        /// </summary>
        System = 0,

        /// <summary>
        /// Rectangular form
        /// </summary>
        Rectangle = 1,

        /// <summary>
        /// Rounded corners
        /// </summary>
        RoundedCorners = 2
    }

    /// <summary>
    /// Sets a 284 by 261 client size with DPI scaling and wires the load, shown and mouse handlers;
    /// the constructor calls it once.
    /// </summary>
    public void InitializeComponent()
    {
            this.SuspendLayout();
            // 
            // RoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "RoForm";
            this.Load += new System.EventHandler(this.RoForm_Load);
            this.Shown += new System.EventHandler(this.RoForm_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RoForm_MouseDown);
            this.MouseEnter += new System.EventHandler(this.RoForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.RoForm_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RoForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RoForm_MouseUp);
            this.ResumeLayout(false);

    }
}
