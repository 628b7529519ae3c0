using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QuaneLio
{
    [DefaultEvent("MouseClick")]
    public class RoButton : Button
    {
        public enum Styles
        {
            System,
            Rectangle,
            Ellipse,
            RoundedCorners,
            RoundCaps,
            RoundLeftCap,
            RoundRightCap
        }

        public enum AlignmentV
        {
            Top,
            Center,
            Bottom
        }

        public enum AlignmentH
        {
            Left,
            Center,
            Right
        }

        private Size TextSize;

        private GraphicsPath controlPath;

        internal GraphicsPath borderPath;

        private StringFormat textStringFormat;

        private string paintMode;

        private Rectangle ImageRectangle;

        private Rectangle TextRectangle;

        private StringFormat TextStringFormat;

        private Font drawFont;

        private Brush backColorBrush = new SolidBrush(Color.GhostWhite);

        public Pen borderPen = new Pen(Color.Silver);

        public Pen borderPrePen = new Pen(Color.Red, 1f);

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Use the properties in QuaneLioProperties")]
        [Category("Misc")]
        public bool UseGlobalProperties { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Outline form of the button")]
        [Category("Misc")]
        public RoButton TemplateButton { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Scale font if Text is too long")]
        [Category("Appearance")]
        public bool AutoSizeFont { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Horizontal text alignment")]
        [Category("Misc")]
        public AlignmentH TextAlignHorizontal { get; set; } = AlignmentH.Center;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Vertical text alignment")]
        [Category("Misc")]
        public AlignmentV TextAlignVertical { get; set; } = AlignmentV.Center;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color when the mouse is over it")]
        [Category("Appearance")]
        public Color MouseOverBackColor { get; set; } = Color.White;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Fore color when the mouse is over it")]
        [Category("Appearance")]
        public Color MouseOverForeColor { get; set; } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width when the mouse is over it")]
        [Category("Appearance")]
        public int MouseOverBorderWidth { get; set; } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when the mouse is over it")]
        [Category("Appearance")]
        public Color MouseOverBorderColor { get; set; } = Color.Gray;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width")]
        [Category("Appearance")]
        public int BorderWidth { get; set; } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color")]
        [Category("Appearance")]
        public Color BorderColor { get; set; } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color when the button has focus")]
        [Category("Appearance")]
        public Color FocussedBackColor { get; set; } = Color.LightGray;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width when the button has focus")]
        [Category("Appearance")]
        public int FocussedBorderWidth { get; set; } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when the button has focus")]
        [Category("Appearance")]
        public Color FocussedBorderColor { get; set; } = Color.Gray;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Outline form of the button")]
        [Category("Appearance")]
        public Styles Style { get; set; } = Styles.Rectangle;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Radius of the button corners")]
        [Category("Appearance")]
        public int CornerRadius { get; set; } = 7;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Transparency of the button background color")]
        [Category("Appearance")]
        public int Transparency { get; set; } = 255;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Scale of the background image in %")]
        [Category("Appearance")]
        [DefaultValue(100)]
        public float BackImageScale { get; set; } = 100f;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Offset for Text")]
        [Category("Appearance")]
        [DefaultValue(typeof(Point), "")]
        public Point TextOffset { get; set; } = new Point(0, 0);

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Offset for BackgroundImage")]
        [Category("Appearance")]
        [DefaultValue(typeof(Point), "")]
        public Point ImageOffset { get; set; } = new Point(0, 0);

        private bool initializing = true;

        public RoButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, value: true);
            DoubleBuffered = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
            SetStyle(ControlStyles.ResizeRedraw, value: true);
            SetStyle(ControlStyles.UserPaint, value: true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
            UpdateStyles();
            MouseEnter += mEnter;
            MouseLeave += mLeave;
            BackColorChanged += mLeave;
            base.Resize += resize;
            ImageRectangle = new Rectangle(0, 0, base.Width, base.Height);
            controlPath = GetGraphPath(0, 0, 0, 0);
            borderPath = GetGraphPath(0, 0, 0, 0);
            base.Region = new Region(controlPath);
            BackgroundImageLayout = ImageLayout.Zoom;
            paintMode = "normal";
            borderPen.Alignment = PenAlignment.Inset;
            drawFont = Font;
            TextSize = TextRenderer.MeasureText(Text, drawFont);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            SuspendLayout();
            if (TemplateButton != null && initializing)
            {
                setTemplateProperties(TemplateButton);
            }
            base.OnPaint(e);
            if (Style == Styles.System)
            {
                ResumeLayout();
                return;
            }


            if (BorderWidth < 2)
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            else
                e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

            controlPath.Dispose();
            borderPath.Dispose();
            controlPath = GetGraphPath(0, 0, 0, 0);
            borderPath = GetGraphPath(0, 0, 0, 0);
            RoLabel.SetRegion(this, new Region(controlPath), e.Graphics);
            TextStringFormat = GetStringFormat(TextAlign);
            if (Text != string.Empty)
            {
                TextSize = TextRenderer.MeasureText(Text, Font);
            }
            else
            {
                TextSize = new Size(2, 2);
            }

            
            if (BackgroundImage != null && BackgroundImage.Width > 4)
            {
                switch (TextImageRelation)
                {
                    case TextImageRelation.Overlay:
                        TextRectangle = new Rectangle(TextOffset.X + BorderWidth, TextOffset.Y + BorderWidth, base.Width - 2 * BorderWidth, base.Height - 2 * BorderWidth);
                        ImageRectangle = new Rectangle(BorderWidth + ImageOffset.X, BorderWidth + ImageOffset.Y, base.Width - ImageOffset.X - 2 * BorderWidth, base.Height - ImageOffset.Y - 2 * BorderWidth);
                        break;
                    case TextImageRelation.ImageAboveText:
                        TextRectangle = new Rectangle(TextOffset.X + BorderWidth, TextOffset.Y + base.Height - TextSize.Height - BorderWidth, base.Width - 2 * BorderWidth, TextSize.Height);
                        ImageRectangle = new Rectangle(ImageOffset.X + BorderWidth, ImageOffset.Y + BorderWidth, base.Width - ImageOffset.X - 2 * BorderWidth, base.Height - ImageOffset.Y - TextRectangle.Height - 2 * BorderWidth);
                        break;
                    case TextImageRelation.TextAboveImage:
                        TextRectangle = new Rectangle(TextOffset.X + BorderWidth, TextOffset.Y + BorderWidth, base.Width - 2 * BorderWidth, TextSize.Height);
                        ImageRectangle = new Rectangle(ImageOffset.X + BorderWidth, ImageOffset.Y + BorderWidth + TextRectangle.Height, base.Width - ImageOffset.X - 2 * BorderWidth, base.Height - ImageOffset.Y - TextRectangle.Height - BorderWidth);
                        break;
                    case TextImageRelation.ImageBeforeText:
                        TextRectangle = new Rectangle(TextOffset.X + base.Width - TextSize.Width - BorderWidth, TextOffset.Y + BorderWidth, TextSize.Width, base.Height - 2 * BorderWidth);
                        ImageRectangle = new Rectangle(ImageOffset.X + BorderWidth, ImageOffset.Y + BorderWidth, base.Width - ImageOffset.X - TextRectangle.Width - 2 * BorderWidth, base.Height - ImageOffset.Y - 2 * BorderWidth);
                        break;
                    case TextImageRelation.TextBeforeImage:
                        TextRectangle = new Rectangle(TextOffset.X + BorderWidth, TextOffset.Y + BorderWidth, TextSize.Width, base.Height - 2 * BorderWidth);
                        ImageRectangle = new Rectangle(TextRectangle.Width + ImageOffset.X + BorderWidth, BorderWidth, base.Width - ImageOffset.X - TextRectangle.Width - 2 * BorderWidth, base.Height - ImageOffset.Y - 2 * BorderWidth);
                        break;
                }
            }

            else
            {
                TextRectangle = new Rectangle(TextOffset.X + BorderWidth, TextOffset.Y + BorderWidth, base.Width - 2 * BorderWidth, base.Height - 2 * BorderWidth);
                ImageRectangle = TextRectangle;
            }

            if (AutoSizeFont)
            {
                Size proposedSize = new Size(ImageRectangle.Width, ImageRectangle.Height);
                TextSize = TextRenderer.MeasureText(Text, Font, proposedSize);

                if (TextSize.Width > ImageRectangle.Width && Text.Length > 4)
                {
                    drawFont = new Font(Font.FontFamily, Font.Size * proposedSize.Width / TextSize.Width);
                }
                else
                {
                    drawFont = (Font)Font.Clone();
                }
            }
            else
                drawFont = (Font)Font.Clone();

            ResumeLayout(performLayout: true);
            if (paintMode == "mouseOver")
            {
                paintMouseOver(controlPath, textStringFormat, e);
                return;
            }
            if (Enabled)
            {
                if (Focused)
                {
                    paintFocussed(controlPath, textStringFormat, e);
                }
                else
                {
                    paintNormal(borderPath, textStringFormat, e);
                }
            }
            else
            {
                paintDisabled(controlPath, textStringFormat, e);
            }
            ResumeLayout();
        }

        private void paintNormal(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs ne)
        {
            backColorBrush.Dispose();
            backColorBrush = new SolidBrush(Color.FromArgb(Transparency, BackColor));
            ne.Graphics.Clear(BackColor);
            ne.Graphics.FillPath(backColorBrush, controlPath);

            if (BackgroundImage != null && BackgroundImage.Width > 4)
            {
                paintBackGroundImage(ne);
            }

            if (BorderWidth > 0)
            {
                borderPen.Dispose();
                borderPen = new Pen(BorderColor, BorderWidth);
                borderPen.Alignment = PenAlignment.Inset;
                if (BorderWidth < 2)
                    ne.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                else
                    ne.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
                
                ne.Graphics.DrawPath(borderPen, borderPath);
            }
            using (Brush textBrush = new SolidBrush(ForeColor))
                ne.Graphics.DrawString(Text, drawFont, textBrush, TextRectangle, TextStringFormat);
            ResumeLayout(performLayout: true);
        }

        private void paintMouseOver(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs ne)
        {
            backColorBrush = new SolidBrush(Color.FromArgb(255, MouseOverBackColor));
            ne.Graphics.FillPath(backColorBrush, controlPath);

            if (BackgroundImage != null && BackgroundImage.Width > 4)
            {
                paintBackGroundImage(ne);
            }

            if (MouseOverBorderWidth > 0)
            {
                borderPen = new Pen(MouseOverBorderColor, MouseOverBorderWidth);
                borderPen.Alignment = PenAlignment.Inset;
                if (BorderWidth < 2)
                    ne.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                else
                    ne.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
                ne.Graphics.DrawPath(borderPen, borderPath);
            }

            ne.Graphics.DrawString(Text, drawFont, new SolidBrush(MouseOverForeColor), TextRectangle, TextStringFormat);
        }

        private void paintFocussed(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs fe)
        {
            Brush brush = new SolidBrush(FocussedBackColor);
            fe.Graphics.FillPath(brush, controlPath);

            if (BackgroundImage != null && BackgroundImage.Width > 4)
            {
                paintBackGroundImage(fe);
            }

            if (FocussedBorderWidth > 0)
            {
                borderPen = new Pen(FocussedBorderColor, FocussedBorderWidth);
                borderPen.Alignment = PenAlignment.Inset;
                if (BorderWidth < 2)
                    fe.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                else
                    fe.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
                fe.Graphics.DrawPath(borderPen, borderPath);
            }
            fe.Graphics.DrawString(Text, drawFont, new SolidBrush(ForeColor), TextRectangle, TextStringFormat);
        }
        private void paintDisabled(GraphicsPath p_path, StringFormat p_strFormat, PaintEventArgs ne)
        {
            ne.Graphics.Clear(Color.Silver);
            backColorBrush = new SolidBrush(Color.Silver);
            ne.Graphics.FillPath(backColorBrush, controlPath);

            if (BackgroundImage != null && BackgroundImage.Width > 4)
            {
                paintBackGroundImage(ne);
            }

            ne.Graphics.DrawString(Text, drawFont, new SolidBrush(Color.Gray), TextRectangle, TextStringFormat);
        }

        private GraphicsPath GetGraphPath(int p_insetLeft, int p_insetTop, int p_insetRight, int p_insetBottom)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            Rectangle p_rect = new Rectangle(base.ClientRectangle.X + p_insetLeft, base.ClientRectangle.Y + p_insetTop, base.ClientRectangle.Width - p_insetLeft - p_insetRight, base.ClientRectangle.Height - p_insetTop - p_insetBottom);
            if (base.Height == 0)
            {
                base.Height = 20;
            }

            switch (Style)
            {
                case Styles.System:
                case Styles.Rectangle:
                    graphicsPath.AddRectangle(p_rect);
                    break;
                
                case Styles.RoundedCorners:
                    if (CornerRadius > 0)
                    {
                        graphicsPath = GetRoundedCornersPath(p_rect, CornerRadius);
                    }
                    else
                    {
                        graphicsPath.AddRectangle(p_rect);
                    }
                    break;

                case Styles.RoundCaps:
                    graphicsPath = GetRoundCapsPath(p_rect);
                    break;

                case Styles.Ellipse:
                    graphicsPath.AddEllipse(0, 0, base.ClientSize.Width, base.ClientSize.Height);
                    break;

                case Styles.RoundLeftCap:
                    graphicsPath = GetRoundLeftCapPath(p_rect);
                    break;

                case Styles.RoundRightCap:
                    graphicsPath = GetRoundRightCapPath(p_rect);
                    break;
            }
            return graphicsPath;
        }

        private void paintBackGroundImage(PaintEventArgs be)
        {
            switch (BackgroundImageLayout)
            {
                case ImageLayout.None:
                    be.Graphics.DrawImageUnscaled(this.BackgroundImage, new Point(ImageRectangle.X, ImageRectangle.Y));
                    break;
                case ImageLayout.Center:
                    int x2 = ImageRectangle.X + ImageRectangle.Width / 2 - this.BackgroundImage.Width / 2;
                    int y2 = ImageRectangle.Y + ImageRectangle.Height / 2 - this.BackgroundImage.Height / 2;
                    be.Graphics.DrawImage(this.BackgroundImage, new Point(x2, y2));
                    break;
                case ImageLayout.Zoom:
                    Bitmap image = new Bitmap(this.BackgroundImage, new Size((int)(this.BackgroundImage.Width * (BackImageScale / 100f)), (int)(this.BackgroundImage.Height * (BackImageScale / 100f))));
                    int x3 = ImageRectangle.X + ImageRectangle.Width / 2 - image.Width / 2;
                    int y3 = ImageRectangle.Y + ImageRectangle.Height / 2 - image.Height / 2;
                    be.Graphics.DrawImage(image, new Point(x3, y3));
                    image.Dispose();
                    break;
                case ImageLayout.Stretch:
                    be.Graphics.DrawImage(this.BackgroundImage, ImageRectangle);
                    break;
            }
        }

        private void resize(object sender, EventArgs e)
        {
            ImageRectangle = new Rectangle(0, 0, base.Width, base.Height);
            controlPath = GetGraphPath(0, 0, 0, 0);
            base.Region = new Region(controlPath);
        }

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

        private GraphicsPath GetRoundedCornersPath(Rectangle Rect, int radius)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddArc(Rect.X, Rect.Y, 2 * radius, 2 * radius, 180f, 90f);
            graphicsPath.AddLine(Rect.X + radius, Rect.Y, Rect.Width - radius, Rect.Y);
            graphicsPath.AddArc(Rect.X + Rect.Width - 2 * radius, Rect.Y, 2 * radius, 2 * radius, 270f, 90f);
            graphicsPath.AddLine(Rect.X + Rect.Width, Rect.Y + radius, Rect.X + Rect.Width, Rect.Y + Rect.Height - radius);
            graphicsPath.AddArc(Rect.X + Rect.Width - 2 * radius, Rect.Y + Rect.Height - 2 * radius, 2 * radius, 2 * radius, 0f, 90f);
            graphicsPath.AddLine(Rect.X + Rect.Width - radius, Rect.Y + Rect.Height, Rect.X + radius, Rect.Y + Rect.Height);
            graphicsPath.AddArc(Rect.X, Rect.Y + Rect.Height - 2 * radius, 2 * radius, 2 * radius, 90f, 90f);
            graphicsPath.AddLine(Rect.X, Rect.Y + Rect.Height - radius, Rect.X, Rect.Y + radius);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        private GraphicsPath GetRoundCapsPath(RectangleF p_rect)
        {
            float cornerRadius = p_rect.Height / 2f;
            GraphicsPath graphicsPath = new GraphicsPath();
            RectangleF p_arcRectLeft = new RectangleF(p_rect.X, p_rect.Y, p_rect.Height, p_rect.Height);
            RectangleF p_arcRectRight = new RectangleF(p_rect.X + p_rect.Width - cornerRadius * 2f, p_rect.Y, p_rect.Height, p_rect.Height);
            graphicsPath.AddArc(p_arcRectLeft, 90f, 180f);
            graphicsPath.AddLine(p_rect.X + cornerRadius, p_rect.Y, p_rect.X + p_rect.Width - cornerRadius, p_rect.Y);
            graphicsPath.AddArc(p_arcRectRight, 270f, 180f);
            graphicsPath.AddLine(p_rect.X + p_rect.Width - cornerRadius, p_rect.Y + p_rect.Height, p_rect.X + cornerRadius, p_rect.Y + p_rect.Height);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        private GraphicsPath GetRoundLeftCapPath(RectangleF p_rect)
        {
            float cornerRadius = p_rect.Height / 2f;
            GraphicsPath graphicsPath = new GraphicsPath();
            RectangleF p_arcRectLeft = new RectangleF(p_rect.X, p_rect.Y, p_rect.Height, p_rect.Height);
            graphicsPath.AddArc(p_arcRectLeft, 90f, 180f);
            graphicsPath.AddLine(p_rect.X + cornerRadius, p_rect.Y, p_rect.X + p_rect.Width, p_rect.Y);
            graphicsPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y, p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height);
            graphicsPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height, p_rect.X + cornerRadius, p_rect.Y + p_rect.Height);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        private GraphicsPath GetRoundRightCapPath(RectangleF p_rect)
        {
            float cornerRadius = p_rect.Height / 2f;
            GraphicsPath graphicsPath = new GraphicsPath();
            RectangleF p_arcRectRight = new RectangleF(p_rect.X + p_rect.Width - 2f * cornerRadius, p_rect.Y, p_rect.Height, p_rect.Height);
            graphicsPath.AddLine(p_rect.X, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y);
            graphicsPath.AddLine(p_rect.X, p_rect.Y, p_rect.X + p_rect.Width - cornerRadius, p_rect.Y);
            graphicsPath.AddArc(p_arcRectRight, 270f, 180f);
            graphicsPath.AddLine(p_rect.X + p_rect.Width, p_rect.Y + p_rect.Height, p_rect.X, p_rect.Y + p_rect.Height);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        private void setTemplateProperties(RoButton p_template)
        {
            MouseOverBackColor = p_template.MouseOverBackColor;
            MouseOverForeColor = p_template.MouseOverForeColor;
            MouseOverBorderWidth = p_template.MouseOverBorderWidth;
            MouseOverBorderColor = p_template.MouseOverBorderColor;
            BorderWidth = p_template.BorderWidth;
            BorderColor = p_template.BorderColor;
            FocussedBackColor = p_template.FocussedBackColor;
            FocussedBorderWidth = p_template.FocussedBorderWidth;
            FocussedBorderColor = p_template.FocussedBorderColor;
            Style = p_template.Style;
            CornerRadius = p_template.CornerRadius;
            Transparency = p_template.Transparency;
            base.BackColor = p_template.BackColor;
            base.ForeColor = p_template.ForeColor;
            base.Font = p_template.Font;
            base.TextAlign = p_template.TextAlign;
            initializing = false;
        }

        private StringFormat GetStringFormat(ContentAlignment p_contentAlignment)
        {
            StringFormat stringFormat = new StringFormat();
            switch (p_contentAlignment)
            {
                case ContentAlignment.TopRight:
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleRight:
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomRight:
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;
            }
            return stringFormat;
        }
    }
}
