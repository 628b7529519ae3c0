/*
 * A sample RoForm sets a 22-pixel collapsed height, an empty outline path and a canvas rectangle
 * inside its 800x450 client area, and records whether it is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QuaneLio;

namespace QuaneLio
{
    public class TestFormForm1 : RoForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Load sets this true again and FormClosing sets it false.
        /// </summary>
        private bool isOpen = true;

        public TestFormForm1()
        {
            InitializeComponent();
        }

        private void TestFormForm1_Load(object sender, EventArgs e)
        {
            isOpen = true;
        }

        private void TestFormForm1_FormClosing(object sender, FormClosingEventArgs e)
        {
            isOpen = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The canvas starts just below the 22-pixel collapsed height and leaves 2-pixel margins: 2
        /// + 796 + 2 = 800 wide and 22 + 426 + 2 = 450 high.
        /// </summary>
        private void InitializeComponent()
        {

            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.CollapsedHeight = 22;
            this.DoubleBuffered = true;
            System.Drawing.Drawing2D.GraphicsPath graphicsPath1 = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath1.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            this.GraphPath = graphicsPath1;
            this.MainCanvasRectangle = new System.Drawing.Rectangle(2, 22, 796, 426);
            this.Name = "TestFormForm1";
            this.Text = "TestFormForm1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TestFormForm1_FormClosing);
            this.Load += new System.EventHandler(this.TestFormForm1_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
