/*
 * Shows one link type as a borderless bar of icon tiles. The constructor builds the grid and the
 * right-click menu and restores the bar's saved position. LoadLinksIntoPanel reads that type's
 * settings into RibbonSettings, restyles the grid, rebuilds the tiles and sizes the window to fit
 * them. Every menu command goes through ChangeSetting, which rereads this type's settings, applies
 * one change, writes them back and reloads the bar, so a change always lands on this bar's own
 * settings and not on whatever RibbonSettings held last.
 */
namespace EldaVia
{
    /// <summary>
    /// A links bar: the links of one type that are set to show in the bar.
    /// </summary>
    public partial class RibbonProgsForm : QuaneLio.RoForm
    {
        #region Fields
        /// <summary>
        /// The link type this bar shows. It is also the key of its settings in the database and,
        /// through Name, of its saved position.
        /// </summary>
        internal int ribbonStyle;
        internal RoLinkGrid linkGrid;
        internal ContextMenuStrip barMenu;
        private ToolStripMenuItem mnuVertical, mnuTitles, mnuOnTop;
        private ToolStripMenuItem[] mnuSort;
        #endregion

        public RibbonProgsForm(int p_style)
        {
            ribbonStyle = p_style;
            // The type in the name gives each bar its own metric key, so bars of different types
            // keep separate positions.
            Name = "RibbonProgsForm" + p_style.ToString();
            ShowTitlebar = false;
            Collapsable = false;
            Resizeable = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Padding = new Padding(8);       // the frame around the tiles drags the bar

            linkGrid = new RoLinkGrid { Dock = DockStyle.Fill };
            linkGrid.InitializeComponent();
            Controls.Add(linkGrid);

            barMenu = new ContextMenuStrip();
            mnuVertical = new ToolStripMenuItem("Vertical", null, (s, e) => ToggleVertical());
            mnuTitles = new ToolStripMenuItem("Show titles", null, (s, e) => ToggleTitles());
            mnuOnTop = new ToolStripMenuItem("Keep on top", null, (s, e) => ToggleKeepOnTop());
            mnuSort = new[]
            {
                new ToolStripMenuItem("By title", null, (s, e) => SetSortBy(0)),
                new ToolStripMenuItem("Most opened first", null, (s, e) => SetSortBy(1)),
                new ToolStripMenuItem("Newest first", null, (s, e) => SetSortBy(2)),
            };
            // Each sort item's position in mnuSort is the SortBy value it sets, which
            // LoadLinksIntoPanel relies on when it checks the current one.
            barMenu.Items.AddRange(new ToolStripItem[] { mnuVertical, mnuTitles, mnuOnTop, new ToolStripMenuItem("Sort", null, mnuSort) });
            barMenu.Items.Add("Colour...", null, (s, e) => PickBackColour());
            barMenu.Items.Add("Hide", null, (s, e) => HideBar());
            ContextMenuStrip = barMenu;
            // The grid fills the form and covers it, so it and every tile get the same menu for a
            // right click to reach it anywhere.
            linkGrid.ContextMenuStrip = barMenu;

            // By default the bars stack down the screen, so type 2 starts at (200, 200). Only the
            // stored location is used, because LoadLinksIntoPanel sets the size.
            Location = UiMetrics.GetMetric(Program.AppMetrics, Name,
                new UiMetric(Name, new Point(200, 100 * p_style), Size, true, false)).Location;
            // Each move is written into the shared Program.AppMetrics dictionary under this bar's
            // name.
            MetricsChanged += (s, e) => UiMetrics.SetMetric(Program.AppMetrics, this);
        }

