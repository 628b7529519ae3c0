/*
 * Lays out child link controls in a flow panel and offers appearance settings for them in the
 * designer. The grid's own Paint handler, attached by InitializeComponent, copies the icon back
 * colour and hover colour onto every child on each repaint. A change to those properties therefore
 * reaches the children at the grid's next paint, not at the moment of assignment.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace QuaneLio
{
    [ProvideProperty("LinkIconBackColor", typeof(Color))]
    public partial class RoLinkGrid : FlowLayoutPanel, IExtenderProvider
    {

        #region Properties

        /// <summary>
        /// The Paint handler copies this to each child's BackColor; left unset it is Color.Empty.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Backcolor of the child controls")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color LinkIconBackColor { get; set; }

        /// <summary>
        /// Copied to each child's MouseHoverBackColor on every grid paint; it defaults to
        /// Color.Empty like the other colour properties.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Mouse hover backcolor of the child controls")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color LinkIconMouseHoverBackColor { get; set; }

        /// <summary>
        /// Plain auto-properties: the integer sizes default to zero and LinkTextFont to null until
        /// set in the designer or in code.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Link icon width")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int LinkIconWidth { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Link icon height")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int LinkIconHeight { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Textbox width")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int TextboxWidth { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Textbox height")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int TextboxHeight { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Transparent grid background")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool TransparentBackground { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Font of the controls in the grid")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font LinkTextFont { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
        [Description("Font of the controls in the grid")]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color LinkTextColor { get; set; }
        #endregion

        #region Initialize
        /// <summary>
        /// Must be called before the colour sync works, because it is what subscribes
        /// RoLinkGrid_Paint. Each extra call adds another subscription, and the copy then runs that
        /// many times per paint. Layout is suspended around the size change so the 200 by 200
        /// default does not trigger an intermediate layout pass.
        /// </summary>
        public void InitializeComponent()
        {
            SuspendLayout();
            this.Size = new System.Drawing.Size(200, 200);
            this.Paint += new System.Windows.Forms.PaintEventHandler(RoLinkGrid_Paint);
            ResumeLayout(false);
        }
        #endregion
        #region Events

        private void RoLinkGrid_Paint(object sender, PaintEventArgs e)
        {
            // Set the colors of our links
            foreach (RoLink lnk in this.Controls)
            {
                // The foreach casts every child to RoLink, so any other control type added to the
                // grid makes this throw InvalidCastException during painting.
                lnk.BackColor = LinkIconBackColor;
                lnk.MouseHoverBackColor = LinkIconMouseHoverBackColor;
                // Children are separate controls that do not repaint with the parent, so each is
                // invalidated to redraw with the newly copied colours.
                lnk.Invalidate();
            }
            

        }
        #endregion
    }
}
