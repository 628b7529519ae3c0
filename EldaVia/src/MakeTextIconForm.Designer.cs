using QuaneLio;

namespace EldaVia
{
    public partial class MakeTextIconForm
    {
        private System.ComponentModel.IContainer components;

        private Label lblShape;
        private Label lblBackColor;
        private RoButton btnBackColor;
        private RoButton btnTextColor;
        private Label lblTextColor;
        private Label lblText;
        private TextBox txbText;
        private Label lblFontSize;
        private NumericUpDown numFontSize;
        private RoButton btnCancel;
        private RoButton btnSave;
        private PictureBox pxbPreview;
        private ComboBox cmbStyle;
        private Label lblcornerRadius;
        private NumericUpDown numCornerRadius;
        private Label lblOffsetX;
        private NumericUpDown numOffsetX;
        private Label lblOffsetY;
        private NumericUpDown numOffsetY;
        private RoButton btnFont;
        private Label lblBorderColor;
        private RoButton btnBorderColor;
        private Label lblBorderWidth;
        private NumericUpDown numBorderWidth;
        private Label lblTextOffset;
        private RoButton btnMakeDefaultText;

        private void InitializeComponent()
        {
            System.Drawing.Drawing2D.GraphicsPath graphicsPath1 = new System.Drawing.Drawing2D.GraphicsPath();
            lblShape = new Label();
            lblBackColor = new Label();
            btnBackColor = new RoButton();
            btnTextColor = new RoButton();
            lblTextColor = new Label();
            lblText = new Label();
            txbText = new TextBox();
            lblFontSize = new Label();
            numFontSize = new NumericUpDown();
            btnCancel = new RoButton();
            btnFont = new RoButton();
            btnSave = new RoButton();
            pxbPreview = new PictureBox();
            cmbStyle = new ComboBox();
            lblcornerRadius = new Label();
            numCornerRadius = new NumericUpDown();
            lblOffsetX = new Label();
            numOffsetX = new NumericUpDown();
            lblOffsetY = new Label();
            numOffsetY = new NumericUpDown();
            lblBorderColor = new Label();
            btnBorderColor = new RoButton();
            lblBorderWidth = new Label();
            numBorderWidth = new NumericUpDown();
            lblTextOffset = new Label();
            btnMakeDefaultText = new RoButton();
            ((System.ComponentModel.ISupportInitialize)numFontSize).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pxbPreview).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numCornerRadius).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numOffsetX).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numOffsetY).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numBorderWidth).BeginInit();
            SuspendLayout();
            // 
            // lblShape
            // 
            lblShape.AutoSize = true;
            lblShape.Location = new System.Drawing.Point(13, 163);
            lblShape.Margin = new Padding(4, 0, 4, 0);
            lblShape.Name = "lblShape";
            lblShape.Size = new System.Drawing.Size(32, 15);
            lblShape.TabIndex = 0;
            lblShape.Text = "Style";
            // 
            // lblBackColor
            // 
            lblBackColor.AutoSize = true;
            lblBackColor.Location = new System.Drawing.Point(44, 233);
            lblBackColor.Margin = new Padding(4, 0, 4, 0);
            lblBackColor.Name = "lblBackColor";
            lblBackColor.Size = new System.Drawing.Size(101, 15);
            lblBackColor.TabIndex = 79;
            lblBackColor.Text = "Background color";
            lblBackColor.Click += lblBackColor_Click;
            // 
            // btnBackColor
            // 
            btnBackColor.AutoSizeFont = false;
            btnBackColor.BackColor = System.Drawing.Color.Transparent;
            btnBackColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnBackColor.BackImageScale = 100F;
            btnBackColor.BorderColor = System.Drawing.Color.DarkGray;
            btnBackColor.BorderWidth = 1;
            btnBackColor.CornerRadius = 3;
            btnBackColor.FocussedBackColor = System.Drawing.Color.Gray;
            btnBackColor.FocussedBorderColor = System.Drawing.Color.Black;
            btnBackColor.FocussedBorderWidth = 2;
            btnBackColor.ImageOffset = new System.Drawing.Point(0, 0);
            btnBackColor.Location = new System.Drawing.Point(19, 231);
            btnBackColor.Margin = new Padding(4, 3, 4, 3);
            btnBackColor.MouseOverBackColor = System.Drawing.SystemColors.Control;
            btnBackColor.MouseOverBorderColor = System.Drawing.Color.Orange;
            btnBackColor.MouseOverBorderWidth = 2;
            btnBackColor.MouseOverForeColor = System.Drawing.Color.Black;
            btnBackColor.Name = "btnBackColor";
            btnBackColor.Size = new System.Drawing.Size(19, 18);
            btnBackColor.Style = RoButton.Styles.Ellipse;
            btnBackColor.TabIndex = 5;
            btnBackColor.TemplateButton = null;
            btnBackColor.TextAlignHorizontal = RoButton.AlignmentH.Center;
            btnBackColor.TextAlignVertical = RoButton.AlignmentV.Center;
            btnBackColor.TextOffset = new System.Drawing.Point(0, 0);
            btnBackColor.Transparency = 255;
            btnBackColor.UseGlobalProperties = false;
            btnBackColor.UseVisualStyleBackColor = false;
            btnBackColor.Click += btnBackColor_Click;
            // 
            // btnTextColor
            // 
            btnTextColor.AutoSizeFont = false;
            btnTextColor.BackColor = System.Drawing.Color.Transparent;
            btnTextColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnTextColor.BackImageScale = 100F;
            btnTextColor.BorderColor = System.Drawing.Color.DarkGray;
            btnTextColor.BorderWidth = 1;
            btnTextColor.CornerRadius = 3;
            btnTextColor.FocussedBackColor = System.Drawing.Color.Gray;
            btnTextColor.FocussedBorderColor = System.Drawing.Color.Black;
            btnTextColor.FocussedBorderWidth = 2;
            btnTextColor.ImageOffset = new System.Drawing.Point(0, 0);
            btnTextColor.Location = new System.Drawing.Point(19, 256);
            btnTextColor.Margin = new Padding(4, 3, 4, 3);
            btnTextColor.MouseOverBackColor = System.Drawing.SystemColors.Control;
            btnTextColor.MouseOverBorderColor = System.Drawing.Color.Orange;
            btnTextColor.MouseOverBorderWidth = 2;
            btnTextColor.MouseOverForeColor = System.Drawing.Color.Black;
            btnTextColor.Name = "btnTextColor";
            btnTextColor.Size = new System.Drawing.Size(19, 18);
            btnTextColor.Style = RoButton.Styles.Ellipse;
            btnTextColor.TabIndex = 6;
            btnTextColor.TemplateButton = null;
            btnTextColor.TextAlignHorizontal = RoButton.AlignmentH.Center;
            btnTextColor.TextAlignVertical = RoButton.AlignmentV.Center;
            btnTextColor.TextOffset = new System.Drawing.Point(0, 0);
            btnTextColor.Transparency = 255;
            btnTextColor.UseGlobalProperties = false;
            btnTextColor.UseVisualStyleBackColor = false;
            btnTextColor.Click += btnTextColor_Click;
            // 
            // lblTextColor
            // 
            lblTextColor.AutoSize = true;
            lblTextColor.Location = new System.Drawing.Point(44, 258);
            lblTextColor.Margin = new Padding(4, 0, 4, 0);
            lblTextColor.Name = "lblTextColor";
            lblTextColor.Size = new System.Drawing.Size(58, 15);
            lblTextColor.TabIndex = 77;
            lblTextColor.Text = "Text color";
            lblTextColor.Click += lblTextColor_Click;
            // 
            // lblText
            // 
            lblText.AutoSize = true;
            lblText.Location = new System.Drawing.Point(8, 42);
            lblText.Margin = new Padding(4, 0, 4, 0);
            lblText.Name = "lblText";
            lblText.Size = new System.Drawing.Size(28, 15);
            lblText.TabIndex = 80;
            lblText.Text = "Text";
            // 
            // txbText
            // 
            txbText.AcceptsReturn = true;
            txbText.AcceptsTab = true;
            txbText.Location = new System.Drawing.Point(40, 38);
            txbText.Margin = new Padding(4, 3, 4, 3);
            txbText.MaxLength = 24;
            txbText.Multiline = true;
            txbText.Name = "txbText";
            txbText.Size = new System.Drawing.Size(64, 64);
            txbText.TabIndex = 0;
            txbText.KeyUp += txbText_KeyUp;
            txbText.TextChanged += txbText_TextChanged;
            // 
            // lblFontSize
            // 
            lblFontSize.AutoSize = true;
            lblFontSize.Location = new System.Drawing.Point(250, 201);
            lblFontSize.Margin = new Padding(4, 0, 4, 0);
            lblFontSize.Name = "lblFontSize";
            lblFontSize.Size = new System.Drawing.Size(53, 15);
            lblFontSize.TabIndex = 83;
            lblFontSize.Text = "Font size";
            // 
            // numFontSize
            // 
            numFontSize.DecimalPlaces = 1;
            numFontSize.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            numFontSize.Location = new System.Drawing.Point(310, 198);
            numFontSize.Margin = new Padding(4, 3, 4, 3);
            numFontSize.Maximum = new decimal(new int[] { 64, 0, 0, 0 });
            numFontSize.Minimum = new decimal(new int[] { 7, 0, 0, 0 });
            numFontSize.Name = "numFontSize";
            numFontSize.Size = new System.Drawing.Size(51, 23);
            numFontSize.TabIndex = 4;
            numFontSize.TextAlign = HorizontalAlignment.Center;
            numFontSize.Value = new decimal(new int[] { 12, 0, 0, 0 });
            numFontSize.ValueChanged += numFontSize_ValueChanged;
            // 
            // btnCancel
            // 
            btnCancel.AutoSizeFont = false;
            btnCancel.BackColor = System.Drawing.Color.FromArgb(200, 225, 230);
            btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnCancel.BackImageScale = 100F;
            btnCancel.BorderColor = System.Drawing.Color.DarkGray;
            btnCancel.BorderWidth = 2;
            btnCancel.CornerRadius = 9;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.FocussedBackColor = System.Drawing.Color.PowderBlue;
            btnCancel.FocussedBorderColor = System.Drawing.Color.DodgerBlue;
            btnCancel.FocussedBorderWidth = 2;
            btnCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
            btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            btnCancel.ImageOffset = new System.Drawing.Point(0, 0);
            btnCancel.Location = new System.Drawing.Point(141, 342);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.MouseOverBackColor = System.Drawing.Color.Lavender;
            btnCancel.MouseOverBorderColor = System.Drawing.Color.DodgerBlue;
            btnCancel.MouseOverBorderWidth = 2;
            btnCancel.MouseOverForeColor = System.Drawing.Color.Black;
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(104, 27);
            btnCancel.Style = RoButton.Styles.RoundedCorners;
            btnCancel.TabIndex = 10;
            btnCancel.TemplateButton = btnFont;
            btnCancel.Text = "Cancel";
            btnCancel.TextAlignHorizontal = RoButton.AlignmentH.Center;
            btnCancel.TextAlignVertical = RoButton.AlignmentV.Center;
            btnCancel.TextOffset = new System.Drawing.Point(0, 0);
            btnCancel.Transparency = 255;
            btnCancel.UseGlobalProperties = false;
            btnCancel.UseVisualStyleBackColor = false;
            // 
            // btnFont
            // 
            btnFont.AutoSizeFont = false;
            btnFont.BackColor = System.Drawing.Color.FromArgb(200, 225, 230);
            btnFont.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnFont.BackImageScale = 100F;
            btnFont.BorderColor = System.Drawing.Color.DarkGray;
            btnFont.BorderWidth = 2;
            btnFont.CornerRadius = 9;
            btnFont.FocussedBackColor = System.Drawing.Color.PowderBlue;
            btnFont.FocussedBorderColor = System.Drawing.Color.DodgerBlue;
            btnFont.FocussedBorderWidth = 2;
            btnFont.ImageOffset = new System.Drawing.Point(0, 0);
            btnFont.Location = new System.Drawing.Point(12, 195);
            btnFont.Margin = new Padding(4, 3, 4, 3);
            btnFont.MouseOverBackColor = System.Drawing.Color.Lavender;
            btnFont.MouseOverBorderColor = System.Drawing.Color.DodgerBlue;
            btnFont.MouseOverBorderWidth = 2;
            btnFont.MouseOverForeColor = System.Drawing.Color.Black;
            btnFont.Name = "btnFont";
            btnFont.Size = new System.Drawing.Size(230, 27);
            btnFont.Style = RoButton.Styles.RoundedCorners;
            btnFont.TabIndex = 3;
            btnFont.TemplateButton = null;
            btnFont.Text = "Text font";
            btnFont.TextAlignHorizontal = RoButton.AlignmentH.Center;
            btnFont.TextAlignVertical = RoButton.AlignmentV.Center;
            btnFont.TextOffset = new System.Drawing.Point(0, 0);
            btnFont.Transparency = 255;
            btnFont.UseGlobalProperties = false;
            btnFont.UseVisualStyleBackColor = false;
            btnFont.Click += btnFont_Click;
            // 
            // btnSave
            // 
            btnSave.AutoSizeFont = false;
            btnSave.BackColor = System.Drawing.Color.FromArgb(200, 225, 230);
            btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnSave.BackImageScale = 100F;
            btnSave.BorderColor = System.Drawing.Color.DarkGray;
            btnSave.BorderWidth = 2;
            btnSave.CornerRadius = 9;
            btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnSave.FocussedBackColor = System.Drawing.Color.PowderBlue;
            btnSave.FocussedBorderColor = System.Drawing.Color.DodgerBlue;
            btnSave.FocussedBorderWidth = 2;
            btnSave.Font = new System.Drawing.Font("Segoe UI", 9F);
            btnSave.ForeColor = System.Drawing.SystemColors.ControlText;
            btnSave.ImageOffset = new System.Drawing.Point(0, 0);
            btnSave.Location = new System.Drawing.Point(24, 342);
            btnSave.Margin = new Padding(4, 3, 4, 3);
            btnSave.MouseOverBackColor = System.Drawing.Color.Lavender;
            btnSave.MouseOverBorderColor = System.Drawing.Color.DodgerBlue;
            btnSave.MouseOverBorderWidth = 2;
            btnSave.MouseOverForeColor = System.Drawing.Color.Black;
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(104, 27);
            btnSave.Style = RoButton.Styles.RoundedCorners;
            btnSave.TabIndex = 9;
            btnSave.TemplateButton = btnFont;
            btnSave.Text = "Save";
            btnSave.TextAlignHorizontal = RoButton.AlignmentH.Center;
            btnSave.TextAlignVertical = RoButton.AlignmentV.Center;
            btnSave.TextOffset = new System.Drawing.Point(0, 0);
            btnSave.Transparency = 255;
            btnSave.UseGlobalProperties = false;
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += btnSave_Click;
            // 
            // pxbPreview
            // 
            pxbPreview.BackColor = System.Drawing.Color.Transparent;
            pxbPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            pxbPreview.Location = new System.Drawing.Point(120, 38);
            pxbPreview.Margin = new Padding(4, 3, 4, 3);
            pxbPreview.Name = "pxbPreview";
            pxbPreview.Size = new System.Drawing.Size(112, 111);
            pxbPreview.TabIndex = 86;
            pxbPreview.TabStop = false;
            // 
            // cmbStyle
            // 
            cmbStyle.BackColor = System.Drawing.Color.Lavender;
            cmbStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbStyle.FlatStyle = FlatStyle.Flat;
            cmbStyle.FormattingEnabled = true;
            cmbStyle.Items.AddRange(new object[] { "Square", "Circle", "Rounded corners" });
            cmbStyle.Location = new System.Drawing.Point(54, 159);
            cmbStyle.Margin = new Padding(4, 3, 4, 3);
            cmbStyle.Name = "cmbStyle";
            cmbStyle.Size = new System.Drawing.Size(186, 23);
            cmbStyle.TabIndex = 1;
            cmbStyle.SelectedIndexChanged += cmbStyle_SelectedIndexChanged;
            // 
            // lblcornerRadius
            // 
            lblcornerRadius.AutoSize = true;
            lblcornerRadius.Location = new System.Drawing.Point(246, 163);
            lblcornerRadius.Margin = new Padding(4, 0, 4, 0);
            lblcornerRadius.Name = "lblcornerRadius";
            lblcornerRadius.Size = new System.Drawing.Size(78, 15);
            lblcornerRadius.TabIndex = 89;
            lblcornerRadius.Text = "Corner radius";
            // 
            // numCornerRadius
            // 
            numCornerRadius.Location = new System.Drawing.Point(330, 160);
            numCornerRadius.Margin = new Padding(4, 3, 4, 3);
            numCornerRadius.Maximum = new decimal(new int[] { 33, 0, 0, 0 });
            numCornerRadius.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            numCornerRadius.Name = "numCornerRadius";
            numCornerRadius.Size = new System.Drawing.Size(47, 23);
            numCornerRadius.TabIndex = 2;
            numCornerRadius.TextAlign = HorizontalAlignment.Center;
            numCornerRadius.Value = new decimal(new int[] { 7, 0, 0, 0 });
            numCornerRadius.ValueChanged += numCornerRadius_ValueChanged;
            // 
            // lblOffsetX
            // 
            lblOffsetX.AutoSize = true;
            lblOffsetX.Location = new System.Drawing.Point(254, 73);
            lblOffsetX.Margin = new Padding(4, 0, 4, 0);
            lblOffsetX.Name = "lblOffsetX";
            lblOffsetX.Size = new System.Drawing.Size(62, 15);
            lblOffsetX.TabIndex = 91;
            lblOffsetX.Text = "Horizontal";
            // 
            // numOffsetX
            // 
            numOffsetX.Location = new System.Drawing.Point(323, 70);
            numOffsetX.Margin = new Padding(4, 3, 4, 3);
            numOffsetX.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            numOffsetX.Minimum = new decimal(new int[] { 20, 0, 0, int.MinValue });
            numOffsetX.Name = "numOffsetX";
            numOffsetX.Size = new System.Drawing.Size(51, 23);
            numOffsetX.TabIndex = 11;
            numOffsetX.TextAlign = HorizontalAlignment.Center;
            numOffsetX.ValueChanged += numOffsetX_ValueChanged;
            // 
            // lblOffsetY
            // 
            lblOffsetY.AutoSize = true;
            lblOffsetY.Location = new System.Drawing.Point(267, 99);
            lblOffsetY.Margin = new Padding(4, 0, 4, 0);
            lblOffsetY.Name = "lblOffsetY";
            lblOffsetY.Size = new System.Drawing.Size(45, 15);
            lblOffsetY.TabIndex = 93;
            lblOffsetY.Text = "Vertical";
            // 
            // numOffsetY
            // 
            numOffsetY.Location = new System.Drawing.Point(323, 97);
            numOffsetY.Margin = new Padding(4, 3, 4, 3);
            numOffsetY.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            numOffsetY.Minimum = new decimal(new int[] { 20, 0, 0, int.MinValue });
            numOffsetY.Name = "numOffsetY";
            numOffsetY.Size = new System.Drawing.Size(51, 23);
            numOffsetY.TabIndex = 12;
            numOffsetY.TextAlign = HorizontalAlignment.Center;
            numOffsetY.ValueChanged += numOffsetY_ValueChanged;
            // 
            // lblBorderColor
            // 
            lblBorderColor.AutoSize = true;
            lblBorderColor.Location = new System.Drawing.Point(194, 295);
            lblBorderColor.Margin = new Padding(4, 0, 4, 0);
            lblBorderColor.Name = "lblBorderColor";
            lblBorderColor.Size = new System.Drawing.Size(72, 15);
            lblBorderColor.TabIndex = 96;
            lblBorderColor.Text = "Border color";
            // 
            // btnBorderColor
            // 
            btnBorderColor.AutoSizeFont = false;
            btnBorderColor.BackColor = System.Drawing.Color.Transparent;
            btnBorderColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnBorderColor.BackImageScale = 100F;
            btnBorderColor.BorderColor = System.Drawing.Color.DarkGray;
            btnBorderColor.BorderWidth = 1;
            btnBorderColor.CornerRadius = 3;
            btnBorderColor.FocussedBackColor = System.Drawing.Color.Gray;
            btnBorderColor.FocussedBorderColor = System.Drawing.Color.Black;
            btnBorderColor.FocussedBorderWidth = 2;
            btnBorderColor.ImageOffset = new System.Drawing.Point(0, 0);
            btnBorderColor.Location = new System.Drawing.Point(168, 294);
            btnBorderColor.Margin = new Padding(4, 3, 4, 3);
            btnBorderColor.MouseOverBackColor = System.Drawing.SystemColors.Control;
            btnBorderColor.MouseOverBorderColor = System.Drawing.Color.Orange;
            btnBorderColor.MouseOverBorderWidth = 2;
            btnBorderColor.MouseOverForeColor = System.Drawing.Color.Black;
            btnBorderColor.Name = "btnBorderColor";
            btnBorderColor.Size = new System.Drawing.Size(19, 18);
            btnBorderColor.Style = RoButton.Styles.Ellipse;
            btnBorderColor.TabIndex = 8;
            btnBorderColor.TemplateButton = null;
            btnBorderColor.TextAlignHorizontal = RoButton.AlignmentH.Center;
            btnBorderColor.TextAlignVertical = RoButton.AlignmentV.Center;
            btnBorderColor.TextOffset = new System.Drawing.Point(0, 0);
            btnBorderColor.Transparency = 255;
            btnBorderColor.UseGlobalProperties = false;
            btnBorderColor.UseVisualStyleBackColor = false;
            btnBorderColor.Click += btnBorderColor_Click;
            // 
            // lblBorderWidth
            // 
            lblBorderWidth.AutoSize = true;
            lblBorderWidth.Location = new System.Drawing.Point(15, 295);
            lblBorderWidth.Margin = new Padding(4, 0, 4, 0);
            lblBorderWidth.Name = "lblBorderWidth";
            lblBorderWidth.Size = new System.Drawing.Size(75, 15);
            lblBorderWidth.TabIndex = 98;
            lblBorderWidth.Text = "Border width";
            // 
            // numBorderWidth
            // 
            numBorderWidth.Location = new System.Drawing.Point(99, 293);
            numBorderWidth.Margin = new Padding(4, 3, 4, 3);
            numBorderWidth.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            numBorderWidth.Name = "numBorderWidth";
            numBorderWidth.Size = new System.Drawing.Size(51, 23);
            numBorderWidth.TabIndex = 7;
            numBorderWidth.TextAlign = HorizontalAlignment.Center;
            numBorderWidth.Value = new decimal(new int[] { 2, 0, 0, 0 });
            numBorderWidth.ValueChanged += numBorderWidth_ValueChanged;
            // 
            // lblTextOffset
            // 
            lblTextOffset.AutoSize = true;
            lblTextOffset.Location = new System.Drawing.Point(310, 45);
            lblTextOffset.Margin = new Padding(4, 0, 4, 0);
            lblTextOffset.Name = "lblTextOffset";
            lblTextOffset.Size = new System.Drawing.Size(61, 15);
            lblTextOffset.TabIndex = 100;
            lblTextOffset.Text = "Text offset";
            // 
            // btnMakeDefaultText
            // 
            btnMakeDefaultText.AutoSizeFont = false;
            btnMakeDefaultText.BackColor = System.Drawing.Color.FromArgb(200, 225, 230);
            btnMakeDefaultText.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            btnMakeDefaultText.BackImageScale = 100F;
            btnMakeDefaultText.BorderColor = System.Drawing.Color.DarkGray;
            btnMakeDefaultText.BorderWidth = 2;
            btnMakeDefaultText.CornerRadius = 9;
            btnMakeDefaultText.FocussedBackColor = System.Drawing.Color.PowderBlue;
            btnMakeDefaultText.FocussedBorderColor = System.Drawing.Color.DodgerBlue;
            btnMakeDefaultText.FocussedBorderWidth = 2;
            btnMakeDefaultText.ImageOffset = new System.Drawing.Point(0, 0);
            btnMakeDefaultText.Location = new System.Drawing.Point(38, 108);
            btnMakeDefaultText.Margin = new Padding(4, 3, 4, 3);
            btnMakeDefaultText.MouseOverBackColor = System.Drawing.Color.Lavender;
            btnMakeDefaultText.MouseOverBorderColor = System.Drawing.Color.DodgerBlue;
            btnMakeDefaultText.MouseOverBorderWidth = 2;
            btnMakeDefaultText.MouseOverForeColor = System.Drawing.Color.Black;
            btnMakeDefaultText.Name = "btnMakeDefaultText";
            btnMakeDefaultText.Size = new System.Drawing.Size(64, 22);
            btnMakeDefaultText.Style = RoButton.Styles.RoundedCorners;
            btnMakeDefaultText.TabIndex = 101;
            btnMakeDefaultText.TemplateButton = null;
            btnMakeDefaultText.Text = "Reset";
            btnMakeDefaultText.TextAlignHorizontal = RoButton.AlignmentH.Center;
            btnMakeDefaultText.TextAlignVertical = RoButton.AlignmentV.Center;
            btnMakeDefaultText.TextOffset = new System.Drawing.Point(0, 0);
            btnMakeDefaultText.Transparency = 255;
            btnMakeDefaultText.UseGlobalProperties = false;
            btnMakeDefaultText.UseVisualStyleBackColor = false;
            btnMakeDefaultText.MouseClick += btnMakeDefaultText_MouseClick;
            // 
            // MakeTextIconForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.Ivory;
            ClientSize = new System.Drawing.Size(387, 384);
            CollapsedHeight = 22;
            Controls.Add(btnMakeDefaultText);
            Controls.Add(lblTextOffset);
            Controls.Add(numBorderWidth);
            Controls.Add(lblBorderWidth);
            Controls.Add(btnBorderColor);
            Controls.Add(lblBorderColor);
            Controls.Add(btnFont);
            Controls.Add(lblOffsetY);
            Controls.Add(numOffsetY);
            Controls.Add(lblOffsetX);
            Controls.Add(numOffsetX);
            Controls.Add(lblcornerRadius);
            Controls.Add(numCornerRadius);
            Controls.Add(cmbStyle);
            Controls.Add(pxbPreview);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(lblFontSize);
            Controls.Add(numFontSize);
            Controls.Add(txbText);
            Controls.Add(lblText);
            Controls.Add(lblBackColor);
            Controls.Add(btnBackColor);
            Controls.Add(btnTextColor);
            Controls.Add(lblTextColor);
            Controls.Add(lblShape);
            DoubleBuffered = true;
            graphicsPath1.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            GraphPath = graphicsPath1;
            MainCanvasRectangle = new System.Drawing.Rectangle(2, 22, 383, 360);
            Margin = new Padding(4, 3, 4, 3);
            Name = "MakeTextIconForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TitlebarText = "Make a text icon";
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)numFontSize).EndInit();
            ((System.ComponentModel.ISupportInitialize)pxbPreview).EndInit();
            ((System.ComponentModel.ISupportInitialize)numCornerRadius).EndInit();
            ((System.ComponentModel.ISupportInitialize)numOffsetX).EndInit();
            ((System.ComponentModel.ISupportInitialize)numOffsetY).EndInit();
            ((System.ComponentModel.ISupportInitialize)numBorderWidth).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
