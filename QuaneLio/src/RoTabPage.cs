/*
 * Builds a user control whose whole surface is one RoPanel, docked to fill, with rounded corners,
 * a thin grey border and no title bar; the constructor sets it up through InitializeComponent.
 */
namespace QuaneLio
{
    public class RoTabPage : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RoTabPage()
        {
            // Creates roPanel1 and adds it to Controls, so the panel exists once construction
            // returns.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The null check lets disposal go ahead when no designer components were created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal also disposes child controls, including roPanel1.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Drawing2D.GraphicsPath graphicsPath1 = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
            this.roPanel1 = new QuaneLio.RoPanel();
            this.SuspendLayout();
            // 
            // roPanel1
            // 
            this.roPanel1.AutoCollapse = false;
            this.roPanel1.BorderColor = System.Drawing.Color.Gray;
            graphicsPath1.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            this.roPanel1.BorderPath = graphicsPath1;
            this.roPanel1.BorderPenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.roPanel1.BorderWidth = 1;
            this.roPanel1.Collapsable = false;
            this.roPanel1.CollapsedWidth = 150;
            graphicsPath2.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            this.roPanel1.ControlPath = graphicsPath2;
            this.roPanel1.CornerRadius = 7;
            this.roPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roPanel1.Location = new System.Drawing.Point(0, 0);
            this.roPanel1.Name = "roPanel1";
            this.roPanel1.Size = new System.Drawing.Size(150, 150);
            this.roPanel1.StartCollapsed = false;
            this.roPanel1.Style = QuaneLio.RoPanel.Styles.RoundedCorners;
            this.roPanel1.TabIndex = 0;
            this.roPanel1.Titlebar = false;
            this.roPanel1.TitlebarBackgroundColor = System.Drawing.Color.Empty;
            this.roPanel1.TitlebarHeight = 24;
            this.roPanel1.TitlebarLineColor = System.Drawing.Color.Gray;
            this.roPanel1.TitlebarLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.roPanel1.TitlebarLineWidth = 1;
            this.roPanel1.TitlebarText = "";
            this.roPanel1.Transparency = (byte)(255);
            // 
            // RoTabPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.roPanel1);
            this.Name = "RoTabPage";
            this.ResumeLayout(false);
        }

        #endregion

        private RoPanel roPanel1;
    }
}
