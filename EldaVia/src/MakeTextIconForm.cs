/*
 * Edits the text icon of a link in a dialog and shows a live preview. The constructor reads the
 * link's serialized TextIconProps into CurrentIconProps and loads them into the controls. After
 * that, each control handler writes its value into CurrentIconProps, and usually into a matching
 * field too, then calls PaintIcon to redraw the preview. PaintIcon takes its colours from the
 * swatch buttons and its font, offsets and radius from the fields, so the controls and fields must
 * stay in step with CurrentIconProps. Save serializes CurrentIconProps back onto the link, and the
 * static MakeIconBitmap draws the same kind of icon at 64 pixels from a props object alone.
 */
using System.Drawing.Drawing2D;

namespace EldaVia
{
    public partial class MakeTextIconForm : QuaneLio.RoForm
    {
        public Icon ResultIcon;
        public Bitmap ResultBitmap { get; set; }

        /// <summary>
        /// The props being edited. Handlers write to it as controls change, and btnSave_Click
        /// serializes it onto the link.
        /// </summary>
        public TextIconProps CurrentIconProps { get; set; }
        /// <summary>
        /// Holds the serialized form of CurrentIconProps once Save has been clicked.
        /// </summary>
        public string CurrentIconPropsString { get; set; }

        /// <summary>
        /// Edge length in pixels of the preview bitmap and ResultBitmap. It also sets the upper
        /// bounds of the corner radius and font size controls.
        /// </summary>
        private int IconSize;
        private int IconCornerRadius = 5;
        private int IconBorderWidth ;
        private Color IconBackColor = Color.Blue;
        private Color IconBorderColor = Color.DarkBlue;
        private IconStyles CurrentStyle;
        private string IconText = "";
        private int IconTextOffsetX;
        private int IconTextOffsetY;
        private Font textFont = new Font(FontFamily.GenericSansSerif, 12);
        private decimal textFontSize;
        private GraphicsPath IconPath = new GraphicsPath();


        /// <summary>
        /// The link being edited. Its LinkType picks the default colours, and Save writes the
        /// serialized props back to its TextIconProps.
        /// </summary>
        internal Link currentLink;

        public MakeTextIconForm(Link p_link, int p_iconsize, string p_text)
        {
            InitializeComponent();

            currentLink = p_link;
            IconSize = p_iconsize;
            IconText = p_text;

            // set slider maximums based on icon size
            this.numCornerRadius.Maximum = IconSize/2;
            this.numFontSize.Maximum = IconSize-4;

            // SetInitialValues sets control values, which fires their ValueChanged handlers. Those
            // handlers write to CurrentIconProps, so it must be assigned before SetInitialValues
            // runs.
            this.CurrentIconProps = TextIconProps.DeserializeTextIconProps(p_link.TextIconProps);
            MakeDefaultTextIconProps(IconText);
            SetInitialValues();
            SetControlsState();
            PaintIcon();
        }


        /// <summary>Set visible and enabled states of controls as necessary prior to show</summary>
        private void SetControlsState()
        {
            lblcornerRadius.Visible = cmbStyle.SelectedIndex == (int)IconStyles.RoundedCorners;
            numCornerRadius.Visible = cmbStyle.SelectedIndex == (int)IconStyles.RoundedCorners;
            lblBorderColor.Visible = numBorderWidth.Value > 0;
            btnBorderColor.Visible = numBorderWidth.Value > 0;
        }


        /// <summary>Make default IconProps</summary>
        public TextIconProps MakeDefaultTextIconProps(string p_text)
        {
            TextIconProps vThisIconProps = new TextIconProps();
            vThisIconProps.IconText = p_text.Trim();
            // LinkType values 1 to 4 each pick a background and text colour. Any other value
            // leaves whatever colours a new TextIconProps already carries.
            switch (currentLink.LinkType)
            {
                case 1:
                    vThisIconProps.BackgroundColor = Color.LightGreen;
                    vThisIconProps.TextColor = Color.Black;
                    break;
                case 2:
                    vThisIconProps.BackgroundColor = Color.Blue;
                    vThisIconProps.TextColor = Color.White;
                    break;
                case 3:
                    vThisIconProps.BackgroundColor = Color.Red;
                    vThisIconProps.TextColor = Color.White;
                    break;
                case 4:
                    vThisIconProps.BackgroundColor = Color.Black;
                    vThisIconProps.TextColor = Color.White;
                    break;
            }
            vThisIconProps.BorderColor = Color.Gray;
            vThisIconProps.BorderWidth = 2;
            vThisIconProps.TextOffsetX = 0;
            vThisIconProps.TextOffsetY = 0;
            vThisIconProps.TextFontSize = 12;
            // Keeps the family and style of the font the new object already carries and only
            // changes its size to 12.
            vThisIconProps.TextFont = new Font(vThisIconProps.TextFont.FontFamily, (float)vThisIconProps.TextFontSize, vThisIconProps.TextFont.Style);

            vThisIconProps.Style = IconStyles.Square;
            vThisIconProps.CornerRadius = 0;

            return vThisIconProps;
        }


