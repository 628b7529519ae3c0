/*
 * Draws a Button subclass entirely in OnPaint as one of four on/off indicators: a round lamp in a
 * rounded capsule, a square lamp, or a vertical or horizontal slide switch whose knob sits at one
 * end of a slot depending on Checked. Clicking toggles Checked while the control is enabled and
 * repaints at once. Entering and leaving with the mouse switch a string paint mode that replaces
 * the solid border with a dashed one. Every paint recomputes the layout rectangles from the
 * current size and appearance properties, keeps them in fields and builds fresh brushes and pens.
 * The first paint that finds TemplateSwitch set copies the template's appearance onto this control
 * once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace QuaneLio
{
    /// <summary>
    /// DefaultEvent makes the Windows Forms designer create a MouseClick handler, not a Click
    /// handler, when the control is double-clicked.
    /// </summary>
    [DefaultEvent("MouseClick")]
    public class RoSwitch : System.Windows.Forms.Button
    {

        /// <summary>
        /// Picks which branch of the switch in OnPaint runs; a value outside the four named members
        /// reaches the default branch, and nothing is drawn.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Type of the switch"), Category("Appearance")]
        public Styles Style { get; set; }
        /// <summary>
        /// The explicit numbers tie each style to a fixed integer, so a stored integer value keeps
        /// meaning the same style.
        /// </summary>
        public enum Styles {Lamp = 0, SwitchVertical = 1, SwitchHorizontal = 2, SquareLight = 3}

        /// <summary>
        /// A plain auto-property: setting it from code does not repaint, whereas the click handler
        /// calls Refresh itself after toggling it.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Active / Inactive"), Category("Appearance")]
        public bool Checked { get; set; }

        /// <summary>
        /// Read only in OnPaint, and only while initializing is still true; after the one copy in
        /// setTemplateProperties, later changes on the template do not carry over.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Appearance of the switch"), Category("Misc")]
        public RoSwitch TemplateSwitch { get; set; }

        /// <summary>
        /// Read only by the SwitchHorizontal style, where it sets the slot height instead of the
        /// control height; 0 makes that style use the region height, for example 23 for a control
        /// 24 pixels high.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Height of the switch image (0 = auto)"), Category("Appearance")]
        public int ImageHeight { get; set; } = 20;

        /// <summary>
        /// The switch styles multiply this by the usable length to get the knob's travel; at 0.5
        /// and a horizontal image height of 20, the travel is round(0.5 * 16) = 8 pixels.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Ratio of the slide length"), Category("Appearance")]
        public double SlideRatio { get; set; } = 0.5;

        /// <summary>
        /// Besides the pen width of the slot outline, this also insets the knob inside the slot, so
        /// it changes knob size even when 0 hides the outline.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Width of the keyhole border"), Category("Appearance")]
        public int KeyholeBorderWidth { get; set; } = 1;

        /// <summary>
        /// In the switch styles this is the space between the slot outline and the knob; the Lamp
        /// and SquareLight styles use it as the space between the outer border and the iris.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Width of the gap between the keyhole and the button"), Category("Appearance")]
        public int KeyholeGap { get; set; } = 1;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the keyhole"), Category("Appearance")]
        public Color KeyholeColor { get; set; } = Color.Black;
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the keyhole border"), Category("Appearance")]
        public Color KeyholeBorderColor { get; set; } = Color.Black;

        /// <summary>
        /// Thickness of the ring around the lamp: the lamp rectangle is inset by this value on
        /// every side of the iris rectangle, so an iris 19 wide with width 3 leaves a lamp 13 wide.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Width of the switch border"), Category("Appearance")]
        public int IrisWidth { get; set; } = 3;
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the switch rim and button rim"), Category("Appearance")]
        public Color IrisColor { get; set; } = Color.DarkSlateGray;

        /// <summary>
        /// Also offsets the whole inner layout and sets the dashed mouse-over pen width, so 0 hides
        /// both the solid and the dashed outer border.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Width of the switch border"), Category("Appearance")]
        public int SwitchBorderWidth { get; set; } = 1;
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the switch rim"), Category("Appearance")]
        public Color SwitchBorderColor { get; set; } = Color.Maroon;
        /// <summary>
        /// The centre and outside colour pairs feed the CenterColor and SurroundColors of the path
        /// gradient that fills the lamp.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the button light center if Active"), Category("Appearance")]
        public Color LampColorOnCenter { get; set; } = Color.YellowGreen;
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the button light outer edge if Active"), Category("Appearance")]
        public Color LampColorOnOutside { get; set; } = Color.DarkGreen;
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the button light center if Inactive"), Category("Appearance")]
        public Color LampColorOffCenter { get; set; } = Color.LightGray;
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the button light outer edge if Inactive"), Category("Appearance")]
        public Color LampColorOffOutside { get; set; } = Color.Black;

        /// <summary>
        /// Used for the dashed outer border, and through a local copy for the slot outline, while
        /// the mouse is over the control.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("Color of the border when the mouse is over the control"), Category("Appearance")]
        public Color MouseOverBorderColor { get; set; } = Color.Gray;

        /// <summary>
        /// Built only by the Lamp style, from GetRoundCapPath; the other styles leave it as it was.
        /// </summary>
        private GraphicsPath regionPath;
        private StringFormat textStringFormat;

        /// <summary>
        /// These initial brushes and pens are replaced by new ones in OnPaint before they are drawn
        /// with, so their starting colours never reach the screen.
        /// </summary>
        private Brush backColorBrush = new SolidBrush(Color.GhostWhite);
        private Brush irisBrush = new SolidBrush(Color.GhostWhite);
        private Brush lampBrush = new SolidBrush(Color.Gray);
        private GraphicsPath lampPath = new GraphicsPath();
        private Brush switchRingBorderBrush = new SolidBrush(Color.Black);
        private Pen switchBorderPen = new Pen(Color.Black);

        /// <summary>
        /// Holds "normal" or "mouseOver", set by the mouse handlers; OnPaint compares it with exact
        /// string equality.
        /// </summary>
        private string paintMode;
        /// <summary>
        /// Layout rectangles recomputed from scratch on every paint; keyholeRectangle is set only
        /// by the two switch styles.
        /// </summary>
        private Rectangle regionRectangle;
        private Rectangle keyholeRectangle;
        private Rectangle irisRectangle;
        private Rectangle lampRectangle;
        /// <summary>
        /// Each switch branch builds one of these gradient brushes before drawing the slot and
        /// fills the lamp with it only afterwards, so both steps must stay in the same paint pass.
        /// </summary>
        private System.Drawing.Drawing2D.PathGradientBrush lampOnBrush;
        private System.Drawing.Drawing2D.PathGradientBrush lampOffBrush;
        /// <summary>
        /// Substitutes for the text, ring, lamp, border and outline colours while Enabled is false.
        /// </summary>
        private Color disabledColor = Color.Gray;
        /// <summary>
        /// Stays true until setTemplateProperties runs, so a missing TemplateSwitch leaves the copy
        /// pending for a later paint.
        /// </summary>
        private bool initializing = true;
        /// <summary>
        /// Set by the SwitchHorizontal branch from ImageHeight, or from the region height when
        /// ImageHeight is 0, before the slot size is derived from it.
        /// </summary>
        private int usedImageHeight;

        /// <summary>
        /// Wires the control's own events to the handlers below, so clicks and mouse movement drive
        /// the repaints.
        /// </summary>
        public RoSwitch()
        {
            Resize += resize;
            Click += click;
            MouseEnter += mEnter;
            MouseLeave += mLeave;

            // Starts without the hover border until MouseEnter fires.
            paintMode = "normal";
        }

        /// <summary>
        /// Copies every appearance property, plus BackColor, ForeColor, Font and TextAlign, from
        /// the template, overwriting this control's own values; Checked and Text are left alone.
        /// OnPaint calls it only while initializing is true, and it clears that flag so the copy
        /// happens once.
        /// </summary>
        private void setTemplateProperties(RoSwitch p_template)
        {
            Style = p_template.Style;
            ImageHeight = p_template.ImageHeight;
            SlideRatio = p_template.SlideRatio;

            KeyholeBorderWidth = p_template.KeyholeBorderWidth;
            KeyholeGap = p_template.KeyholeGap;

            MouseOverBorderColor = p_template.MouseOverBorderColor;

            KeyholeColor = p_template.KeyholeColor;

            IrisWidth = p_template.IrisWidth;
            IrisColor = p_template.IrisColor;

            SwitchBorderWidth = p_template.SwitchBorderWidth;
            SwitchBorderColor = p_template.SwitchBorderColor;

            LampColorOnCenter = p_template.LampColorOnCenter;
            LampColorOnOutside = p_template.LampColorOnOutside;
            LampColorOffCenter = p_template.LampColorOffCenter;
            LampColorOffOutside = p_template.LampColorOffOutside;

            KeyholeBorderColor = p_template.KeyholeBorderColor;

            BackColor = p_template.BackColor;
            ForeColor = p_template.ForeColor;
            Font = p_template.Font;
            TextAlign = p_template.TextAlign;
            // Clearing the flag here stops OnPaint from copying the template on every later paint.
            initializing = false;
        }

        // event handlers

        private void resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs on every Click; toggles the on/off state and redraws at once.
        /// </summary>
        private void click(object sender, EventArgs e)
        {
            // A disabled control keeps its state and its look.
            if (!Enabled)
            {
                return;
            }
            Checked = !Checked;
            // Refresh repaints synchronously, so the new Checked value shows before the handler
            // returns.
            this.Refresh();
        }

        /// <summary>
        /// Draws the dashed hover border along a path; the Lamp style uses this overload for its
        /// capsule outline. The colour comes straight from MouseOverBorderColor, so the gray
        /// substitute chosen in OnPaint does not reach this border.
        /// </summary>
        private void paintMouseOver(GraphicsPath p_path, PaintEventArgs ne)
        {
            // A zero border width skips the hover outline entirely, as it does the normal border.
            if (SwitchBorderWidth > 0)
            {
                Pen borderPen = new Pen(MouseOverBorderColor, SwitchBorderWidth);
                borderPen.DashStyle = DashStyle.Dash;
                // Inset alignment keeps the stroke inside the shape, so the full width stays
                // within the control's bounds.
                borderPen.Alignment = PenAlignment.Inset;
                ne.Graphics.DrawPath(borderPen, p_path);
            }
        }

        /// <summary>
        /// Rectangle overload of the hover border, used by SquareLight and both switch styles.
        /// </summary>
        private void paintMouseOver(Rectangle p_path, PaintEventArgs ne)
        {
            if (SwitchBorderWidth > 0)
            {
                Pen borderPen = new Pen(MouseOverBorderColor, SwitchBorderWidth);
                borderPen.DashStyle = DashStyle.Dash;
                borderPen.Alignment = PenAlignment.Inset;
                ne.Graphics.DrawRectangle(borderPen, p_path);
            }
        }

        /// <summary>
        /// Optionally applies the template, then picks colours, then runs exactly one style branch.
        /// Each branch computes its rectangles, fills the background, draws the solid or hover
        /// border, then the slot (switch styles only), the iris ring, the gradient lamp and the
        /// caption to the right.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The template is applied at paint time instead of when it is assigned, so its values
            // win over properties set before the first paint.
            if (TemplateSwitch != null && initializing)
            {
                setTemplateProperties(TemplateSwitch);
            }

            // Local copies let the disabled case below swap in gray without touching the public
            // properties.
            Color useBackColor = BackColor;
            Color useForeColor = ForeColor;

            Color useIrisColor = IrisColor;

            Color useLampOffCenterColor = LampColorOffCenter;
            Color useLampOffOutsideColor = LampColorOffOutside;
            Color useLampOnCenterColor = LampColorOnCenter;
            Color useLampOnOutsideColor = LampColorOnOutside;

            Color useSwitchBorderColor = SwitchBorderColor;
            Color useMouseOverBorderColor = MouseOverBorderColor;

            Color useKeyholeBorderColor = KeyholeBorderColor;

            // When disabled, every copied colour except the background becomes gray; the slot fill
            // uses KeyholeColor directly and is not grayed.
            if (!Enabled)
            {
                useForeColor = disabledColor;
                useIrisColor = disabledColor;
                useLampOffCenterColor = disabledColor;
                useLampOffOutsideColor = disabledColor;
                useLampOnCenterColor = disabledColor;
                useLampOnOutsideColor = disabledColor;
                useSwitchBorderColor = disabledColor;
                useMouseOverBorderColor = disabledColor;
                useKeyholeBorderColor = disabledColor;
            }

            switch (Style)
            {

                case Styles.Lamp:
                    {
                        // DivRem gives the remainder of Height / 2. A remainder of 0 means an even
                        // height, which is cut by one so the drawn region is always odd: Height 24
                        // gives 23, Height 25 stays 25. The same check opens every style.
                        int evenNumber;
                        System.Math.DivRem(Height, 2, out evenNumber);

                        if (evenNumber == 0)
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height - 1);
                        }
                        else
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height);
                        }

                        // A square iris sized from the region height, inset by border width and
                        // gap: a region 23 high with both at 1 gives an iris at (2, 2), 19 by 19,
                        // at the left end.
                        irisRectangle = new Rectangle(regionRectangle.X + SwitchBorderWidth + KeyholeGap, regionRectangle.Y + SwitchBorderWidth + KeyholeGap, regionRectangle.Height - 2 * SwitchBorderWidth - 2 * KeyholeGap, regionRectangle.Height - 2 * SwitchBorderWidth - 2 * KeyholeGap);

                        // With IrisWidth 3, the lamp in that example sits at (5, 5) and is 13 by
                        // 13.
                        lampRectangle = new Rectangle(irisRectangle.X + IrisWidth, irisRectangle.Y + IrisWidth, irisRectangle.Width - 2 * IrisWidth, irisRectangle.Height - 2 * IrisWidth);

                        // The capsule path has semicircular ends whose diameter equals the region
                        // height.
                        regionPath = GetRoundCapPath(regionRectangle);
                        // The rounded Lamp style hands a Region made from the capsule path to
                        // RoLabel.SetRegion; SquareLight passes the plain rectangle, and the
                        // switch styles make no SetRegion call.
                        RoLabel.SetRegion(this, new Region(regionPath), e.Graphics);
                        backColorBrush = new SolidBrush(useBackColor);
                        e.Graphics.FillPath(backColorBrush, regionPath);

                        // While hovered, the dashed outline replaces the solid border rather than
                        // adding to it.
                        if (paintMode == "mouseOver")
                        {
                            paintMouseOver(regionPath, e);
                        }
                        else
                        {
                            if (SwitchBorderWidth > 0)
                            {
                                switchBorderPen = new Pen(useSwitchBorderColor, SwitchBorderWidth);
                                switchBorderPen.Alignment = PenAlignment.Inset;
                                e.Graphics.DrawPath(switchBorderPen, regionPath);
                            }
                        }

                        // The iris is filled first and the lamp is painted over its middle,
                        // leaving a ring IrisWidth thick.
                        irisBrush = new SolidBrush(useIrisColor);
                        e.Graphics.FillEllipse(irisBrush, irisRectangle);

                        // This ellipse path is both the gradient's shape and the area it fills.
                        GraphicsPath outerLampPath = new GraphicsPath();
                        outerLampPath.AddEllipse(lampRectangle);
                        if (Checked)
                        {
                            // For a path gradient, blend position 0 is the boundary and 1 is the
                            // centre, and the factor is the share of the centre colour. The arrays
                            // are assigned crosswise: Positions gets {0, 0.3, 0.7, 1} and Factors
                            // gets {0, 0.6, 0.9, 1}, so 30% of the way in, the lit lamp is already
                            // 60% centre colour, giving a wide bright core.
                            float[] relativeIntensities = { 0f, 0.3f, 0.7f, 1f };
                            float[] relativePositions = { 0f, 0.6f, 0.9f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOnBrush = new PathGradientBrush(outerLampPath);
                            lampOnBrush.Blend = blnd;
                            lampOnBrush.CenterColor = useLampOnCenterColor;
                            lampOnBrush.SurroundColors = new Color[1] { useLampOnOutsideColor };
                            // The halved width and height use integer division, so a 13-pixel lamp
                            // at x 5 puts the centre at 5 + 6 = 11.
                            lampOnBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);
                            e.Graphics.FillPath(lampOnBrush, outerLampPath);
                        }
                        else
                        {
                            // The unlit lamp gets Positions {0, 0.5, 0.8, 1} and Factors {0, 0.3,
                            // 0.6, 1}: halfway in it is only 30% centre colour, so the outside
                            // colour dominates and the lamp looks darker.
                            float[] relativeIntensities = { 0f, 0.5f, 0.8f, 1f };
                            float[] relativePositions = { 0f, 0.3f, 0.6f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOffBrush = new PathGradientBrush(outerLampPath);
                            lampOffBrush.Blend = blnd;
                            lampOffBrush.CenterColor = useLampOffCenterColor;
                            lampOffBrush.SurroundColors = new Color[1] { useLampOffOutsideColor };
                            lampOffBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);
                            e.Graphics.FillPath(lampOffBrush, outerLampPath);
                        }

                        // The caption starts 2 pixels right of the iris and stops 2 pixels short
                        // of the right edge, vertically centred on the iris; with an iris ending
                        // at 21 on a control 100 wide, it spans x 23 to 98.
                        RectangleF textRectangle = new RectangleF(irisRectangle.Right + 2, irisRectangle.Top, Width - irisRectangle.Right - 4, irisRectangle.Height);
                        Brush textBrush = new SolidBrush(useForeColor);
                        textStringFormat = new StringFormat();
                        textStringFormat.Alignment = StringAlignment.Near;
                        textStringFormat.LineAlignment = StringAlignment.Center;
                        e.Graphics.DrawString(Text, Font, textBrush, textRectangle, textStringFormat);
                    }
                    break;

                // Same layout arithmetic as Lamp, but the region, iris and lamp are all
                // rectangles.
                case Styles.SquareLight:
                    {
                        int evenNumber;
                        System.Math.DivRem(Height, 2, out evenNumber);

                        if (evenNumber == 0)
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height - 1);
                        }
                        else
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height);
                        }

                        irisRectangle = new Rectangle(regionRectangle.X + SwitchBorderWidth + KeyholeGap, regionRectangle.Y + SwitchBorderWidth + KeyholeGap, regionRectangle.Height - 2 * SwitchBorderWidth - 2 * KeyholeGap, regionRectangle.Height - 2 * SwitchBorderWidth - 2 * KeyholeGap);

                        lampRectangle = new Rectangle(irisRectangle.X + IrisWidth, irisRectangle.Y + IrisWidth, irisRectangle.Width - 2 * IrisWidth, irisRectangle.Height - 2 * IrisWidth);

                        // The plain region rectangle is passed where Lamp passes the capsule path.
                        RoLabel.SetRegion(this, new Region(regionRectangle), e.Graphics);
                        backColorBrush = new SolidBrush(useBackColor);
                        e.Graphics.FillRectangle(backColorBrush, regionRectangle);

                        if (paintMode == "mouseOver")
                        {
                            paintMouseOver(regionRectangle, e);
                        }
                        else
                        {
                            if (SwitchBorderWidth > 0)
                            {
                                switchBorderPen = new Pen(useSwitchBorderColor, SwitchBorderWidth);
                                switchBorderPen.Alignment = PenAlignment.Inset;
                                e.Graphics.DrawRectangle(switchBorderPen, regionRectangle);
                            }
                        }

                        irisBrush = new SolidBrush(useIrisColor);
                        e.Graphics.FillRectangle(irisBrush, irisRectangle);

                        GraphicsPath outerLampPath = new GraphicsPath();
                        // A rectangular lamp path makes the gradient fade from the square's edges
                        // toward its centre point.
                        outerLampPath.AddRectangle(lampRectangle);
                        if (Checked)
                        {
                            float[] relativeIntensities = { 0f, 0.3f, 0.7f, 1f };
                            float[] relativePositions = { 0f, 0.6f, 0.9f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOnBrush = new PathGradientBrush(outerLampPath);
                            lampOnBrush.Blend = blnd;
                            lampOnBrush.CenterColor = useLampOnCenterColor;
                            lampOnBrush.SurroundColors = new Color[1] { useLampOnOutsideColor };
                            lampOnBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);
                            e.Graphics.FillPath(lampOnBrush, outerLampPath);
                        }
                        else
                        {
                            float[] relativeIntensities = { 0f, 0.5f, 0.8f, 1f };
                            float[] relativePositions = { 0f, 0.3f, 0.6f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOffBrush = new PathGradientBrush(outerLampPath);
                            lampOffBrush.Blend = blnd;
                            lampOffBrush.CenterColor = useLampOffCenterColor;
                            lampOffBrush.SurroundColors = new Color[1] { useLampOffOutsideColor };
                            lampOffBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);
                            e.Graphics.FillPath(lampOffBrush, outerLampPath);
                        }

                        RectangleF textRectangle = new RectangleF(irisRectangle.Right + 2, irisRectangle.Top, Width - irisRectangle.Right - 4, irisRectangle.Height);
                        Brush textBrush = new SolidBrush(useForeColor);
                        textStringFormat = new StringFormat();
                        textStringFormat.Alignment = StringAlignment.Near;
                        textStringFormat.LineAlignment = StringAlignment.Center;
                        e.Graphics.DrawString(Text, Font, textBrush, textRectangle, textStringFormat);
                    }
                    break;

                // Vertical slide switch: a capsule slot at the left, sized from the control
                // height, with the knob at its top when Checked and at its bottom when not.
                case Styles.SwitchVertical:
                    {
                        // A fixed 1-pixel offset between the outer border and the slot in both
                        // directions.
                        int oddNumber = 1;
                        int evenNumber;
                        System.Math.DivRem(Height, 2, out evenNumber);

                        if (evenNumber == 0)
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height - 1);
                        }
                        else
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height);
                        }

                        backColorBrush = new SolidBrush(useBackColor);
                        // Fills the whole client area, not just the odd-height region, so the row
                        // the region drops on even heights is also painted.
                        e.Graphics.FillRectangle(backColorBrush, new Rectangle(0, 0, Width, Height));

                        if (paintMode == "mouseOver")
                        {
                            paintMouseOver(regionRectangle, e);
                        }
                        else
                        {
                            if (SwitchBorderWidth > 0)
                            {
                                switchBorderPen = new Pen(useSwitchBorderColor, SwitchBorderWidth);
                                switchBorderPen.Alignment = PenAlignment.Inset;
                                e.Graphics.DrawRectangle(switchBorderPen, regionRectangle);
                            }
                        }

                        // Knob travel: a region 39 high gives round(0.5 * (39 - 1 - 2)) = 18.
                        // ToEven rounding sends an exact .5 to the even neighbour, so 8.5 becomes
                        // 8.
                        int slideHeight = (int)System.Math.Round(SlideRatio * (regionRectangle.Height - oddNumber - 2), MidpointRounding.ToEven);

                        // The slot width comes from the height, not from Width. Region height 39
                        // with border 1 gives a slot at (2, 2) that is 39 - 2 - 1 - 2 - 18 = 16
                        // wide and 34 high; its two ends of diameter 16 plus the 18 travel fill
                        // those 34 pixels.
                        keyholeRectangle = new Rectangle(regionRectangle.X + SwitchBorderWidth + oddNumber, regionRectangle.Y + SwitchBorderWidth + oddNumber, regionRectangle.Height - 2 * SwitchBorderWidth - oddNumber - 2 - slideHeight, regionRectangle.Height - 2 * SwitchBorderWidth - oddNumber - 2);
                        GraphicsPath outerLampPath;
                        // Checked puts the knob at the top end of the slot; in the example the
                        // iris is at (4, 4) and 16 - 2 - 2 = 12 across, leaving a 6-pixel lamp
                        // with IrisWidth 3.
                        if (Checked)
                        {
                            irisRectangle = new Rectangle(keyholeRectangle.X + KeyholeBorderWidth + KeyholeGap, keyholeRectangle.Y + KeyholeBorderWidth + KeyholeGap, keyholeRectangle.Width - 2 * KeyholeBorderWidth - 2 * KeyholeGap, keyholeRectangle.Width - 2 * KeyholeBorderWidth - 2 * KeyholeGap);
                            lampRectangle = new Rectangle(irisRectangle.X + IrisWidth, irisRectangle.Y + IrisWidth, irisRectangle.Width - 2 * IrisWidth, irisRectangle.Height - 2 * IrisWidth);

                            outerLampPath = new GraphicsPath();
                            outerLampPath.AddEllipse(lampRectangle); float[] relativeIntensities = { 0f, 0.3f, 0.7f, 1f };
                            float[] relativePositions = { 0f, 0.6f, 0.9f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOnBrush = new PathGradientBrush(outerLampPath);
                            lampOnBrush.Blend = blnd;
                            lampOnBrush.CenterColor = useLampOnCenterColor;
                            lampOnBrush.SurroundColors = new Color[1] { useLampOnOutsideColor };
                            lampOnBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);

                        }
                        else
                        {
                            // Unchecked shifts the same knob down by the full travel, so in the
                            // example it moves from y 4 to y 22.
                            irisRectangle = new Rectangle(keyholeRectangle.X + KeyholeBorderWidth + KeyholeGap, keyholeRectangle.Y + KeyholeBorderWidth + KeyholeGap + slideHeight, keyholeRectangle.Width - 2 * KeyholeBorderWidth - 2 * KeyholeGap, keyholeRectangle.Width - 2 * KeyholeBorderWidth - 2 * KeyholeGap);
                            lampRectangle = new Rectangle(irisRectangle.X + IrisWidth, irisRectangle.Y + IrisWidth, irisRectangle.Width - 2 * IrisWidth, irisRectangle.Height - 2 * IrisWidth);

                            outerLampPath = new GraphicsPath();
                            outerLampPath.AddEllipse(lampRectangle);
                            float[] relativeIntensities = { 0f, 0.5f, 0.8f, 1f };
                            float[] relativePositions = { 0f, 0.3f, 0.6f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOffBrush = new PathGradientBrush(outerLampPath);
                            lampOffBrush.Blend = blnd;
                            lampOffBrush.CenterColor = useLampOffCenterColor;
                            lampOffBrush.SurroundColors = new Color[1] { useLampOffOutsideColor };
                            lampOffBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);
                        }

                        // The slot fill uses KeyholeColor directly, so it keeps its colour when
                        // the control is disabled.
                        Brush keyholeBrush = new SolidBrush(KeyholeColor);
                        GraphicsPath keyholePath = new GraphicsPath();
                        // Top semicircle of the slot, from 180 through 360 degrees on a circle as
                        // wide as the slot.
                        keyholePath.AddArc(keyholeRectangle.X, keyholeRectangle.Y, keyholeRectangle.Width, keyholeRectangle.Width, 180, 180);
                        // Right-hand straight side, slideHeight long, starting at the top circle's
                        // centre height.
                        keyholePath.AddLine(keyholeRectangle.Right, keyholeRectangle.Y + keyholeRectangle.Width / 2, keyholeRectangle.Right, keyholeRectangle.Y + keyholeRectangle.Width / 2 + slideHeight);
                        // Bottom semicircle, moved down by the travel and swept from 0 to 180
                        // degrees, ending on the left side.
                        keyholePath.AddArc(keyholeRectangle.X, keyholeRectangle.Y + slideHeight, keyholeRectangle.Width, keyholeRectangle.Width, 0, 180);
                        // Left-hand straight side; CloseFigure then joins the open ends so the
                        // capsule can be filled.
                        keyholePath.AddLine(keyholeRectangle.X, keyholeRectangle.Y + keyholeRectangle.Width / 2, keyholeRectangle.X, keyholeRectangle.Y + keyholeRectangle.Width / 2 + slideHeight);
                        keyholePath.CloseFigure();
                        e.Graphics.FillPath(keyholeBrush, keyholePath);

                        // The slot outline takes the hover colour while hovered and the normal
                        // outline colour otherwise; a zero KeyholeBorderWidth skips it in both
                        // cases.
                        if (paintMode == "mouseOver")
                        {
                            if (KeyholeBorderWidth > 0)
                            {
                                Pen keyholeBorderPen = new Pen(useMouseOverBorderColor, KeyholeBorderWidth);
                                e.Graphics.DrawPath(keyholeBorderPen, keyholePath);
                            }
                        }
                        else
                        {
                            if (KeyholeBorderWidth > 0)
                            {
                                Pen keyholeBorderPen = new Pen(useKeyholeBorderColor, KeyholeBorderWidth);
                                keyholeBorderPen.Alignment = PenAlignment.Inset;
                                e.Graphics.DrawPath(keyholeBorderPen, keyholePath);
                            }
                        }

                        // Draw order matters: slot, then outline, then iris, then lamp, so the
                        // knob always sits on top of the slot.
                        irisBrush = new SolidBrush(useIrisColor);
                        e.Graphics.FillEllipse(irisBrush, irisRectangle);

                        if (Checked)
                        {
                            e.Graphics.FillPath(lampOnBrush, outerLampPath);
                        }
                        else
                        {
                            e.Graphics.FillPath(lampOffBrush, outerLampPath);
                        }

                        // The caption sits right of the slot, matches the slot's height and is
                        // vertically centred on it.
                        RectangleF textRectangle = new RectangleF(keyholeRectangle.Right + 2, keyholeRectangle.Top, Width - keyholeRectangle.Right - 4, keyholeRectangle.Height);
                        Brush textBrush = new SolidBrush(useForeColor);
                        textStringFormat = new StringFormat();
                        textStringFormat.Alignment = StringAlignment.Near;
                        textStringFormat.LineAlignment = StringAlignment.Center;
                        e.Graphics.DrawString(Text, Font, textBrush, textRectangle, textStringFormat);


                    }
                    break;

                // Horizontal slide switch: the slot lies along the top-left, sized from
                // ImageHeight, with the knob at its right end when Checked and at its left end
                // when not.
                case Styles.SwitchHorizontal:
                    {
                        int oddNumber = 1;
                        int evenNumber;
                        System.Math.DivRem(Height, 2, out evenNumber);

                        if (evenNumber == 0)
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height - 1);
                        }
                        else
                        {
                            regionRectangle = new Rectangle(0, 0, Width, Height);
                        }

                        // ImageHeight 0 means "auto": the slot height follows the odd region
                        // height.
                        if (ImageHeight == 0)
                        {
                            usedImageHeight = regionRectangle.Height;
                        }
                        else
                        {
                            usedImageHeight = ImageHeight;
                        }


                        // This style fills with BackColor itself, not the local colour copy.
                        backColorBrush = new SolidBrush(BackColor);
                        e.Graphics.FillRectangle(backColorBrush, new Rectangle(0, 0, Width, Height));

                        if (paintMode == "mouseOver")
                        {
                            paintMouseOver(regionRectangle, e);
                        }
                        else
                        {
                            if (SwitchBorderWidth > 0)
                            {
                                switchBorderPen = new Pen(useSwitchBorderColor, SwitchBorderWidth);
                                switchBorderPen.Alignment = PenAlignment.Inset;
                                e.Graphics.DrawRectangle(switchBorderPen, regionRectangle);
                            }
                        }

                        // With image height 20 the travel is round(0.5 * 16) = 8; unlike the
                        // vertical style, the border width is not subtracted here.
                        int slideWidth = (int)System.Math.Round(SlideRatio * (usedImageHeight - 4), MidpointRounding.ToEven);

                        // Image height 20 and border 1 give a slot at (2, 2) that is 20 - 2 - 1 -
                        // 2 + 8 = 23 wide and 15 high: two ends of diameter 15 spaced 8 apart.
                        keyholeRectangle = new Rectangle(regionRectangle.X + SwitchBorderWidth + oddNumber, regionRectangle.Y + SwitchBorderWidth + oddNumber, usedImageHeight - 2 * SwitchBorderWidth - oddNumber - 2 + slideWidth, usedImageHeight - 2 * SwitchBorderWidth - oddNumber - 2);
                        GraphicsPath outerLampPath;
                        if (Checked)
                        {
                            // Checked moves the knob right by the travel: x = 2 + 1 + 1 + 8 = 12,
                            // a square 15 - 2 - 2 = 11 across.
                            irisRectangle = new Rectangle(keyholeRectangle.X + KeyholeBorderWidth + KeyholeGap + slideWidth, keyholeRectangle.Y + KeyholeBorderWidth + KeyholeGap, keyholeRectangle.Height - 2 * KeyholeBorderWidth - 2 * KeyholeGap, keyholeRectangle.Height - 2 * KeyholeBorderWidth - 2 * KeyholeGap);
                            lampRectangle = new Rectangle(irisRectangle.X + IrisWidth, irisRectangle.Y + IrisWidth, irisRectangle.Width - 2 * IrisWidth, irisRectangle.Height - 2 * IrisWidth);

                            outerLampPath = new GraphicsPath();
                            outerLampPath.AddEllipse(lampRectangle);
                            float[] relativeIntensities = { 0f, 0.3f, 0.7f, 1f };
                            float[] relativePositions = { 0f, 0.6f, 0.9f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOnBrush = new PathGradientBrush(outerLampPath);
                            lampOnBrush.Blend = blnd;
                            lampOnBrush.CenterColor = useLampOnCenterColor;
                            lampOnBrush.SurroundColors = new Color[1] { useLampOnOutsideColor };
                            lampOnBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);

                        }
                        else
                        {
                            // Unchecked leaves the knob at the left end, x 4, with the same
                            // 11-pixel size.
                            irisRectangle = new Rectangle(keyholeRectangle.X + KeyholeBorderWidth + KeyholeGap, keyholeRectangle.Y + KeyholeBorderWidth + KeyholeGap, keyholeRectangle.Height - 2 * KeyholeBorderWidth - 2 * KeyholeGap, keyholeRectangle.Height - 2 * KeyholeBorderWidth - 2 * KeyholeGap);
                            lampRectangle = new Rectangle(irisRectangle.X + IrisWidth, irisRectangle.Y + IrisWidth, irisRectangle.Width - 2 * IrisWidth, irisRectangle.Height - 2 * IrisWidth);

                            outerLampPath = new GraphicsPath();
                            outerLampPath.AddEllipse(lampRectangle);
                            float[] relativeIntensities = { 0f, 0.5f, 0.8f, 1f };
                            float[] relativePositions = { 0f, 0.3f, 0.6f, 1f };
                            Blend blnd = new Blend();
                            blnd.Factors = relativePositions;
                            blnd.Positions = relativeIntensities;
                            lampOffBrush = new PathGradientBrush(outerLampPath);
                            lampOffBrush.Blend = blnd;
                            lampOffBrush.CenterColor = useLampOffCenterColor;
                            lampOffBrush.SurroundColors = new Color[1] { useLampOffOutsideColor };
                            lampOffBrush.CenterPoint = new PointF(lampRectangle.X + lampRectangle.Width / 2, lampRectangle.Y + lampRectangle.Height / 2);
                        }

                        Brush keyholeBrush = new SolidBrush(KeyholeColor);
                        GraphicsPath keyholePath = new GraphicsPath();
                        // Left semicircle, from 90 through 270 degrees, on a circle as tall as the
                        // slot.
                        keyholePath.AddArc(keyholeRectangle.X, keyholeRectangle.Y, keyholeRectangle.Height, keyholeRectangle.Height, 90, 180);
                        // Top edge between the two circle centres; half the height uses integer
                        // division, so 15 / 2 = 7 and the edge runs from x 9 to 17 in the example.
                        keyholePath.AddLine(keyholeRectangle.X + keyholeRectangle.Height / 2, keyholeRectangle.Y, keyholeRectangle.X + keyholeRectangle.Height / 2 + slideWidth, keyholeRectangle.Y);
                        // Right semicircle, shifted right by the travel and swept from 270 through
                        // 90 degrees.
                        keyholePath.AddArc(keyholeRectangle.X + slideWidth, keyholeRectangle.Y, keyholeRectangle.Height, keyholeRectangle.Height, 270, 180);
                        // The bottom edge closes the capsule together with CloseFigure.
                        keyholePath.AddLine(keyholeRectangle.X + keyholeRectangle.Height / 2, keyholeRectangle.Bottom, keyholeRectangle.X + keyholeRectangle.Height / 2 + slideWidth, keyholeRectangle.Bottom);
                        keyholePath.CloseFigure();
                        e.Graphics.FillPath(keyholeBrush, keyholePath);

                        if (paintMode == "mouseOver")
                        {
                            if (KeyholeBorderWidth > 0)
                            {
                                Pen keyholeBorderPen = new Pen(useMouseOverBorderColor, KeyholeBorderWidth);
                                keyholeBorderPen.Alignment = PenAlignment.Inset;
                                e.Graphics.DrawPath(keyholeBorderPen, keyholePath);
                            }
                        }
                        else
                        {
                            if (KeyholeBorderWidth > 0)
                            {
                                Pen keyholeBorderPen = new Pen(useKeyholeBorderColor, KeyholeBorderWidth);
                                keyholeBorderPen.Alignment = PenAlignment.Inset;
                                e.Graphics.DrawPath(keyholeBorderPen, keyholePath);
                            }
                        }

                        irisBrush = new SolidBrush(useIrisColor);
                        e.Graphics.FillEllipse(irisBrush, irisRectangle);

                        if (Checked)
                        {
                            e.Graphics.FillPath(lampOnBrush, outerLampPath);
                        }
                        else
                        {
                            e.Graphics.FillPath(lampOffBrush, outerLampPath);
                        }

                        // The caption sits right of the slot, matches the slot's height and is
                        // vertically centred on it.
                        RectangleF textRectangle = new RectangleF(keyholeRectangle.Right + 2, keyholeRectangle.Top, Width - keyholeRectangle.Right - 4, keyholeRectangle.Height);
                        Brush textBrush = new SolidBrush(useForeColor);
                        textStringFormat = new StringFormat();
                        textStringFormat.Alignment = StringAlignment.Near;
                        textStringFormat.LineAlignment = StringAlignment.Center;
                        e.Graphics.DrawString(Text, Font, textBrush, textRectangle, textStringFormat);

                    }
                    break;


                // An undefined Style value draws nothing, leaving whatever is already on the
                // surface.
                default:

                    break;


            }
        }

        /// <summary>
        /// Builds a closed capsule path: two half circles whose diameter is the rectangle height,
        /// joined by straight top and bottom edges. For a rectangle 100 by 23 the left circle
        /// occupies x 0 to 23, the right one x 77 to 100, and the straight edges run from 11.5 to
        /// 88.5.
        /// </summary>
        private static GraphicsPath GetRoundCapPath(RectangleF p_rect)
        {
            // The variable named diameter holds half the height, so it is used as the offset from
            // each end to its circle centre.
            float diameter = p_rect.Height / 2;
            GraphicsPath path = new GraphicsPath();
            RectangleF arcRect1 = new RectangleF(p_rect.X, p_rect.Y, p_rect.Height, p_rect.Height);
            // Right circle square, placed so its right edge meets the rectangle's right edge.
            RectangleF arcRect2 = new RectangleF(p_rect.X + p_rect.Width - (diameter * 2), p_rect.Y, p_rect.Height, p_rect.Height);
            // Sweeping 180 degrees from 90 traces the left half circle from bottom to top.
            path.AddArc(arcRect1, 90, 180);
            // Top straight edge from the left circle's centre to the right circle's centre.
            path.AddLine(p_rect.X + diameter, p_rect.Y, p_rect.X + p_rect.Width - diameter, p_rect.Y);
            // Sweeping 180 degrees from 270 traces the right half circle from top to bottom.
            path.AddArc(arcRect2, 270, 180);
            // Bottom straight edge back to the left; CloseFigure then seals the outline.
            path.AddLine(p_rect.X + p_rect.Width - diameter, p_rect.Y + p_rect.Height, p_rect.X + diameter, p_rect.Y + p_rect.Height);
            path.CloseFigure();

            return path;
        }

        // Event handler for mEnter Event
        private void mEnter(object sender, EventArgs e)
        {
            // Switches every style to hover drawing and repaints at once so the dashed border
            // appears immediately.
            paintMode = "mouseOver";
            this.Refresh();
        }

        // Event handler for mLeave Event
        private void mLeave(object sender, EventArgs e)
        {
            // Restores the solid border and outline colours and repaints.
            paintMode = "normal";
            this.Refresh();
        }
    }
}
