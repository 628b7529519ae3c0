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

        internal ContextMenuStrip basketMenu;
        internal ToolStripMenuItem mnuBrowsers;
        internal ToolStripMenuItem[] mnuLinksBars;
        internal ToolStripMenuItem mnuStartAtLogin;
        internal ToolStripMenuItem mnuEditAddedLink;
        internal ToolStripMenuItem mnuSounds;
        internal ToolStripMenuItem mnuKeepOnTop;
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
            AllowDrop = true;
            MakeMenu();
            Load += BasketForm_Load;
            FormClosing += BasketForm_FormClosing;
            DragEnter += BasketForm_DragEnter;
            DragDrop += BasketForm_DragDrop;
            DoubleClick += (s, e) => OpenSearchForm();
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

        #region Links bars
        /// <summary>Show each links bar whose settings say so</summary>
        internal static void ShowRibbons()
        {
            for (int style = 1; style <= 4; style++)
            {
                if (!ManageLinks.IsRibbonActive(style))
                    continue;
                RibbonProgsForm ribbon = GetRibbon(style);
                if (ribbon == null || ribbon.IsDisposed)
                    ribbon = SetRibbon(style, new RibbonProgsForm(style));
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

        /// <summary>Show or hide the links bar of a link type, and keep that in its settings</summary>
        internal static void ShowLinksBar(int p_style, bool p_show)
        {
            switch (p_style)
            {
                case 1: RibbonSettings.RibbonSettingsPrograms.ShowRibbon = p_show; break;
                case 2: RibbonSettings.RibbonSettingsWebPages.ShowRibbon = p_show; break;
                case 3: RibbonSettings.RibbonSettingsDocuments.ShowRibbon = p_show; break;
                default: RibbonSettings.RibbonSettingsFolders.ShowRibbon = p_show; break;
            }
            RibbonSettings.UpdateRibbonSettingsInDb(p_style);
            if (p_show)
                ShowRibbons();
            else
                GetRibbon(p_style)?.Hide();
        }
        #endregion Links bars

        #region Drop
        private void BasketForm_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent(DataFormats.Text)
                ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void BasketForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                DropPaths((string[])e.Data.GetData(DataFormats.FileDrop));
            else if (e.Data.GetDataPresent(DataFormats.Text))
                DropText((string)e.Data.GetData(DataFormats.Text));
        }

        /// <summary>Make a link of each dropped file or folder</summary>
        internal void DropPaths(IEnumerable<string> p_paths)
        {
            if (p_paths == null || !p_paths.Any())
                return;
            foreach (string _path in p_paths)
            {
                if (!File.Exists(_path) && !Directory.Exists(_path))
                {
                    TellAddResult(null, null);
                    continue;
                }
                Link _link;
                switch (Directory.Exists(_path) ? "" : Path.GetExtension(_path).ToLowerInvariant())
                {
                    case ".url":
                        ManageLinks.AddLinkFromShortcutFile(_path, "url", this);
                        continue;
                    case ".lnk":
                        ManageLinks.AddLinkFromShortcutFile(_path, "lnk", this);
                        continue;
                    case ".msc": _link = ManageLinks.MakeLinkFromMscFile(_path); break;
                    case ".exe": _link = ManageLinks.MakeLinkFromExeFile(_path); break;
                    default: _link = ManageLinks.MakeLinkFromPath(_path); break;
                }
                TellAddResult(_link, ManageLinks.AddLinkToDb(_link));
            }
            RefreshLists();
        }

        /// <summary>Make a web link of each address in the dropped text</summary>
        internal void DropText(string p_text)
        {
            if (string.IsNullOrWhiteSpace(p_text))
                return;
            List<string> _addresses = ManageLinks.GetLinksInText(p_text);
            if (_addresses.Count == 0)
                TellAddResult(null, null);
            foreach (string _found in _addresses)
            {
                // "www.site.com" has no scheme yet
                string _address = _found.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "https://" + _found : _found;
                var _link = new Link
                {
                    LinkType = 2,
                    TargetPath = "",
                    Arguments = _address,
                    Description = "",
                    // waited for off the UI thread: its await would come back to the blocked UI thread
                    Title = Task.Run(() => WebTools.GetTitleFromWebsite(_address)).Result,
                    LinkIcon = FaviconTools.GetfavIconWithFetcher(new Uri(_address)) ?? EldaVia.Properties.Resources.noIcon,
                    LastOpened = General.MakeDateStringYMDHHMMSS(DateTime.Now, false),
                    AddToToolbar = 1,
                };
                TellAddResult(_link, ManageLinks.AddLinkToDb(_link));
            }
            RefreshLists();
        }

        /// <summary>Tell whether a link was added, already in the list or not added (as AddLinkFromShortcutFile does)</summary>
        private void TellAddResult(Link p_link, Link p_addedLink)
        {
            var _font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);
            if (p_addedLink != null && p_addedLink.LinkId > 0)
            {
                Note.Display("Link added", 2000, _font, Note.ColorGreen);
                if (Settings.SoundEffects)
                    Sound.PlayWav(EldaVia.Properties.Resources.slurp1);
                if (Settings.EditAddedLink)
                    new EditLink(p_addedLink, true) { Visible = false }.ShowDialog(this);
                return;
            }
            if (p_link != null && p_link.LinkId == -2)
                Note.Display("Link was already in the list", 2000, _font, Note.ColorInfo);
            else
                Note.Display("Link could not be added", 2000, _font, Note.ColorYellow);
            if (Settings.SoundEffects)
                Sound.PlayWav(EldaVia.Properties.Resources.crumble1);
        }

        /// <summary>Read the link and tag lists again and show them in an open search window</summary>
        private static void RefreshLists()
        {
            ManageLinks.ReadLinkzFromDatabaseToList("", "", "", SearchForm.ReviewPeriod, "");
            ManageTags.ReadTagsFromDatabaseToList(Settings.ShowOnlyUnusedTags);
            if (searchForm != null && !searchForm.IsDisposed)
                searchForm.RefreshLists();
        }
        #endregion Drop

        #region Menu
        private void MakeMenu()
        {
            basketMenu = new ContextMenuStrip();
            basketMenu.Items.Add("Search links", null, (s, e) => OpenSearchForm());
            basketMenu.Items.Add(new ToolStripSeparator());
            string[] _barNames = { "Programs bar", "Web pages bar", "Documents bar", "Folders bar" };
            mnuLinksBars = new ToolStripMenuItem[4];
            for (int i = 0; i < 4; i++)
            {
                int _style = i + 1;
                mnuLinksBars[i] = new ToolStripMenuItem(_barNames[i]) { CheckOnClick = true };
                mnuLinksBars[i].Click += (s, e) => ShowLinksBar(_style, mnuLinksBars[_style - 1].Checked);
                basketMenu.Items.Add(mnuLinksBars[i]);
            }
            basketMenu.Items.Add(new ToolStripSeparator());
            mnuBrowsers = new ToolStripMenuItem("Web browsers");
            basketMenu.Items.Add(mnuBrowsers);
            basketMenu.Items.Add("Open search page", null, (s, e) => ManageLinks.OpenSearchLink());
            basketMenu.Items.Add(new ToolStripSeparator());
            mnuStartAtLogin = AddCheckItem("Start at login", p_on => SetStartAtLogin(p_on));
            mnuEditAddedLink = AddCheckItem("Edit added links", p_on => SetEditAddedLink(p_on));
            mnuSounds = AddCheckItem("Sounds", p_on => SetSounds(p_on));
            mnuKeepOnTop = AddCheckItem("Keep on top", p_on => SetKeepOnTop(p_on));
            basketMenu.Items.Add(new ToolStripSeparator());
            basketMenu.Items.Add("Check database", null, (s, e) => DbManage.VacuumDb(true));
            basketMenu.Items.Add("About", null, (s, e) => ShowAbout());
            basketMenu.Items.Add("Exit", null, (s, e) => Close());
            basketMenu.Opening += (s, e) => ShowMenuStates();
            ContextMenuStrip = basketMenu;
        }

        private ToolStripMenuItem AddCheckItem(string p_text, Action<bool> p_setter)
        {
            var _item = new ToolStripMenuItem(p_text) { CheckOnClick = true };
            _item.Click += (s, e) => p_setter(_item.Checked);
            basketMenu.Items.Add(_item);
            return _item;
        }

        /// <summary>Check the items as the settings are now</summary>
        private void ShowMenuStates()
        {
            for (int i = 0; i < 4; i++)
                mnuLinksBars[i].Checked = ManageLinks.IsRibbonActive(i + 1);
            mnuStartAtLogin.Checked = Settings.StartAtLogin;
            mnuEditAddedLink.Checked = Settings.EditAddedLink;
            mnuSounds.Checked = Settings.SoundEffects;
            mnuKeepOnTop.Checked = Settings.BasketTopmost;
            FillBrowsersMenu();
        }

        internal static void OpenSearchForm()
        {
            if (searchForm == null || searchForm.IsDisposed)
                searchForm = new SearchForm();
            searchForm.Show();
            searchForm.Activate();
        }

        internal static void ShowAbout()
        {
            ShowInfo.Display(Program.ProductName + "\n\nVersion " + Program.ProductVersion + "\nBuild " + Program.ProductBuild,
                "About " + Program.ProductName, StringAlignment.Center);
        }
        #endregion Menu

        #region Web browsers
        /// <summary>The browsers submenu: add the running ones, and rename or remove each stored one</summary>
        private void FillBrowsersMenu()
        {
            mnuBrowsers.DropDownItems.Clear();
            mnuBrowsers.DropDownItems.Add("Add the running browsers", null, (s, e) => AddRunningBrowsers());
            ManageWebBrowsers.WebBrowserList = ManageWebBrowsers.ReadWebBrowsersListFromDb();
            foreach (WebBrowser _browser in ManageWebBrowsers.WebBrowserList ?? [])
            {
                var _item = new ToolStripMenuItem(_browser.BrowserName) { ToolTipText = _browser.FilePath };
                _item.DropDownItems.Add("Rename ...", null, (s, e) => AskBrowserName(_browser));
                _item.DropDownItems.Add("Remove", null, (s, e) => RemoveBrowser(_browser));
                mnuBrowsers.DropDownItems.Add(_item);
            }
        }

        internal static int AddRunningBrowsers()
        {
            int _added = ManageWebBrowsers.GetRunningBrowsers().Count(b => ManageWebBrowsers.AddWebBrowser(b));
            Note.Display(_added.ToString() + " web browser(s) added", 2000);
            return _added;
        }

        private static void AskBrowserName(WebBrowser p_browser)
        {
            string _name = Microsoft.VisualBasic.Interaction.InputBox("New name of the web browser", "Rename web browser", p_browser.BrowserName);
            if (_name.Trim() != "")
                RenameBrowser(p_browser, _name);
        }

        internal static void RenameBrowser(WebBrowser p_browser, string p_name)
        {
            ManageWebBrowsers.EditWebBrowserName(p_browser.BrowserId, p_name);
            ManageWebBrowsers.WebBrowserList = ManageWebBrowsers.ReadWebBrowsersListFromDb();
        }

        internal static void RemoveBrowser(WebBrowser p_browser)
        {
            ManageWebBrowsers.RemoveWebBrowser(p_browser.BrowserId);
            ManageWebBrowsers.WebBrowserList = ManageWebBrowsers.ReadWebBrowsersListFromDb();
        }
        #endregion Web browsers

        #region Settings
        internal static void SetStartAtLogin(bool p_on)
        {
            if (Settings.SetAutoStartForUser(Program.ProductName, Program.ProductName, p_on))
            {
                Settings.StartAtLogin = p_on;
                Settings.UpdateSettings();
            }
        }

        internal static void SetEditAddedLink(bool p_on)
        {
            Settings.EditAddedLink = p_on;
            Settings.UpdateSettings();
        }

        internal static void SetSounds(bool p_on)
        {
            Settings.SoundEffects = p_on;
            Settings.UpdateSettings();
        }

        internal void SetKeepOnTop(bool p_on)
        {
            Settings.BasketTopmost = p_on;
            TopMost = p_on;
            Settings.UpdateSettings();
        }
        #endregion Settings

        #region Closing
        /// <summary>Keep the places of the basket and of the open windows</summary>
        internal void SaveWindowPlaces()
        {
            UiMetrics.SetMetric(Program.AppMetrics, this);
            foreach (Form _form in new Form[] { searchForm, ProgsRibbon, WebRibbon, DocsRibbon, FoldersRibbon })
            {
                if (_form != null && !_form.IsDisposed && _form.Visible)
                    UiMetrics.SetMetric(Program.AppMetrics, _form);
            }
            UiMetrics.SaveMetricsDict(Program.AppMetrics);
        }

        private void BasketForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveWindowPlaces();
            DbManage.CloseAllConnections();
        }
        #endregion Closing

    } // end of class BasketForm
}