        /// <summary>Make an icon bitmap</summary>
        public static Bitmap MakeIconBitmap(TextIconProps p_props)
        {
            // Always draws at 64 pixels, whatever the preview size. It uses only p_props, so the
            // result does not depend on any form state.
            int BitmapSize = 64;
            Bitmap vResultBitmap = new Bitmap(BitmapSize, BitmapSize);
            Graphics graph = Graphics.FromImage(vResultBitmap);

            Brush BackBrush = new SolidBrush(p_props.BackgroundColor);
            Brush TextBrush = new SolidBrush(p_props.TextColor);
            Pen BorderPen = new Pen(new SolidBrush(p_props.BorderColor), p_props.BorderWidth);
            // Inset alignment keeps the whole border stroke inside the shape, so a wide border is
            // not clipped at the bitmap edge.
            BorderPen.Alignment = PenAlignment.Inset;

            Rectangle BitmapRect = new Rectangle(0, 0, BitmapSize, BitmapSize);

            Size textSize = TextRenderer.MeasureText(p_props.IconText, p_props.TextFont, new Size(0, 0), TextFormatFlags.NoClipping);
            // Centres the measured text box in the bitmap, then shifts it by the offsets. For
            // example, text measuring 30x20 on 64 pixels with offsets 0,0 lands at (17,22).
            Point TextPosition = new Point(p_props.TextOffsetX + ((BitmapRect.Left + ((BitmapRect.Width - textSize.Width) / 2))), p_props.TextOffsetY + ((BitmapRect.Top + ((BitmapRect.Height - textSize.Height) / 2))));
            Rectangle TextRect = new Rectangle(TextPosition, textSize);

            switch (p_props.Style)
            {
                case IconStyles.Square:
                    graph.FillRectangle(BackBrush, BitmapRect);
                    if (p_props.BorderWidth > 0)
                    {
                        graph.DrawRectangle(BorderPen, BitmapRect);
                    }
                    break;
                case IconStyles.Circle:
                    graph.FillEllipse(BackBrush, BitmapRect);
                    if (p_props.BorderWidth > 0)
                    {
                        graph.DrawEllipse(BorderPen, BitmapRect);
                    }
                    break;
                case IconStyles.RoundedCorners:
                    graph.FillPath(BackBrush, GetRoundedCornersPath(0, 0, BitmapSize, BitmapSize, p_props.CornerRadius));
                    if (p_props.BorderWidth > 0)
                    {
                        graph.DrawPath(BorderPen, GetRoundedCornersPath(0, 0, BitmapSize, BitmapSize, p_props.CornerRadius));
                    }
                    break;
            }
            // Centring inside TextRect, which is already sized to the measured text, keeps the
            // position worked out above.
            StringFormat DrawFormat = new StringFormat();
            DrawFormat.Alignment = StringAlignment.Center;
            DrawFormat.LineAlignment = StringAlignment.Center;
            graph.DrawString(p_props.IconText, p_props.TextFont, TextBrush, TextRect, DrawFormat);

            return vResultBitmap;
        }


