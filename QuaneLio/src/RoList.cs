/*
 * Configures a DataGridView as a simple list with four fixed columns in the order checkbox, text,
 * id, tag, of which only the checkbox and text are shown. MakeDgvRow builds standalone rows whose
 * cells follow that same positional order, so the rows it returns line up with the grid's columns
 * when added.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ListView;

namespace QuaneLio
{
    public class RoList : DataGridView
    {
        /// <summary>
        /// Internal fields holding the four columns; their position in Columns is fixed by the
        /// AddRange call in the constructor.
        /// </summary>
        internal DataGridViewCheckBoxColumn checkbox;
        internal DataGridViewTextBoxColumn text;
        internal DataGridViewTextBoxColumn id;
        internal DataGridViewTextBoxColumn tag;

        #region Properties

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("BackColor when the checkbox of a row is checked")]
        [Category("Appearance")]
        public Color CheckedBackColor { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ForeColor when the checkbox of a row is checked")]
        [Category("Appearance")]
        public Color CheckedForeColor { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("text Font when the checkbox of a row is checked")]
        [Category("Appearance")]
        public Font CheckedFont { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Show a checkbox")]
        [Category("Appearance")]
        public bool ShowCheckBox { get; set; }

        #endregion

        public RoList()
        {
            // Starts from an empty column set so the four columns below are the only ones and sit
            // at indexes 0 to 3.
            Columns.Clear();

            checkbox = new DataGridViewCheckBoxColumn();
            text = new DataGridViewTextBoxColumn();
            id = new DataGridViewTextBoxColumn();
            tag = new DataGridViewTextBoxColumn();

            Columns.AddRange(new DataGridViewColumn[] {
                checkbox, text, id, tag
            });

            checkbox.HeaderText = "checkbox";
            checkbox.Name = "checkbox";
            checkbox.Width = 24;
            // Text fills whatever width remains after the 24-pixel checkbox column; id and tag are
            // hidden and only carry data.
            text.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            text.HeaderText = "text";
            text.Name = "text";
            id.HeaderText = "id";
            id.Name = "id";
            id.Width = 10;
            id.Visible = false;
            tag.HeaderText = "tag";
            tag.Name = "tag";
            tag.Visible = false;
            RowHeadersVisible = false;
            ColumnHeadersVisible = false;
            // Rows can only be added or removed from code, and both header areas are hidden.
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            if (text != null)
            {
                text.ReadOnly = true;
            }
        }

        /// <summary>
        /// Builds a detached row. A new DataGridViewRow has no cells, so four are added to match
        /// the column order before SetValues fills them by position. For example, (true, "Apple",
        /// 3, obj) gives cells [true, "Apple", 3, obj], with the id and tag landing in the hidden
        /// columns. Each row gets its own Arial 11 font.
        /// </summary>
        internal static DataGridViewRow MakeDgvRow(bool p_checked, string p_text, int p_id, object p_tag)
        {
            DataGridViewRow dgvRow = new DataGridViewRow();
            dgvRow.Cells.AddRange(new DataGridViewCheckBoxCell(), new DataGridViewTextBoxCell(), new DataGridViewTextBoxCell(), new DataGridViewTextBoxCell());

            dgvRow.SetValues(p_checked, p_text, p_id, p_tag);
            dgvRow.DefaultCellStyle.Font = new Font("Arial", 11);
            return dgvRow;
        }

    }
}
