using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneLio {
    partial class MessageForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Berechnetes Maß der Anzahl der Buttons 
        /// </summary>
        private int buttonRowWidth = 1;


        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txbMessage = new System.Windows.Forms.RichTextBox();
            this.btn3 = new QuaneLio.RoButton();
            this.btn1 = new QuaneLio.RoButton();
            this.btn2 = new QuaneLio.RoButton();
            this.btnCopy = new System.Windows.Forms.Button();
            this.tmrTimeout = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // txbMessage
            // 
            this.txbMessage.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.txbMessage.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txbMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txbMessage.Location = new System.Drawing.Point(4, 27);
            this.txbMessage.Name = "txbMessage";
            this.txbMessage.ReadOnly = true;
            this.txbMessage.Size = new System.Drawing.Size(242, 22);
            this.txbMessage.TabIndex = 13;
            this.txbMessage.Text = "";
            this.txbMessage.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txbMessage_LinkClicked);
            // 
            // btn3
            // 
            this.btn3.Anchor = AnchorStyles.Bottom;
            this.btn3.AutoSize = true;
            this.btn3.AutoSizeFont = false;
            this.btn3.BackColor = System.Drawing.Color.Azure;
            this.btn3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn3.BackImageScale = 100F;
            this.btn3.BorderColor = System.Drawing.Color.DarkGray;
            this.btn3.BorderWidth = 2;
            this.btn3.CornerRadius = 8;
            this.btn3.FocussedBackColor = System.Drawing.Color.Azure;
            this.btn3.FocussedBorderColor = System.Drawing.Color.LimeGreen;
            this.btn3.FocussedBorderWidth = 2;
            this.btn3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.btn3.ForeColor = System.Drawing.Color.Black;
            this.btn3.ImageOffset = new System.Drawing.Point(0, 0);
            this.btn3.Location = new System.Drawing.Point(168, 51);
            this.btn3.MinimumSize = new System.Drawing.Size(60, 22);
            this.btn3.MouseOverBackColor = System.Drawing.Color.Azure;
            this.btn3.MouseOverBorderColor = System.Drawing.Color.LimeGreen;
            this.btn3.MouseOverBorderWidth = 2;
            this.btn3.MouseOverForeColor = System.Drawing.Color.Black;
            this.btn3.Name = "btn3";
            this.btn3.Size = new System.Drawing.Size(60, 23);
            this.btn3.Style = QuaneLio.RoButton.Styles.RoundCaps;
            this.btn3.TabIndex = 12;
            this.btn3.TemplateButton = this.btn1;
            this.btn3.Text = "Yes";
            this.btn3.TextAlignHorizontal = QuaneLio.RoButton.AlignmentH.Center;
            this.btn3.TextAlignVertical = QuaneLio.RoButton.AlignmentV.Center;
            this.btn3.TextOffset = new System.Drawing.Point(0, 0);
            this.btn3.Transparency = ((byte)(255));
            this.btn3.UseGlobalProperties = false;
            this.btn3.UseVisualStyleBackColor = false;
            this.btn3.Visible = false;
            this.btn3.Click += new System.EventHandler(this.Btn3Click);
            // 
            // btn1
            // 
            this.btn1.Anchor = AnchorStyles.Bottom;
            this.btn1.AutoSize = true;
            this.btn1.AutoSizeFont = false;
            this.btn1.BackColor = System.Drawing.Color.Azure;
            this.btn1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn1.BackImageScale = 100F;
            this.btn1.BorderColor = System.Drawing.Color.DarkGray;
            this.btn1.BorderWidth = 2;
            this.btn1.CornerRadius = 8;
            this.btn1.FocussedBackColor = System.Drawing.Color.Azure;
            this.btn1.FocussedBorderColor = System.Drawing.Color.LimeGreen;
            this.btn1.FocussedBorderWidth = 2;
            this.btn1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.btn1.ForeColor = System.Drawing.Color.Black;
            this.btn1.ImageOffset = new System.Drawing.Point(0, 0);
            this.btn1.Location = new System.Drawing.Point(35, 51);
            this.btn1.MinimumSize = new System.Drawing.Size(60, 22);
            this.btn1.MouseOverBackColor = System.Drawing.Color.Azure;
            this.btn1.MouseOverBorderColor = System.Drawing.Color.LimeGreen;
            this.btn1.MouseOverBorderWidth = 2;
            this.btn1.MouseOverForeColor = System.Drawing.Color.Black;
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(60, 23);
            this.btn1.Style = QuaneLio.RoButton.Styles.RoundCaps;
            this.btn1.TabIndex = 10;
            this.btn1.TemplateButton = null;
            this.btn1.Text = "Cancel";
            this.btn1.TextAlignHorizontal = QuaneLio.RoButton.AlignmentH.Center;
            this.btn1.TextAlignVertical = QuaneLio.RoButton.AlignmentV.Center;
            this.btn1.TextOffset = new System.Drawing.Point(0, 0);
            this.btn1.Transparency = ((byte)(255));
            this.btn1.UseGlobalProperties = false;
            this.btn1.UseVisualStyleBackColor = false;
            this.btn1.Click += new System.EventHandler(this.Btn1Click);
            // 
            // btn2
            // 
            this.btn2.Anchor = AnchorStyles.Bottom;
            this.btn2.AutoSize = true;
            this.btn2.AutoSizeFont = false;
            this.btn2.BackColor = System.Drawing.Color.Azure;
            this.btn2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn2.BackImageScale = 100F;
            this.btn2.BorderColor = System.Drawing.Color.DarkGray;
            this.btn2.BorderWidth = 2;
            this.btn2.CornerRadius = 8;
            this.btn2.FocussedBackColor = System.Drawing.Color.Azure;
            this.btn2.FocussedBorderColor = System.Drawing.Color.LimeGreen;
            this.btn2.FocussedBorderWidth = 2;
            this.btn2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
            this.btn2.ForeColor = System.Drawing.Color.Black;
            this.btn2.ImageOffset = new System.Drawing.Point(0, 0);
            this.btn2.Location = new System.Drawing.Point(101, 51);
            this.btn2.MinimumSize = new System.Drawing.Size(60, 22);
            this.btn2.MouseOverBackColor = System.Drawing.Color.Azure;
            this.btn2.MouseOverBorderColor = System.Drawing.Color.LimeGreen;
            this.btn2.MouseOverBorderWidth = 2;
            this.btn2.MouseOverForeColor = System.Drawing.Color.Black;
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(60, 23);
            this.btn2.Style = QuaneLio.RoButton.Styles.RoundCaps;
            this.btn2.TabIndex = 11;
            this.btn2.TemplateButton = this.btn1;
            this.btn2.Text = "OK";
            this.btn2.TextAlignHorizontal = QuaneLio.RoButton.AlignmentH.Center;
            this.btn2.TextAlignVertical = QuaneLio.RoButton.AlignmentV.Center;
            this.btn2.TextOffset = new System.Drawing.Point(0, 0);
            this.btn2.Transparency = ((byte)(255));
            this.btn2.UseGlobalProperties = false;
            this.btn2.UseVisualStyleBackColor = false;
            this.btn2.Visible = false;
            this.btn2.Click += new System.EventHandler(this.Btn2Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCopy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnCopy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCopy.FlatAppearance.BorderSize = 0;
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.Location = new System.Drawing.Point(8, 55);
            this.btnCopy.Margin = new System.Windows.Forms.Padding(0);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(16, 16);
            this.btnCopy.TabIndex = 9;
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // tmrTimeout
            // 
            this.tmrTimeout.Interval = 2000;
            this.tmrTimeout.Tick += new System.EventHandler(this.tmrTimeout_Tick);
            // 
            // MessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(250, 80);
            CollapsedHeight = 20;
            this.ControlBox = false;
            this.Controls.Add(this.txbMessage);
            this.Controls.Add(this.btn3);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.btnCopy);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
            this.ForeColor = System.Drawing.Color.Black;
            this.GraphPath = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);
            this.MainCanvasRectangle = new System.Drawing.Rectangle(2, 20, 246, 58);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(900, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(250, 80);
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " ";
            this.TitlebarHeight = 20;
            this.TitlebarText = "";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageForm_FormClosing);
            this.Load += new System.EventHandler(this.MessageForm_Load);
            this.Shown += new System.EventHandler(this.MessageForm_Shown);
            this.MouseEnter += new System.EventHandler(this.MessageForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.MessageForm_MouseLeave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private bool mouseDown;
        private Point lastMouseLocation;
        private Button btnCopy;
        private RoButton btn2;
        private RoButton btn1;
        private RoButton btn3;
        private System.Windows.Forms.Timer tmrTimeout;
        private RichTextBox txbMessage;

        private void MessageForm_Load(object sender, System.EventArgs e)
        {
            if (this.Left == 0) { this.CenterToScreen(); }
            KeepAlive = true;
        }
        private void MessageForm_Shown(object sender, EventArgs e)
        {
            txbMessage.HideSelection = true;
        }
    }
}