        /// <summary>Set the control initial values based on current link</summary>
        private void SetInitialValues()
        {
            // text
            txbText.Text = CurrentIconProps.IconText;

            // style
            CurrentStyle = CurrentIconProps.Style;
            // Relies on the IconStyles values matching the item order Square, Circle, Rounded
            // corners (0, 1, 2).
            cmbStyle.SelectedItem = cmbStyle.Items[(int)CurrentStyle];
            cmbStyle.Refresh();

            // corner radius
            IconCornerRadius = CurrentIconProps.CornerRadius;
            numCornerRadius.Value = IconCornerRadius;

            // back color
            btnBackColor.BackColor = CurrentIconProps.BackgroundColor;
            btnTextColor.BackColor = CurrentIconProps.TextColor;
            // Font
            textFont = CurrentIconProps.TextFont;
            btnFont.Text = "Font: " + textFont.Name;

            // The font size is read from the font itself, not from TextFontSize, so the number box
            // matches the font actually drawn.
            textFontSize = (decimal)CurrentIconProps.TextFont.Size;
            numFontSize.Value = textFontSize;
            
            // text offset
            IconTextOffsetX = CurrentIconProps.TextOffsetX;
            numOffsetX.Value = IconTextOffsetX;
            IconTextOffsetY = CurrentIconProps.TextOffsetY;
            numOffsetY.Value = IconTextOffsetY;

            btnBorderColor.BackColor = CurrentIconProps.BorderColor;
            numBorderWidth.Value = CurrentIconProps.BorderWidth;
        }


        /// <summary>Handle click on Back Colour button</summary>
        private void btnBackColor_Click(object sender, EventArgs e)
        {
            // Starts the picker at the current swatch colour. Nothing changes unless the dialog
            // returns OK.
            QuaneLio.RoColourPicker vFrmColourPicker = new QuaneLio.RoColourPicker(btnBackColor.BackColor, false, false);
            if (vFrmColourPicker.ShowDialog() == DialogResult.OK)
            {
                btnBackColor.BackColor = vFrmColourPicker.NewFinalColor;
                this.CurrentIconProps.BackgroundColor = vFrmColourPicker.NewFinalColor;
                PaintIcon();
                btnSave.Focus();
            }
        }


        /// <summary>Handle click on Back Colour label</summary>
        private void lblBackColor_Click(object sender, EventArgs e)
        {
            // Lets a click on the label open the same picker as the swatch.
            btnBackColor_Click(null, null);
        }


        /// <summary>Handle click on Text Colour button</summary>
        private void btnTextColor_Click(object sender, EventArgs e)
        {
            QuaneLio.RoColourPicker vFrmColourPicker = new QuaneLio.RoColourPicker(btnTextColor.BackColor, false, false);
            if (vFrmColourPicker.ShowDialog() == DialogResult.OK)
            {
                btnTextColor.BackColor = vFrmColourPicker.NewFinalColor;
                this.CurrentIconProps.TextColor = vFrmColourPicker.NewFinalColor;
                PaintIcon();
                btnSave.Focus();
            }
        }


        /// <summary>Handle click on Text Colour label</summary>
        private void lblTextColor_Click(object sender, EventArgs e)
        {
            btnTextColor_Click(null, null);
        }


        /// <summary>Paint the icom</summary>
        private void PaintIcon()
        {
            // prep after change
            // prepare canvas
            Color vBackColour = btnBackColor.BackColor;
            Color vTextColour = btnTextColor.BackColor;

            // This bitmap becomes the preview's BackgroundImage, so it is not disposed here.
            Bitmap vResultBitmap = new Bitmap(IconSize, IconSize);
            using Graphics graph = Graphics.FromImage(vResultBitmap);

            using Brush BackBrush = new SolidBrush(vBackColour);
            using Brush TextBrush = new SolidBrush(vTextColour);
            using Pen BorderPen = new Pen(btnBorderColor.BackColor, CurrentIconProps.BorderWidth);
            BorderPen.Alignment = PenAlignment.Inset;

            Rectangle BitmapRect = new Rectangle(0, 0, IconSize, IconSize);

            Size textSize = TextRenderer.MeasureText(txbText.Text, textFont, new Size(0, 0), TextFormatFlags.NoClipping);
            Point TextPosition = new Point(IconTextOffsetX+((BitmapRect.Left + ((BitmapRect.Width - textSize.Width) / 2))), IconTextOffsetY + ((BitmapRect.Top + ((BitmapRect.Height - textSize.Height) / 2))));
            Rectangle TextRect = new Rectangle(TextPosition, textSize);
            
            switch (this.CurrentIconProps.Style)
            {
                case IconStyles.Square:
                    graph.FillRectangle(BackBrush, BitmapRect);
                    if (this.CurrentIconProps.BorderWidth > 0)
                    {
                        graph.DrawRectangle(BorderPen, BitmapRect);
                    }

                    break;
                case IconStyles.Circle:
                    graph.FillEllipse(BackBrush, BitmapRect);
                    if (this.CurrentIconProps.BorderWidth > 0)
                    {
                        graph.DrawEllipse(BorderPen, BitmapRect);
                    }
                    break;
                case IconStyles.RoundedCorners:
                    graph.FillPath(BackBrush, GetRoundedCornersPath(0, 0, IconSize, IconSize, IconCornerRadius));
                    if (this.CurrentIconProps.BorderWidth > 0)
                    {
                        graph.DrawPath(BorderPen, GetRoundedCornersPath(0, 0, IconSize, IconSize, IconCornerRadius));
                    }
                    break;
            }
            using StringFormat DrawFormat = new StringFormat();
            DrawFormat.Alignment = StringAlignment.Center;
            DrawFormat.LineAlignment = StringAlignment.Center;
            graph.DrawString(txbText.Text, textFont, TextBrush, TextRect, DrawFormat);

            // Disposes the previous preview image and ResultBitmap before replacing them, so
            // repeated repaints do not keep old bitmaps alive.
            pxbPreview.BackgroundImage?.Dispose();
            pxbPreview.BackgroundImage = vResultBitmap;
            this.ResultBitmap?.Dispose();
            // ResultBitmap is a separate copy, so disposing the preview image on the next repaint
            // leaves it intact.
            this.ResultBitmap = new Bitmap(vResultBitmap, new Size(IconSize, IconSize));
        }


