/*
 * Draws a circular progress arc that grows in fixed steps on a WinForms timer and hides itself
 * when done. Start recomputes the step count and angle from FullCircleTimespan and ReportTimespan,
 * resets the counters and shows the control. Each timer tick runs UpdateSweep, which repaints and
 * advances SweepsDone, then CirclesDone after a full circle. OnPaint draws the arc from StartAngle
 * using the current counters, and Stop halts the timer and hides the control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


namespace QuaneLio;

public class RoTimeCircle : PictureBox
{
    int SweepsPerCircle;

    Pen CirclePen;
    /// <summary>
    /// Degrees added per tick; with the defaults 360 * 1000 / 10000 gives 36, so SweepsPerCircle is
    /// 10.
    /// </summary>
    int TickSweepAngle;
    int CirclesDone, SweepsDone;
    Rectangle CircleRect;

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("default size")]
    [Category("Appearance")]
    protected override Size DefaultSize
    {
        get
        {
            return new Size(this.Width, this.Height);
        }
    }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Control Size")]
    [Category("Appearance")]
    public new Size Size { get => base.Size; set => base.Size = value; }

    public System.Windows.Forms.Timer CircleTimer
    {
        get; set;
    }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("size")]
    [Category("Appearance")]
    public int CircleLineWidth { get; set; } = 4;
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Pen color of the circle")]
    [Category("Appearance")]
    public Color CircleColor { get; set; } = Color.Gray;
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Time to complete a circle (milliseconds)")]
    [Category("Appearance")]
    public float FullCircleTimespan { get; set; } = 10000;
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Time to update value (milliseconds)")]
    [Category("Appearance")]
    public float ReportTimespan { get; set; } = 1000;
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Number of circles to paintUnchecked")]
    [Category("Appearance")]
    public int CircleCount { get; set; } = 1;
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Start angle of a circle")]
    [Category("Appearance")]
    public int StartAngle { get; set; } = 270;

    public RoTimeCircle()
    {
        DoubleBuffered = true;
        CirclePen = new Pen(color: CircleColor, width: CircleLineWidth);
        // These use the initializer values; Start recomputes both from the properties as set at
        // that time.
        TickSweepAngle = (int)(360f * ReportTimespan / FullCircleTimespan);
        SweepsPerCircle = 360 / TickSweepAngle;
        CirclesDone = 0;
        SweepsDone = 0;
        base.Size = Size;
        CircleRect = new Rectangle(
            x: 1,
            y: 1,
            width: Size.Width / 2 - 2,
            height: Size.Height / 2 - 2);
        InitTimer();
    }

    public void InitTimer()
    {
        CircleTimer = new System.Windows.Forms.Timer();
        CircleTimer.Enabled = false;
        CircleTimer.Interval = (int)ReportTimespan;
        // Removing before adding leaves a single UpdateSweep subscription on this timer.
        CircleTimer.Tick -= UpdateSweep;
        CircleTimer.Tick += UpdateSweep;
    }

    public void UpdateSweep(object? sender, EventArgs e)
    {

        // Ignores ticks that arrive once the run is already complete.
        if (SweepsDone >= SweepsPerCircle ||
            CirclesDone >= CircleCount)
        {
            Stop();
            return;
        }

        // update display
        Refresh();
        // Refresh paints at once with the old count, so this tick shows (SweepsDone + 1) *
        // TickSweepAngle; with the defaults the tenth tick draws the full 360 degrees.
        SweepsDone++;

        if (SweepsDone < SweepsPerCircle)
        {
            return;
        }

        CirclesDone++;
        if (CirclesDone >= CircleCount)
        {
            Stop();
            return;
        }

        // renew
        SweepsDone = 0;
        // Repaints the first step of the next circle, 36 degrees with the defaults.
        this.Refresh();
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        try
        {
            // Pen settings are reapplied on every paint, so property changes show at the next
            // repaint.
            CirclePen.Color = CircleColor;
            CirclePen.Width = CircleLineWidth;
            CircleRect = new Rectangle(
               x: 1,
               y: 1,
               width: Size.Width - 2,
               height: Size.Height - 2);
            // GDI+ measures angles clockwise from the positive x-axis, so the default 270 starts
            // at the top.
            e.Graphics.DrawArc(
                CirclePen,
                CircleRect,
                StartAngle,
                (SweepsDone + 1) * TickSweepAngle);
        }
        catch (Exception ex)
        {
            InfoBox.Display(ex.ToString());
        }
    }

    public void Start()
    {
        if (CircleTimer is null)
        {
            InitTimer();
        }

        SweepsPerCircle = (int)(FullCircleTimespan / ReportTimespan);
        TickSweepAngle = (int)(360f * ReportTimespan / FullCircleTimespan);
        CircleTimer!.Interval = (int)ReportTimespan;
        CirclesDone = 0;
        SweepsDone = 0;
        CircleTimer!.Start();
        this.Visible = true;
        this.Refresh();
    }
    private void InitializeComponent()
    {
        ((System.ComponentModel.ISupportInitialize)this).BeginInit();
        this.SuspendLayout();
        //
        // RoTimeCircle
        //
        this.Size = new System.Drawing.Size(32, 32);
        ((System.ComponentModel.ISupportInitialize)this).EndInit();
        this.ResumeLayout(false);
    }

    public void Stop()
    {
        CircleTimer!.Stop();
        // Enabled is false after Stop, so this hides the control.
        this.Visible = CircleTimer.Enabled;
    }
}