        /// <summary>
        /// Fill the bar with the links of that type that are to be shown, as that type's settings say.
        /// SortBy 0: by title, 1: most opened first, 2: newest first.
        /// </summary>
        public void LoadLinksIntoPanel(int p_style)
        {
            // Kept so that later menu commands act on the type loaded last.
            ribbonStyle = p_style;
            RibbonSettings.ReadRibbonSettingsFromDb(p_style);
            int iconSize = RibbonSettings.LinkIconSize;

            BackColor = RibbonSettings.RibbonBackColor;
            TopMost = RibbonSettings.KeepRibbonOnTop;
            linkGrid.LinkIconBackColor = BackColor;
            linkGrid.LinkIconMouseHoverBackColor = Color.White;
            // Text is black on light backgrounds, with brightness above 0.6, and white otherwise.
            // A pale yellow bar gets black titles and a dark blue one white titles.
            linkGrid.LinkTextColor = BackColor.GetBrightness() > 0.6f ? Color.Black : Color.White;
            linkGrid.LinkIconWidth = iconSize;
            linkGrid.LinkIconHeight = iconSize;
            // Font throws on a size of zero or less, so a stored size of 0 becomes 1.
            linkGrid.LinkTextFont = new Font(FontFamily.GenericSansSerif, Math.Max(1, RibbonSettings.LinkFontSize));
            // With titles a tile is at least seven font-size units wide: icon 32 and font 8 give
            // max(32, 56) = 56. Without titles the text box is only as wide as the icon and 0
            // high.
            linkGrid.TextboxWidth = RibbonSettings.ShowLinkTitles ? Math.Max(iconSize, RibbonSettings.LinkFontSize * 7) : iconSize;
            linkGrid.TextboxHeight = RibbonSettings.ShowLinkTitles ? (int)(linkGrid.LinkTextFont.GetHeight() * 2) + 2 : 0;      // two lines
            linkGrid.FlowDirection = RibbonSettings.VerticalRibbon ? FlowDirection.TopDown : FlowDirection.LeftToRight;

            mnuVertical.Checked = RibbonSettings.VerticalRibbon;
            mnuTitles.Checked = RibbonSettings.ShowLinkTitles;
            mnuOnTop.Checked = RibbonSettings.KeepRibbonOnTop;
            for (int i = 0; i < mnuSort.Length; i++)
                mnuSort[i].Checked = RibbonSettings.SortBy == i;

            // Only links of this type whose AddToToolbar is above zero are shown.
            IEnumerable<Link> links = ManageLinks.LinkList.Where(l => l.LinkType == p_style && l.AddToToolbar > 0);
            // Any SortBy other than 1 or 2 falls back to title order. Newest first takes the
            // highest LinkId as the newest.
            links = RibbonSettings.SortBy switch
            {
                1 => links.OrderByDescending(l => l.OpenCount),
                2 => links.OrderByDescending(l => l.LinkId),
                _ => links.OrderBy(l => l.Title, StringComparer.CurrentCultureIgnoreCase),
            };

            // Without titles a 32-pixel icon gives a 36 x 38 tile.
            Size tileSize = new Size(Math.Max(iconSize, linkGrid.TextboxWidth) + 4, iconSize + linkGrid.TextboxHeight + 6);
            // The tiles are copied to a list first because disposing a control removes it from
            // Controls while the loop runs. Disposing also frees each tile's resources, which
            // clearing the collection would not.
            foreach (Control tile in linkGrid.Controls.Cast<Control>().ToList())
                tile.Dispose();
            // MaxLinksInRibbon caps how many tiles are made. Each tile gets the icon scaled to
            // iconSize, or a blank bitmap when the link has none, and its description falls back
            // to the title.
            foreach (Link link in links.Take(RibbonSettings.MaxLinksInRibbon))
            {
                linkGrid.Controls.Add(new RoLink("", RibbonSettings.ShowLinkTitles ? link.Title : "", linkGrid.Handle)
                {
                    Id = link.LinkId,
                    LinkType = (LinkTypes)link.LinkType,
                    TargetPath = link.TargetPath,
                    Arguments = link.Arguments,
                    Description = string.IsNullOrEmpty(link.Description) ? link.Title : link.Description,
                    RunAsAdmin = link.RunAsAdmin,
                    LinkImage = link.LinkIcon == null ? new Bitmap(iconSize, iconSize) : new Bitmap(link.LinkIcon, iconSize, iconSize),
                    Size = tileSize,
                    ContextMenuStrip = barMenu,
                });
            }

            // each tile takes its size and a margin of 2 around it
            int count = Math.Max(1, linkGrid.Controls.Count);
            int cellWidth = tileSize.Width + 4, cellHeight = tileSize.Height + 4;
            // A count of at least 1 keeps an empty bar one cell big. Five 36 x 38 tiles in a
            // horizontal bar make 40 x 42 cells, so the client area is 5 × 40 + 16 = 216 by 42 +
            // 16 = 58, with padding of 8 on each side.
            ClientSize = RibbonSettings.VerticalRibbon
                ? new Size(cellWidth + Padding.Horizontal, cellHeight * count + Padding.Vertical)
                : new Size(cellWidth * count + Padding.Horizontal, cellHeight + Padding.Vertical);
        } // end of LoadLinksIntoPanel

        #region Bar menu
        /// <summary>Change one of this bar's settings, save it and reload the bar</summary>
        private void ChangeSetting(Action p_change)
        {
            // Rereads first because RibbonSettings may hold another bar's type. The change is
            // applied between this read and the write, then the bar reloads to show it at once.
            RibbonSettings.ReadRibbonSettingsFromDb(ribbonStyle);
            p_change();
            RibbonSettings.FillRibbonSettings(ribbonStyle);
            RibbonSettings.UpdateRibbonSettingsInDb(ribbonStyle);
            LoadLinksIntoPanel(ribbonStyle);
        }

        internal void ToggleVertical() => ChangeSetting(() => RibbonSettings.VerticalRibbon = !RibbonSettings.VerticalRibbon);

        internal void ToggleTitles() => ChangeSetting(() => RibbonSettings.ShowLinkTitles = !RibbonSettings.ShowLinkTitles);

        internal void ToggleKeepOnTop() => ChangeSetting(() => RibbonSettings.KeepRibbonOnTop = !RibbonSettings.KeepRibbonOnTop);

        internal void SetSortBy(int p_sortBy) => ChangeSetting(() => RibbonSettings.SortBy = p_sortBy);

        internal void SetBackColour(Color p_colour) => ChangeSetting(() => RibbonSettings.RibbonBackColor = p_colour);

        internal void HideBar()
        {
            // The setting is saved and the bar reloaded before it hides, so it stays hidden the
            // next time ShowRibbon is read.
            ChangeSetting(() => RibbonSettings.ShowRibbon = false);
            Hide();
        }

        private void PickBackColour()
        {
            // The picker is disposed after closing. Only OK applies the colour, and a cancel
            // leaves the bar as it was.
            using var picker = new RoColourPicker(BackColor, true, false);
            if (picker.ShowDialog() == DialogResult.OK)
                SetBackColour(picker.NewFinalColor);
        }
        #endregion

    } // end of class RibbonProgsForm
}
