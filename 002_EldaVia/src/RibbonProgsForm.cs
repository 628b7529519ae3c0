namespace EldaVia
{
    /// <summary>
    /// A links bar: the links of one type that are set to show in the bar.
    /// </summary>
    public partial class RibbonProgsForm : QuaneLio.RoForm
    {
        #region Fields
        internal int ribbonStyle;
        internal RoLinkGrid linkGrid;
        #endregion

        public RibbonProgsForm(int p_style)
        {
            ribbonStyle = p_style;
            Name = "RibbonProgsForm" + p_style.ToString();
            ShowTitlebar = false;
            Collapsable = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;

            linkGrid = new RoLinkGrid { Dock = DockStyle.Fill, AutoScroll = true, LinkTextColor = Color.White };
            linkGrid.InitializeComponent();
            Controls.Add(linkGrid);
        }

        /// <summary>Fill the bar with the links of that type that are to be shown</summary>
        public void LoadLinksIntoPanel(int p_style)
        {
            ribbonStyle = p_style;
            RibbonSettings.ReadRibbonSettingsFromDb(p_style);

            BackColor = RibbonSettings.RibbonBackColor;
            TopMost = RibbonSettings.KeepRibbonOnTop;
            linkGrid.LinkIconBackColor = BackColor;
            linkGrid.LinkIconMouseHoverBackColor = Color.White;
            linkGrid.LinkIconWidth = RibbonSettings.LinkIconSize;
            linkGrid.LinkIconHeight = RibbonSettings.LinkIconSize;
            linkGrid.TextboxWidth = RibbonSettings.ShowLinkTitles ? RibbonSettings.LinkIconSize + 24 : RibbonSettings.LinkIconSize;
            linkGrid.TextboxHeight = RibbonSettings.ShowLinkTitles ? RibbonSettings.LinkFontSize * 3 : 0;
            linkGrid.LinkTextFont = new Font(FontFamily.GenericSansSerif, Math.Max(1, RibbonSettings.LinkFontSize));
            linkGrid.FlowDirection = RibbonSettings.VerticalRibbon ? FlowDirection.TopDown : FlowDirection.LeftToRight;

            linkGrid.Controls.Clear();
            foreach (Link link in ManageLinks.LinkList.Where(l => l.LinkType == p_style && l.AddToToolbar > 0).Take(RibbonSettings.MaxLinksInRibbon))
            {
                var tile = new RoLink("", RibbonSettings.ShowLinkTitles ? link.Title : "", linkGrid.Handle)
                {
                    Id = link.LinkId,
                    LinkType = (LinkTypes)link.LinkType,
                    TargetPath = link.TargetPath,
                    Arguments = link.Arguments,
                };
                if (link.LinkIcon != null)
                    tile.LinkImage = new Bitmap(link.LinkIcon, RibbonSettings.LinkIconSize, RibbonSettings.LinkIconSize);
                linkGrid.Controls.Add(tile);
            }

            int tileWidth = Math.Max(linkGrid.LinkIconWidth, linkGrid.TextboxWidth) + 10;
            int tileHeight = linkGrid.LinkIconHeight + linkGrid.TextboxHeight + 12;
            int count = Math.Max(1, linkGrid.Controls.Count);
            Size = RibbonSettings.VerticalRibbon ? new Size(tileWidth, tileHeight * count) : new Size(tileWidth * count, tileHeight);
        }

    } // end of class RibbonProgsForm
}
