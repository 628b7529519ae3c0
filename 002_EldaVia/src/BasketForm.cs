namespace EldaVia
{
    /// <summary>
    /// The start window: a small basket that links are dropped on.
    /// </summary>
    public partial class BasketForm : QuaneLio.RoForm
    {
        #region Fields
        public static SearchForm searchForm;
        public static RibbonProgsForm ProgsRibbon;
        public static RibbonProgsForm WebRibbon;
        public static RibbonProgsForm DocsRibbon;
        public static RibbonProgsForm FoldersRibbon;
        #endregion

        public BasketForm()
        {
            Name = "BasketForm";
            Text = Program.ProductName;
            ShowTitlebar = false;
            Collapsable = false;
            Resizeable = false;
            StartPosition = FormStartPosition.Manual;
            BackgroundImage = EldaVia.Properties.Resources.addLinkTr;
            BackgroundImageLayout = ImageLayout.Zoom;
            Load += BasketForm_Load;
            FormClosing += BasketForm_FormClosing;
        }

        private void BasketForm_Load(object sender, EventArgs e)
        {
            Settings.ReadSettingsFromDb();
            for (int style = 1; style <= 4; style++)
                RibbonSettings.ReadRibbonSettingsFromDb(style);

            ManageTags.ReadTagsFromDatabaseToList(Settings.ShowOnlyUnusedTags);
            ManageWebBrowsers.WebBrowserList = ManageWebBrowsers.ReadWebBrowsersListFromDb();
            ManageLinks.ReadLinkzFromDatabaseToList("", "", "", SearchForm.ReviewPeriod, "");

            TopMost = Settings.BasketTopmost;
            var metric = UiMetrics.GetMetric(Program.AppMetrics, Name,
                new UiMetric(Name, new Point(100, 100), new Size(Settings.BasketSize, Settings.BasketSize), TopMost, true));
            Location = metric.Location;
            Size = new Size(Settings.BasketSize, Settings.BasketSize);

            ShowRibbons();
            Program.Initializing = false;
        }

        /// <summary>Show each links bar whose settings say so</summary>
        internal static void ShowRibbons()
        {
            for (int style = 1; style <= 4; style++)
            {
                if (!ManageLinks.IsRibbonActive(style))
                    continue;
                RibbonProgsForm ribbon = GetRibbon(style) ?? SetRibbon(style, new RibbonProgsForm(style));
                ribbon.LoadLinksIntoPanel(style);
                ribbon.Show();
            }
        }

        internal static RibbonProgsForm GetRibbon(int p_style) => p_style switch
        {
            1 => ProgsRibbon,
            2 => WebRibbon,
            3 => DocsRibbon,
            _ => FoldersRibbon,
        };

        private static RibbonProgsForm SetRibbon(int p_style, RibbonProgsForm p_ribbon)
        {
            switch (p_style)
            {
                case 1: ProgsRibbon = p_ribbon; break;
                case 2: WebRibbon = p_ribbon; break;
                case 3: DocsRibbon = p_ribbon; break;
                default: FoldersRibbon = p_ribbon; break;
            }
            return p_ribbon;
        }

        private void BasketForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            UiMetrics.SetMetric(Program.AppMetrics, this);
            UiMetrics.SaveMetricsDict(Program.AppMetrics);
            DbManage.CloseAllConnections();
        }

    } // end of class BasketForm
}
