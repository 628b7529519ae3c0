/*
 * Implements a tile for a link grid. It holds one link's data, such as paths, arguments and the
 * admin flag, and draws the link's icon above a wrapped caption. The parent RoLinkGrid is looked
 * up from the window handle given to the constructor, and every paint reads that grid's icon and
 * text sizes, hover colour, font and colour. Mouse enter and leave repaint the tile to switch its
 * border and show a tooltip. Mouse down records where the press happened, and mouse up treats an
 * unmoved left-button release as opening the link. CloneLinkIcon copies the data properties into a
 * new tile with no parent.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QuaneLio
{
    public class RoLink : UserControl
    {
        #region Definitions

        public int Id { get; set; } = 0;                    // Icon Id of current icon in Db[links] table
        public int ShowIndex { get; set; } = 0;             // order number to show the icon
        public int TabId { get; set; } = 0;                 // The tabId of an icon belonging to.
        public LinkTypes LinkType { get; set; }

        public string LinkPath { get; set; }                // The source path of an icon based on LinkType
        public string SelectedPath { get; set; }            // Selected path of a folder
        public string TargetPath { get; set; }              // LinkTarget
        public string Description { get; set; }             // Description of an icon
        public string WorkDir { get; set; }                 // Working folder to execute the icon
        public string Arguments { get; set; }               // Argument of the icon to start
        public string IconSource { get; set; }              // Icon source file
        public string IconIndexInSource { get; set; }       // Index of Icon within the icon file. Default is always the first imagei
        public bool RunAsAdmin { get; set; } = false;       // Start with admin rights

        public string IconPath { get; set; }                // Image file path as an icon IconImage
        public Bitmap LinkImage { get; set; }
        public Icon LinkIcon { get; set; }
        public string LinkTitle { get; set; }
        public System.Drawing.Font LinkTitleFont { get; set; }    // Font of text
        public System.Drawing.Color LinkTitleColor { get; set; }  // Color of text
        public System.Drawing.Color MouseHoverBackColor { get; set; }

        /// <summary>
        /// Background colour recorded at construction and used as the border colour while the
        /// cursor is outside, so the border then blends into the background.
        /// </summary>
        private Color initialBackColor = new Color();
        /// <summary>
        /// Surface from CreateGraphics, kept and reused for every paint instead of the graphics
        /// passed in PaintEventArgs.
        /// </summary>
        private Graphics g;
        private Color BorderColor;
        private IntPtr parentHandle;
        private RoLinkGrid ParentGrid;
        /// <summary>
        /// Press position from MouseDown, compared with the release position in MouseUp to tell a
        /// click from a drag.
        /// </summary>
        private Point clickLocation;

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;

        #endregion


        // constructor
        public RoLink(IntPtr p_parentHandle)
        {
            parentHandle = p_parentHandle;
            InitializeComponent();
            // ParentGrid stays null unless the handle belongs to a RoLinkGrid, and PaintLink reads
            // its sizes on every paint.
            ParentGrid = Control.FromHandle(parentHandle) as RoLinkGrid;

            this.Invalidate();
        }

        // constructor
        public RoLink(String p_imagePath, String p_title, IntPtr p_parentHandle)
        {
            parentHandle = p_parentHandle;
            // Looked up before the caption settings below, because the font, colour and icon size
            // all come from the grid.
            ParentGrid = Control.FromHandle(parentHandle) as RoLinkGrid;
            InitializeComponent();

            IconPath = p_imagePath;             // path to image file
            LinkTitle = p_title;                // Display text below the icon
            LinkTitleFont = ParentGrid.LinkTextFont;
            LinkTitleColor = ParentGrid.LinkTextColor;
            toolTip1.ToolTipTitle = LinkTitle;

            if (String.IsNullOrEmpty(IconPath))
            {
                // With no image path the tile gets a blank 48 by 48 bitmap.
                LinkImage = new Bitmap(48, 48);
            }
            else
            {
                // The file image is scaled to the grid's icon size whatever its own dimensions,
                // for example a 256 by 256 file drawn at 48 by 48.
                LinkImage = new Bitmap(Image.FromFile(IconPath), ParentGrid.LinkIconWidth, ParentGrid.LinkIconHeight);
            }
            // Read after InitializeComponent has set BackColor to Silver, so it holds that value
            // unless the caller has changed it.
            initialBackColor = this.BackColor;
            g = this.CreateGraphics();

            this.Invalidate();
        }

        // event for OnPaint
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintLink();
        }

        // Paint the link container
        private void PaintLink()
        {
            // A tile made without a grid handle (CloneLinkIcon) takes the grid it is placed in;
            // outside a grid there are no sizes to paint it by.
            ParentGrid ??= Parent as RoLinkGrid;
            if (ParentGrid == null) return;
            // The cursor is converted to client coordinates, so the hover colour shows only while
            // the pointer is over this tile.
            if (this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                BorderColor = ParentGrid.LinkIconMouseHoverBackColor;
            }
            else
            {
                BorderColor = initialBackColor;
            }

            if (LinkImage == null)
            {
                LinkImage = new Bitmap(48, 48);
            }

            // Example: icon width 48 and text width 80 give Width 84, icon_centerX 42 - 24 = 18
            // and text_centerX 42 - 40 = 2.
            this.Width = Math.Max(ParentGrid.LinkIconWidth, ParentGrid.TextboxWidth) + 4;       // Breite der Icon eincl 2 Rahmenbreite
            int icon_centerX = this.Width / 2 - LinkImage.Width / 2;                   // Mittelposition
            int text_centerX = this.Width / 2 - ParentGrid.TextboxWidth / 2;

            // Example: icon height 48 and text height 30 give Height 84, and the caption rectangle
            // starts at y 52, below the icon drawn at y 2.
            this.Height = ParentGrid.LinkIconHeight + ParentGrid.TextboxHeight + 6;      // Haben der Icon eincl 2 Rahmenhoehe
            Rectangle rect = new Rectangle(text_centerX, ParentGrid.LinkIconHeight + 4, ParentGrid.TextboxWidth, ParentGrid.TextboxHeight);
            // Inset by one pixel so the 2-pixel pen, which is centred on the edge, stays inside
            // the control.
            Rectangle rectBorder = new Rectangle(1, 1, this.Width - 2, this.Height - 2);
            if (g == null)
            {
                g = this.CreateGraphics();
            }
            // Clearing first removes the previous border and caption, because the same surface is
            // redrawn on every hover change.
            g.Clear(this.BackColor);
            g.DrawRectangle(new Pen(BorderColor, 2), rectBorder);
            g.DrawImage(LinkImage, icon_centerX, 2);

            // The caption wraps inside its rectangle and ends in an ellipsis when it does not fit.
            TextFormatFlags txtFormat = TextFormatFlags.WordBreak | 
                                        TextFormatFlags.HorizontalCenter | 
                                        TextFormatFlags.EndEllipsis | 
                                        TextFormatFlags.Default;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;		// anti aliasing
            TextRenderer.DrawText(g, LinkTitle, LinkTitleFont ?? Font, rect, LinkTitleColor, txtFormat);

        }

        /// <summary>
        /// Clone the current RoLinkIcon Item
        /// </summary>
        /// <returns>Returns a copy of this icon</returns>
        public RoLink CloneLinkIcon()
        {
            // The copy has no parent grid, and LinkImage, LinkTitleFont, LinkTitleColor and
            // IconSource are not copied; LinkIcon is the same object, not a new one.
            RoLink result = new RoLink(IntPtr.Zero)         // Initialize without parent handle
            {
                Id = this.Id,
                ShowIndex = this.ShowIndex,
                TabId = this.TabId,
                LinkTitle = this.LinkTitle,
                LinkPath = this.LinkPath,
                SelectedPath = this.SelectedPath,
                TargetPath = this.TargetPath,
                Description = this.Description,
                WorkDir = this.WorkDir,
                Arguments = this.Arguments,
                IconPath = this.IconPath,
                IconIndexInSource = this.IconIndexInSource,
                LinkType = this.LinkType,
                RunAsAdmin = this.RunAsAdmin,
                LinkIcon = this.LinkIcon
            };

            return result;
        }

        #region Events
        private void RoLinkIcon_MouseEnter(object sender, EventArgs e)
        {
            this.PaintLink();
            // Description takes priority over the title and shows for 4 seconds; the title alone
            // shows for 3.
            if (String.IsNullOrEmpty(Description))
            {
                toolTip1.Show(LinkTitle, this, 3000);
            }
            else
            {
                toolTip1.Show(Description, this, 4000);
            }
        }

        private void RoLinkIcon_MouseLeave(object sender, EventArgs e)
        {
            this.PaintLink();
        }

        private void RoLinkIcon_MouseDown(object sender, MouseEventArgs e)
        {
            clickLocation = e.Location;
        }

        private void RoLinkIcon_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void RoLinkIcon_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release at exactly the press point counts as opening; any
            // movement in between, or another button, opens nothing.
            if (e.Location == clickLocation && e.Button == MouseButtons.Left)
            {
                openLink(this);
            }
        }

        /// <summary>
        /// Execute the link to start the application or open a website or a folder in explorer
        /// </summary>
        /// <param name="p_link">Link items which fits to the selected RoLinkIcon</param>
        private void openLink(RoLink p_link)
        {
            ManageLinks.OpenLink(p_link.Id, true);
        }

        #endregion Events

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing the container also disposes the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 3000;
            this.toolTip1.InitialDelay = 400;
            this.toolTip1.ReshowDelay = 100;
            // 
            // RoLink
            // 
            this.BackColor = System.Drawing.Color.Silver;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "RoLink";
            this.Size = new System.Drawing.Size(200, 200);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RoLinkIcon_MouseDown);
            this.MouseEnter += new System.EventHandler(this.RoLinkIcon_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.RoLinkIcon_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RoLinkIcon_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RoLinkIcon_MouseUp);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
