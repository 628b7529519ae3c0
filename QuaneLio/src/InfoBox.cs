/*
 * Offers one-call wrappers that build a MessageForm from a message, title, button captions and
 * results, default button, location or timeout, show it modally and hand back the DialogResult it
 * returns. Each overload only forwards its arguments to the matching MessageForm constructor, so
 * timing and button handling lie entirely in that class. The Note colours are shared public
 * fields.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuaneLio {
	public static class InfoBox {
		/// <summary>
		/// These are public static fields rather than constants, so any code can reassign them and
		/// every later reader sees the change.
		/// </summary>
		public static Color NoteGreen = Color.GreenYellow;
		public static Color NoteYellow = Color.Yellow;
		public static Color NoteOrange = Color.Orange;
		public static Color NoteRed = Color.OrangeRed;
		public static Color NoteInfo = Color.PaleTurquoise;

		/// <summary>
		/// ShowDialog blocks until the form closes, and its result is returned unchanged.
		/// </summary>
		public static DialogResult Display(string p_message) {
			return new MessageForm(p_message).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title) {
			return new MessageForm(p_message, p_title).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, Point p_location) {
			return new MessageForm(p_message, p_title, p_location).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, int p_timeout) {
			return new MessageForm(p_message, p_title, p_timeout).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, Point p_location, int p_timeout) {
			return new MessageForm(p_message, p_title, p_location, p_timeout).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, string p_button1Text) {
			return new MessageForm(p_message, p_title, p_button1Text).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, string p_button1Text, DialogResult p_button1Result) {
			return new MessageForm(p_message, p_title, p_button1Text, p_button1Result).ShowDialog();
		}

		/// <summary>
		/// p_defaultButton is an int passed through as given, and MessageForm decides its meaning
		/// and accepted range.
		/// </summary>
		public static DialogResult Display(string p_message, string p_title, string p_button1Text, string p_button2Text, int p_defaultButton) {
			return new MessageForm(p_message, p_title, p_button1Text, p_button2Text, p_defaultButton).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, string p_button1Text, string p_button2Text, int p_defaultButton, int p_timeout) {
			return new MessageForm(p_message, p_title, p_button1Text, p_button2Text, p_defaultButton, p_timeout).ShowDialog();
		}

		/// <summary>
		/// Here each button carries its own DialogResult, while the overloads that take only
		/// captions leave the results to MessageForm.
		/// </summary>
		public static DialogResult Display(string p_message, string p_title, string p_button1Text, DialogResult p_button1Result, string p_button2Text, DialogResult p_button2Result, int p_defaultButton) {
			return new MessageForm(p_message, p_title, p_button1Text, p_button1Result, p_button2Text, p_button2Result, p_defaultButton).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, string p_button1Text, DialogResult p_button1Result, string p_button2Text, DialogResult p_button2Result, int p_defaultButton, Point p_location) {
			return new MessageForm(p_message, p_title, p_button1Text, p_button1Result, p_button2Text, p_button2Result, p_defaultButton, p_location).ShowDialog();
		}

		/// <summary>
		/// The three-button forms forward in the same way, with a third caption and, in the next
		/// overload, a third result.
		/// </summary>
		public static DialogResult Display(string p_message, string p_title, string p_button1Text, string p_button2Text, string p_button3Text, int p_defaultButton) {
			return new MessageForm(p_message, p_title, p_button1Text, p_button2Text, p_button3Text, p_defaultButton).ShowDialog();
		}

		public static DialogResult Display(string p_message, string p_title, string p_button1Text, DialogResult p_button1Result, string p_button2Text, DialogResult p_button2Result, string p_button3Text, DialogResult p_button3Result, int p_defaultButton) {
			return new MessageForm(p_message, p_title, p_button1Text, p_button1Result, p_button2Text, p_button2Result, p_button3Text, p_button3Result, p_defaultButton).ShowDialog();
		}
	}
}
