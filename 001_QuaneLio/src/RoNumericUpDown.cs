/*
 * Adds two picture-box buttons to a text box, and each click raises or lowers the shown number by
 * Step. The text itself is the working value: each click parses it, applies Step and writes the
 * result back. The constructor fills the text from Value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QuaneLio
{
    public partial class RoNumericUpDown : UserControl
    {
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Value of the textbox")]
        [Category("Default")]
        public int Value { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Minimum value of the textbox")]
        [Category("Default")]
        public int Minimum { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Step of the textbox value")]
        [Category("Default")]
        public int Step { get; set; } = 1;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Maximum value of the textbox")]
        [Category("Default")]
        public int Maximum { get; set; } = 100;

        // Constructor
        public RoNumericUpDown()
        {
            InitializeComponent();
            // This runs before a caller can set any property, so the box starts with Value's
            // default of 0.
            this.textBox1.Text = this.Value.ToString();
        }

        // Event
        private void TextBox1_TextChanged(object sender, EventArgs e)
        {

        }

        // Event
        private void pxbUp_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 throws FormatException when the text is not an integer; for example,
            // "5" with Step 1 becomes "6".
            textBox1.Text = (Convert.ToInt32(textBox1.Text) + Step).ToString();
        }

        // Event
        private void pxbDown_Click(object sender, EventArgs e)
        {
            textBox1.Text = (Convert.ToInt32(textBox1.Text) - Step).ToString();
        }
    }
}
