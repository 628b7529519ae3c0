/*
 * Shows a short note in a small borderless RoForm that stays on top, takes no focus and closes
 * itself when its timer runs out. Display shows the note and returns at once, so the caller goes
 * on while the note is up. One note is open at a time: a new note closes the one before, and
 * CloseNote closes it early. The note colours are the ones InfoBox holds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace QuaneLio
{
    public class Note : RoForm
    {
        /// <summary>
        /// Read from InfoBox on every use, so a colour changed there is the one notes show.
        /// </summary>
        public static Color ColorGreen => InfoBox.NoteGreen;
        public static Color ColorYellow => InfoBox.NoteYellow;
        public static Color ColorOrange => InfoBox.NoteOrange;
        public static Color ColorRed => InfoBox.NoteRed;
        public static Color ColorInfo => InfoBox.NoteInfo;

        /// <summary>
        /// The note on screen, or null when none is open.
        /// </summary>
        private static Note openNote;

        /// <summary>
        /// Space between the text and the edge of the note.
        /// </summary>
        private const int textMargin = 12;

        private readonly string noteText;
        private readonly Font noteFont;
        private readonly Timer closeTimer;

        private Note(string p_text, int p_milliseconds, Font p_font, Color p_color)
        {
            noteText = p_text;
            noteFont = p_font ?? SystemFonts.MessageBoxFont;

            ShowTitlebar = false;
            Resizeable = false;
            TopMost = true;
            ShowInTaskbar = false;
            BackColor = p_color;
            BorderWidth = 1;

            Size textSize = TextRenderer.MeasureText(noteText, noteFont);
            Size = new Size(textSize.Width + 2 * textMargin, textSize.Height + 2 * textMargin);

            closeTimer = new Timer();
            closeTimer.Interval = p_milliseconds;
            closeTimer.Tick += closeTimer_Tick;
        }

        /// <summary>
        /// The note is shown without taking the focus from the window the user works in.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        public static void Display(string p_text, int p_milliseconds)
        {
            ShowNote(new Note(p_text, p_milliseconds, null, ColorInfo), null);
        }

        public static void Display(string p_text, int p_milliseconds, Color p_color)
        {
            ShowNote(new Note(p_text, p_milliseconds, null, p_color), null);
        }

        public static void Display(string p_text, int p_milliseconds, Point p_location)
        {
            ShowNote(new Note(p_text, p_milliseconds, null, ColorInfo), p_location);
        }

        public static void Display(string p_text, int p_milliseconds, Point p_location, Color p_color)
        {
            ShowNote(new Note(p_text, p_milliseconds, null, p_color), p_location);
        }

        public static void Display(string p_text, int p_milliseconds, Font p_font, Color p_color)
        {
            ShowNote(new Note(p_text, p_milliseconds, p_font, p_color), null);
        }

        /// <summary>
        /// Closes the open note, if there is one.
        /// </summary>
        public static void CloseNote()
        {
            if (openNote != null)
            {
                openNote.Close();
            }
        }

        /// <summary>
        /// Places the note at p_location (its top-left corner), or, without one, just below and
        /// right of the mouse pointer, moved in where it would reach past the working area.
        /// Shows it at once and starts its timer.
        /// </summary>
        private static void ShowNote(Note p_note, Point? p_location)
        {
            CloseNote();

            if (p_location.HasValue)
            {
                p_note.Location = p_location.Value;
            }
            else
            {
                Point cursor = Cursor.Position;
                Rectangle area = Screen.FromPoint(cursor).WorkingArea;
                int x = Math.Max(area.Left, Math.Min(cursor.X + 12, area.Right - p_note.Width));
                int y = Math.Max(area.Top, Math.Min(cursor.Y + 12, area.Bottom - p_note.Height));
                p_note.Location = new Point(x, y);
            }

            openNote = p_note;
            p_note.Show();
            // Paint now: the caller may keep the UI thread busy while the note is up.
            p_note.Refresh();
            p_note.closeTimer.Start();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, noteText, noteFont, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            closeTimer.Stop();
            closeTimer.Dispose();
            if (openNote == this)
            {
                openNote = null;
            }
            base.OnFormClosed(e);
        }
    }
}