        /// <summary>Handle a TextBox  text change</summary>
        private void txbText_TextChanged(object sender, EventArgs e)
        {
            // Writing the cleaned text back raises TextChanged again only when it differs, so the
            // handler re-enters once per change until the text stays the same.
            txbText.Text = General.CleanText(txbText.Text);
            this.CurrentIconProps.IconText = txbText.Text;
            PaintIcon();
        }


        /// <summary>Handle a TextBox KeyUp event</summary>
        private void txbText_KeyUp(object sender, KeyEventArgs e)
        {
            this.CurrentIconProps.IconText = txbText.Text;
            PaintIcon();
            // Also refreshes control visibility, which text edits do not trigger otherwise.
            SetControlsState();
        }


        /// <summary>Handle a change in Font size</summary>
        private void numFontSize_ValueChanged(object sender, EventArgs e)
        {
            textFontSize = this.numFontSize.Value;
            // Builds a new Font because a Font's size cannot be changed. Family and style carry
            // over.
            textFont = new Font(textFont.FontFamily, (float)textFontSize, textFont.Style);
            this.CurrentIconProps.TextFont = textFont;
            PaintIcon();
        }


        /// <summary>Handle a change in the style of shape</summary>
        private void cmbStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // fall back to rounded corners when nothing is selected
            if (cmbStyle.SelectedIndex == -1)
            {
                cmbStyle.SelectedIndex = (int)IconStyles.RoundedCorners;
            }

            CurrentStyle = (IconStyles)cmbStyle.SelectedIndex;
            this.CurrentIconProps.Style = (IconStyles)cmbStyle.SelectedIndex;
            SetControlsState();

            PaintIcon();
        }


        /// <summary>Make a graphics path to create a ruonded corners to rectange</summary>
        private static GraphicsPath GetRoundedCornersPath(int p_x, int p_y, int p_width, int p_height, int p_cornerRadius)
        {
            // Each corner is a quarter arc in a 2r by 2r box, going clockwise from the top-left at
            // 180 degrees. Straight lines join the arcs. For example, 64x64 with r=8 puts the
            // top-left arc in (0,0,16,16), the top edge from (8,0) to (56,0) and the top-right arc
            // in (48,0,16,16). Both callers pass an origin of 0,0.
            GraphicsPath returnPath = new GraphicsPath();
            returnPath.AddArc(p_x, p_y, 2 * p_cornerRadius, 2 * p_cornerRadius, 180, 90);    // top left
            returnPath.AddLine(p_x + p_cornerRadius, p_y, p_width - p_cornerRadius, p_y);
            returnPath.AddArc(p_x + p_width - (2 * p_cornerRadius), p_y, 2 * p_cornerRadius, 2 * p_cornerRadius, 270, 90);  //top right
            returnPath.AddLine(p_x + p_width, p_y + p_cornerRadius, p_width, p_y + p_height - p_cornerRadius);
            returnPath.AddArc(p_x + p_width - (2 * p_cornerRadius), p_y + p_height - (2 * p_cornerRadius), 2 * p_cornerRadius, 2 * p_cornerRadius, 0, 90); // bottom right
            returnPath.AddLine(p_x + p_width - p_cornerRadius, p_y + p_height, p_x + p_cornerRadius, p_y + p_height);
            returnPath.AddArc(p_x, p_y + p_height - (2 * p_cornerRadius), 2 * p_cornerRadius, 2 * p_cornerRadius, 90, 90); // bottom left
            returnPath.AddLine(p_x, p_y + p_height - p_cornerRadius, p_x, p_y + p_cornerRadius);
            returnPath.CloseFigure();

            return returnPath;
        }


