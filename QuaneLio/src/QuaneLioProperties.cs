using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QuaneLio
{
    /// <summary>
    /// Class for button properties
    /// </summary>
    public class QuaneLioProperties : RoForm
    {
        #region Properties

        /// <summary>
        /// Alignment options
        /// </summary>
        public enum RoButtonAlignmentH
        {
            Left,
            Center,
            Right
        }

        public enum RoButtonAlignmentV
        {
            Top,
            Center,
            Bottom
        }
        /// <summary>
        /// Styles of the RoButton
        /// </summary>
        public enum RoButtonStyles
        {
            System,
            Rectangle,
            Ellipse,
            RoundedCorners,
            RoundCaps,
            RoundLeftCap,
            RoundRightCap
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color")]
        [Category("Appearance")]
        public static Color RoButtonBackColor
        {
            get;
            set;
        } = Color.White;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color")]
        [Category("Appearance")]
        public static Color RoButtonForeColor
        {
            get;
            set;
        } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color")]
        [Category("Appearance")]
        public static Font RoButtonFont
        {
            get;
            set;
        } = DefaultFont;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color when the mouse is over it")]
        [Category("Appearance")]
        public static Color RoButtonMouseOverBackColor
        {
            get;
            set;
        } = Color.YellowGreen;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Fore color when the mouse is over it")]
        [Category("Appearance")]
        public static Color RoButtonMouseOverForeColor
        {
            get;
            set;
        } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width when the mouse is over it")]
        [Category("Appearance")]
        public static int RoButtonMouseOverBorderWidth
        {
            get;
            set;
        } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when the mouse is over it")]
        [Category("Appearance")]
        public static Color RoButtonMouseOverBorderColor
        {
            get;
            set;
        } = Color.Orange;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width")]
        [Category("Appearance")]
        public static int RoButtonBorderWidth
        {
            get;
            set;
        } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color")]
        [Category("Appearance")]
        public static Color RoButtonBorderColor
        {
            get;
            set;
        } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color when the button has focus")]
        [Category("Appearance")]
        public static Color RoButtonFocussedBackColor
        {
            get;
            set;
        } = Color.Gray;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border width when the button has focus")]
        [Category("Appearance")]
        public static int RoButtonFocussedBorderWidth
        {
            get;
            set;
        } = 2;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Border color when the button has focus")]
        [Category("Appearance")]
        public static Color RoButtonFocussedBorderColor
        {
            get;
            set;
        } = Color.Black;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Outline form of the button")]
        [Category("Appearance")]
        public static RoForm.Styles RoButtonStyle
        {
            get;
            set;
        } = RoForm.Styles.Rectangle;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Radius of the button corners")]
        [Category("Appearance")]
        public static int RoButtonCornerRadius
        {
            get;
            set;
        } = 9;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Transparency of the button background color")]
        [Category("Appearance")]
        public static int RoButtonTransparency
        {
            get;
            set;
        } = 255;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Scale of the background image in %")]
        [Category("Appearance")]
        public static float RoButtonBackImageScale
        {
            get;
            set;
        } = 100f;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Scale font if Text is too long")]
        [Category("Appearance")]
        public static bool RoButtonAutoSizeFont
        {
            get;
            set;
        } = false;

        #endregion

        private System.ComponentModel.IContainer? components;
        private RoButton roButton2;
        private RoButton roButton1;
        public RoButton btnRoButton;
        public QuaneLioProperties()
        {
            InitializeComponent();
        }


        public void btnRoButton_Click(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            GraphicsPath graphicsPath1 = new GraphicsPath();
            this.btnRoButton = new RoButton();
            this.roButton2 = new RoButton();
            this.roButton1 = new RoButton();
            this.SuspendLayout();
            // 
            // btnRoButton
            // 
            this.btnRoButton.AutoSizeFont = false;
            this.btnRoButton.BackColor = System.Drawing.Color.White;
            this.btnRoButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnRoButton.BackImageScale = 100F;
            this.btnRoButton.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRoButton.BorderWidth = 1;
            this.btnRoButton.CornerRadius = 5;
            this.btnRoButton.FocussedBackColor = System.Drawing.Color.LemonChiffon;
            this.btnRoButton.FocussedBorderColor = System.Drawing.Color.Olive;
            this.btnRoButton.FocussedBorderWidth = 1;
            this.btnRoButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnRoButton.ForeColor = System.Drawing.Color.Black;
            this.btnRoButton.Location = new System.Drawing.Point(20, 39);
            this.btnRoButton.MouseOverBackColor = System.Drawing.Color.LightYellow;
            this.btnRoButton.MouseOverBorderColor = System.Drawing.Color.ForestGreen;
            this.btnRoButton.MouseOverBorderWidth = 1;
            this.btnRoButton.MouseOverForeColor = System.Drawing.Color.ForestGreen;
            this.btnRoButton.Name = "btnRoButton";
            this.btnRoButton.Size = new System.Drawing.Size(184, 32);
            this.btnRoButton.Style = QuaneLio.RoButton.Styles.RoundedCorners;
            this.btnRoButton.TabIndex = 0;
            this.btnRoButton.TemplateButton = null;
            this.btnRoButton.Text = "Format this button";
            this.btnRoButton.TextAlignHorizontal = QuaneLio.RoButton.AlignmentH.Center;
            this.btnRoButton.TextAlignVertical = QuaneLio.RoButton.AlignmentV.Center;
            this.btnRoButton.Transparency = 255;
            this.btnRoButton.UseGlobalProperties = false;
            this.btnRoButton.UseVisualStyleBackColor = false;
            this.btnRoButton.Click += new System.EventHandler(this.btnRoButton_Click);
            // 
            // roButton2
            // 
            this.roButton2.AutoSizeFont = false;
            this.roButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.roButton2.BackImageScale = 100F;
            this.roButton2.BorderColor = System.Drawing.Color.Black;
            this.roButton2.BorderWidth = 2;
            this.roButton2.CornerRadius = 9;
            this.roButton2.FocussedBackColor = System.Drawing.Color.Gray;
            this.roButton2.FocussedBorderColor = System.Drawing.Color.Black;
            this.roButton2.FocussedBorderWidth = 2;
            this.roButton2.Location = new System.Drawing.Point(73, 127);
            this.roButton2.MouseOverBackColor = System.Drawing.Color.YellowGreen;
            this.roButton2.MouseOverBorderColor = System.Drawing.Color.Orange;
            this.roButton2.MouseOverBorderWidth = 2;
            this.roButton2.MouseOverForeColor = System.Drawing.Color.Black;
            this.roButton2.Name = "roButton2";
            this.roButton2.Size = new System.Drawing.Size(75, 23);
            this.roButton2.Style = QuaneLio.RoButton.Styles.Rectangle;
            this.roButton2.TabIndex = 1;
            this.roButton2.TemplateButton = null;
            this.roButton2.Text = "roButton2";
            this.roButton2.TextAlignHorizontal = QuaneLio.RoButton.AlignmentH.Center;
            this.roButton2.TextAlignVertical = QuaneLio.RoButton.AlignmentV.Center;
            this.roButton2.Transparency = 255;
            this.roButton2.UseGlobalProperties = true;
            this.roButton2.UseVisualStyleBackColor = true;
            // 
            // roButton1
            // 
            this.roButton1.AutoSizeFont = false;
            this.roButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.roButton1.BackImageScale = 100F;
            this.roButton1.BorderColor = System.Drawing.Color.Black;
            this.roButton1.BorderWidth = 2;
            this.roButton1.CornerRadius = 9;
            this.roButton1.FocussedBackColor = System.Drawing.Color.Gray;
            this.roButton1.FocussedBorderColor = System.Drawing.Color.Black;
            this.roButton1.FocussedBorderWidth = 2;
            this.roButton1.Location = new System.Drawing.Point(430, 240);
            this.roButton1.MouseOverBackColor = System.Drawing.Color.YellowGreen;
            this.roButton1.MouseOverBorderColor = System.Drawing.Color.Orange;
            this.roButton1.MouseOverBorderWidth = 2;
            this.roButton1.MouseOverForeColor = System.Drawing.Color.Black;
            this.roButton1.Name = "roButton1";
            this.roButton1.Size = new System.Drawing.Size(75, 23);
            this.roButton1.Style = QuaneLio.RoButton.Styles.Rectangle;
            this.roButton1.TabIndex = 2;
            this.roButton1.TemplateButton = null;
            this.roButton1.Text = "roButton1";
            this.roButton1.TextAlignHorizontal = QuaneLio.RoButton.AlignmentH.Center;
            this.roButton1.TextAlignVertical = QuaneLio.RoButton.AlignmentV.Center;
            this.roButton1.Transparency = 255;
            this.roButton1.UseGlobalProperties = true;
            this.roButton1.UseVisualStyleBackColor = true;
            // 
            // QuaneLioProperties
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.CollapsedHeight = 22;
            this.Controls.Add(this.btnRoButton);
            this.DoubleBuffered = true;
            graphicsPath1.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            this.GraphPath = graphicsPath1;
            this.Name = "QuaneLioProperties";
            this.ResumeLayout(false);
        }
    }
}
