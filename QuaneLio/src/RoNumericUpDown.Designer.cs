namespace QuaneLio
{
    partial class RoNumericUpDown
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoNumericUpDown));
            this.pxbDown = new System.Windows.Forms.PictureBox();
            this.pxbUp = new System.Windows.Forms.PictureBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pxbDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pxbUp)).BeginInit();
            this.SuspendLayout();
            // 
            // pxbDown
            // 
            this.pxbDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pxbDown.BackgroundImage")));
            this.pxbDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pxbDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pxbDown.Location = new System.Drawing.Point(59, 0);
            this.pxbDown.Name = "pxbDown";
            this.pxbDown.Size = new System.Drawing.Size(20, 20);
            this.pxbDown.TabIndex = 2;
            this.pxbDown.TabStop = false;
            this.pxbDown.Click += new System.EventHandler(this.pxbDown_Click);
            // 
            // pxbUp
            // 
            this.pxbUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pxbUp.BackgroundImage")));
            this.pxbUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pxbUp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pxbUp.Location = new System.Drawing.Point(78, 0);
            this.pxbUp.Name = "pxbUp";
            this.pxbUp.Size = new System.Drawing.Size(20, 20);
            this.pxbUp.TabIndex = 4;
            this.pxbUp.TabStop = false;
            this.pxbUp.Click += new System.EventHandler(this.pxbUp_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(60, 20);
            this.textBox1.TabIndex = 5;
            this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox1.TextChanged += new System.EventHandler(this.TextBox1_TextChanged);
            // 
            // RoNumericUpDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pxbUp);
            this.Controls.Add(this.pxbDown);
            this.Name = "RoNumericUpDown";
            this.Size = new System.Drawing.Size(100, 20);
            ((System.ComponentModel.ISupportInitialize)(this.pxbDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pxbUp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.PictureBox pxbDown;
        public System.Windows.Forms.PictureBox pxbUp;
        private System.Windows.Forms.TextBox textBox1;
    }
}