        /// <summary>Handle a change in corner radius</summary>
        private void numCornerRadius_ValueChanged(object sender, EventArgs e)
        {
            // Both the field, which PaintIcon reads, and the props, which Save serializes, get the
            // new radius.
            IconCornerRadius = (int)numCornerRadius.Value;
            this.CurrentIconProps.CornerRadius = (int)numCornerRadius.Value;
            SetControlsState();
            PaintIcon();
        }

        private void numOffsetX_ValueChanged(object sender, EventArgs e)
        {
            // The offset moves the centred text by this many pixels, and the designer limits it to
            // -20..32.
            IconTextOffsetX = (int)numOffsetX.Value;
            this.CurrentIconProps.TextOffsetX = (int)numOffsetX.Value;
            PaintIcon();
        }

        private void numOffsetY_ValueChanged(object sender, EventArgs e)
        {
            IconTextOffsetY = (int)numOffsetY.Value;
            this.CurrentIconProps.TextOffsetY = (int)numOffsetY.Value;
            PaintIcon();
        }


        /// <summary>Handle a Font button click</summary>
        private void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog fontDialog = new FontDialog();
            // The dialog opens on the current font. Its result is not checked, so closing it
            // rebuilds the font from whatever the dialog then holds.
            fontDialog.Font = textFont;
            // Ask the user to choose a font.
            fontDialog.ShowEffects = false;
            fontDialog.ShowDialog();
            // Clamps the chosen size into the number box range. For example, choosing 72 with
            // IconSize 32 gives 28, and choosing 5 gives the minimum of 7.
            textFont = new Font(fontDialog.Font.FontFamily, (float)Math.Max(numFontSize.Minimum, Math.Min((decimal)fontDialog.Font.Size, numFontSize.Maximum)), fontDialog.Font.Style);
            // Setting the value fires numFontSize_ValueChanged only when the size changed. The
            // explicit PaintIcon below covers the case where it did not.
            numFontSize.Value = (decimal)textFont.Size;
            btnFont.Text = "Font: " + textFont.Name;
            this.CurrentIconProps.TextFont = textFont;
            PaintIcon();
        }


        /// <summary>Handle the Save button click</summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The designer gives this button a DialogResult of OK, so the caller sees OK after the
            // link has been updated.
            CurrentIconPropsString = TextIconProps.SerializeTextIconProps(CurrentIconProps);
            currentLink.TextIconProps = CurrentIconPropsString;
            this.Close();
        }


        /// <summary>Handle the click on the Border colour control</summary>
        private void btnBorderColor_Click(object sender, EventArgs e)
        {
            // Starts the picker at the current border colour and then moves focus to Save after a
            // change, as the other colour pickers do.
            QuaneLio.RoColourPicker vFrmColourPicker = new QuaneLio.RoColourPicker(btnBorderColor.BackColor, false, false);
            if (vFrmColourPicker.ShowDialog() == DialogResult.OK)
            {
                btnBorderColor.BackColor = vFrmColourPicker.NewFinalColor;
                this.CurrentIconProps.BorderColor = vFrmColourPicker.NewFinalColor;
                PaintIcon();
                btnSave.Focus();
            }
        }


        /// <summary>Handle the Border width change</summary>
        private void numBorderWidth_ValueChanged(object sender, EventArgs e)
        {
            // Only the props hold the border width. PaintIcon reads it from there, and
            // SetControlsState hides the border colour controls when it is 0.
            this.CurrentIconProps.BorderWidth = (int)numBorderWidth.Value;
            SetControlsState();
            PaintIcon();
        }

        private void btnMakeDefaultText_MouseClick(object sender, MouseEventArgs e)
        {
            // Rebuilds the text from the text given to the constructor, not from the current box
            // contents. Assigning it raises TextChanged when the text differs, which updates the
            // props.
            txbText.Text = ManageLinks.MakeFittingIconText(IconText);
            PaintIcon();
        }
    }
}
