/*
 * Adds two picture-box buttons to a text box, and each click raises or lowers the shown number by
 * Step, within Minimum and Maximum. Value is the working value: setting it writes the text, and a
 * typed whole number becomes the new Value. The constructor fills the text from Value.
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
        public int Value { get { return val; } set { val = value; textBox1.Text = val.ToString(); } }
        private int val;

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
            if (int.TryParse(textBox1.Text, out int typed)) val = typed;
        }

        // Event
        private void pxbUp_Click(object sender, EventArgs e)
        {
            // For example, "5" with Step 1 becomes "6"; text that is no number steps from the last Value.
            Value = Math.Min(Maximum, Value + Step);
        }

        // Event
        private void pxbDown_Click(object sender, EventArgs e)
        {
            Value = Math.Max(Minimum, Value - Step);
        }
    }
}
