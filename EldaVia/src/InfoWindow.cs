/*
 * Builds a small fixed-size message dialog on top of RoForm and centres it on the screen. The
 * message label fills the client area above a bottom-docked OK button, and the button is also the
 * form's accept button.
 */
namespace EldaVia
{
    /// <summary>
    /// A window that shows a message, aligned as asked, with an OK button.
    /// </summary>
    public class InfoWindow : QuaneLio.RoForm
    {
        public InfoWindow(string p_message, string p_title, StringAlignment p_align)
        {
            Text = p_title;
            TitlebarText = p_title;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(360, 220);
            // The top padding adds the base form's TitlebarHeight, so the docked controls start
            // below that title bar instead of under it.
            Padding = new Padding(6, TitlebarHeight + 4, 6, 6);

            var btnOK = new RoButton { Text = "OK", Dock = DockStyle.Bottom, Height = 32, DialogResult = DialogResult.OK };
            var lblMessage = new Label
            {
                Text = p_message,
                Dock = DockStyle.Fill,
                TextAlign = p_align switch
                {
                    StringAlignment.Near => ContentAlignment.MiddleLeft,
                    StringAlignment.Far => ContentAlignment.MiddleRight,
                    _ => ContentAlignment.MiddleCenter,
                },
            };
            // WinForms docks controls from the end of the collection backwards, so the button
            // (added last) takes the bottom strip first and the Fill label gets the rest; swapping
            // the two Add calls would let the label cover the button.
            Controls.Add(lblMessage);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
        }
    } // end of class InfoWindow
}
