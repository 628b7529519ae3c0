/*
 * A small colour dialog on a RoForm. It shows the rainbow bar that ColorBar.MakeColorBar draws,
 * with the black-to-white strip when asked, and a swatch of the colour chosen so far. Clicking
 * the bar takes the bar bitmap's pixel colour at that point. OK closes with DialogResult.OK and
 * the picked colour in NewFinalColor; Cancel, or closing any other way, puts NewFinalColor back
 * to the start colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneLio
{
    public class RoColourPicker : RoForm
    {
        /// <summary>
        /// The start colour until a colour is picked; after a close other than OK, the start
        /// colour again.
        /// </summary>
        public Color NewFinalColor { get; set; }

        private readonly Color startColor;
        /// <summary>
        /// When set, a click on the bar closes the dialog with OK at once.
        /// </summary>
        private readonly bool closeOnPick;
        private readonly Bitmap colorBar;

        private PictureBox pxbColorBar;
        private Label lblColor;
        private RoButton btnOK;
        private RoButton btnCancel;

        /// <param name="p_startColor">Colour shown first and kept when the dialog is cancelled</param>
        /// <param name="p_grayScale">Adds the black-to-white strip to the lower quarter of the bar</param>
        /// <param name="p_closeOnPick">A click on the bar picks the colour and closes with OK</param>
        public RoColourPicker(Color p_startColor, bool p_grayScale, bool p_closeOnPick)
        {
            startColor = p_startColor;
            NewFinalColor = p_startColor;
            closeOnPick = p_closeOnPick;
            colorBar = ColorBar.MakeColorBar(300, 60, p_grayScale);

            TitlebarText = "Pick a colour";
            Resizeable = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 142);

            pxbColorBar = new PictureBox();
            pxbColorBar.Image = colorBar;
            pxbColorBar.SizeMode = PictureBoxSizeMode.Normal;
            pxbColorBar.Location = new Point(10, TitlebarHeight + 10);
            pxbColorBar.Size = colorBar.Size;
            pxbColorBar.Cursor = Cursors.Cross;
            pxbColorBar.MouseClick += pxbColorBar_MouseClick;

            lblColor = new Label();
            lblColor.BackColor = p_startColor;
            lblColor.BorderStyle = BorderStyle.FixedSingle;
            lblColor.Location = new Point(10, pxbColorBar.Bottom + 10);
            lblColor.Size = new Size(60, 28);

            btnCancel = MakeButton("Cancel", DialogResult.Cancel, new Point(150, pxbColorBar.Bottom + 10));
            btnOK = MakeButton("OK", DialogResult.OK, new Point(235, pxbColorBar.Bottom + 10));

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.Add(pxbColorBar);
            Controls.Add(lblColor);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
        }

        private static RoButton MakeButton(string p_text, DialogResult p_result, Point p_location)
        {
            var button = new RoButton();
            button.Text = p_text;
            button.Style = RoButton.Styles.RoundedCorners;
            button.BackColor = Color.FromArgb(200, 225, 230);
            button.BorderColor = Color.DarkGray;
            button.BorderWidth = 1;
            button.DialogResult = p_result;
            button.Location = p_location;
            button.Size = new Size(75, 28);
            return button;
        }

        /// <summary>
        /// Takes the colour of the bar bitmap's pixel at p_point (bar coordinates) as the new
        /// colour and shows it in the swatch.
        /// </summary>
        public void PickColorAt(Point p_point)
        {
            NewFinalColor = colorBar.GetPixel(p_point.X, p_point.Y);
            lblColor.BackColor = NewFinalColor;
            if (closeOnPick)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void pxbColorBar_MouseClick(object sender, MouseEventArgs e)
        {
            PickColorAt(e.Location);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                NewFinalColor = startColor;
            }
            base.OnFormClosing(e);
        }
    }
}
