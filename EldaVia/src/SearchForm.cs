/*
 * Runs the search window. The constructor builds the link grid, filter bar and checked tag list
 * and wires their events, and Load restores the saved size, column widths and tag mode before the
 * first RefreshLists. RefreshLists rereads tags and links from the database, sorted by the chosen
 * column and limited to the review period, then hands over to ApplyFilters. ApplyFilters narrows
 * that list by tags, type and text and refills the grid, each row carrying its Link in Tag. Menu
 * commands act through ManageLinks and ManageTags and then call RefreshLists, and closing saves
 * the column widths and window metrics.
 */
namespace EldaVia
{
    /// <summary>
    /// The search window: finds the links and works on them.
    /// The filters (text, link type, checked tags, links without tags) work in memory on the list
    /// ReadLinkzFromDatabaseToList returns, so no SQL is made from what the user types.
    /// </summary>
    public partial class SearchForm : QuaneLio.RoForm
    {
        #region Fields
        /// <summary>only links added in the last ReviewPeriod days are listed; 0 lists all</summary>
        public static int ReviewPeriod = 0;

        /// <summary>what the list is sorted by, for each column of the grid (Settings.LinkListSortColumnIndex)</summary>
        private static readonly string[] sortColumns = { "title", "description", "COALESCE(NULLIF(arguments, ''), targetPath)", "openCount", "lastOpened", "addDateTime" };

        internal DataGridView dgvLinks;
        internal TextBox txbFilter = new() { Width = 220 };
        internal ComboBox cmbType = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
        /// <summary>
        /// The number of days for ReviewPeriod, where 0 lists all links.
        /// </summary>
        internal NumericUpDown nudReviewPeriod = new() { Width = 60, Maximum = 99999 };
        internal DorriVia lstTags = new() { Dock = DockStyle.Fill, IntegralHeight = false, CheckedBackColor = Color.LightYellow, CheckedForeColor = Color.Black };
        internal CheckBox chkTagsAny = new() { Text = "Any checked tag", Dock = DockStyle.Bottom };
        internal CheckBox chkWithoutTags = new() { Text = "Links without tags", Dock = DockStyle.Bottom };
        internal ContextMenuStrip linkMenu = new();
        internal ContextMenuStrip tagMenu = new();
        private ToolStripMenuItem mnuMergeInto;
        /// <summary>
        /// True while RefreshLists refills the tag list, so lstTags_ItemCheck returns early for
        /// checks made while the items are added and nothing is written back or refiltered.
        /// </summary>
        private bool fillingTags;
        #endregion

        public SearchForm()
        {
            Name = "SearchForm";
            Text = "Search links";
            TitlebarText = Text;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(900, 500);
            // The top padding leaves room for the RoForm title bar drawn above the controls.
            Padding = new Padding(6, TitlebarHeight + 4, 6, 6);

            dgvLinks = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = Color.White,
                ContextMenuStrip = linkMenu,
            };
            // The column order matches sortColumns and the stored widths by index. The Url column
            // sorts on arguments when they are not empty and on targetPath otherwise.
            dgvLinks.Columns.Add("title", "Title");
            dgvLinks.Columns.Add("description", "Description");
            dgvLinks.Columns.Add("url", "Url");
            dgvLinks.Columns.Add("openCount", "Opened");
            dgvLinks.Columns.Add("lastOpened", "Last opened");
            dgvLinks.Columns.Add("addDateTime", "Added");
            foreach (DataGridViewColumn column in dgvLinks.Columns)
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvLinks.CellDoubleClick += (s, e) =>
            {
                // A row index of -1 is the header row, which has no link.
                if (e.RowIndex >= 0)
                {
                    // The row's Tag holds its Link, as set in ApplyFilters.
                    var link = (Link)dgvLinks.Rows[e.RowIndex].Tag;
                    BeginInvoke((Action)(() => OpenLinks([link])));   // opening refreshes the grid: not inside its own event
                }
            };
            dgvLinks.CellMouseDown += (s, e) =>
            {
                if (e.Button != MouseButtons.Right || e.RowIndex < 0)
                    return;
                // Right-clicking a row outside the selection makes it the only selected row, so
                // the link menu acts on what was clicked.
                if (!dgvLinks.Rows[e.RowIndex].Selected)
                {
                    dgvLinks.ClearSelection();
                    dgvLinks.Rows[e.RowIndex].Selected = true;
                }
                else
                {
                    // the grid then selects the clicked row alone: keep the whole selection for the link menu
                    DataGridViewRow[] selected = dgvLinks.SelectedRows.Cast<DataGridViewRow>().ToArray();
                    // BeginInvoke runs after the grid has finished with the mouse, so the
                    // reselection is not undone by its own handling.
                    BeginInvoke((Action)(() => Array.ForEach(selected, r => r.Selected = true)));
                }
            };
            dgvLinks.ColumnHeaderMouseClick += (s, e) =>
            {
                // Clicking the current column flips the direction, and any other column starts
                // ascending. Title ascending, then a click on Title gives descending, then a click
                // on Opened gives ascending.
                Settings.LinkListSortDirection = e.ColumnIndex == Settings.LinkListSortColumnIndex && !Settings.LinkListSortDirection;
                Settings.LinkListSortColumnIndex = e.ColumnIndex;
                RefreshLists();
            };

            // the filters
            cmbType.Items.AddRange(new object[] { "All types", "Programs", "Web pages", "Documents", "Folders" });
            // The selected index is compared directly with LinkType in ApplyFilters, so item 1 to
            // 4 must match type numbers 1 to 4, and 0 means no type filter.
            cmbType.SelectedIndex = 0;
            nudReviewPeriod.Value = ReviewPeriod;
            // Text and type only refilter the list in memory. The review period changes which
            // links are read, so it rereads them from the database.
            txbFilter.TextChanged += (s, e) => ApplyFilters();
            cmbType.SelectedIndexChanged += (s, e) => ApplyFilters();
            nudReviewPeriod.ValueChanged += (s, e) => { ReviewPeriod = (int)nudReviewPeriod.Value; RefreshLists(); };
            var btnClose = new RoButton { Text = "Close", Size = new Size(70, 24) };
            btnClose.Click += (s, e) => Close();
            // Escape closes the window through the Close button.
            CancelButton = btnClose;
            var filterBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32, WrapContents = false };
            filterBar.Controls.AddRange(new Control[] { MakeLabel("Find"), txbFilter, cmbType, MakeLabel("Added in the last"), nudReviewPeriod, MakeLabel("days (0: all)"), btnClose });

            // the tags
            lstTags.ContextMenuStrip = tagMenu;
            lstTags.ItemCheck += lstTags_ItemCheck;
            // A right click selects the tag under the pointer, so SelectedTag is that tag when the
            // tag menu opens.
            lstTags.MouseDown += (s, e) =>
            {
                int index = lstTags.IndexFromPoint(e.Location);
                if (e.Button == MouseButtons.Right && index >= 0)
                    lstTags.SelectedIndex = index;
            };
            // The tag mode is stored in Settings as 1 or 0, which is what ApplyFilters reads.
            chkTagsAny.CheckedChanged += (s, e) => { Settings.SearchTagsAny = chkTagsAny.Checked ? 1 : 0; ApplyFilters(); };
            chkWithoutTags.CheckedChanged += (s, e) => ApplyFilters();
            var tagPanel = new Panel { Dock = DockStyle.Left, Width = 190, Padding = new Padding(0, 0, 6, 0) };
            tagPanel.Controls.Add(lstTags);
            tagPanel.Controls.Add(new Label { Text = "Tags", Dock = DockStyle.Top, Height = 18 });
            tagPanel.Controls.Add(chkTagsAny);
            tagPanel.Controls.Add(chkWithoutTags);

            // Docking lays out the last-added control first, so the filter bar takes the full top,
            // the tag panel the left below it and the grid fills the rest. The tag panel works the
            // same way, with the two check boxes at the bottom, the label on top and the list
            // between.
            Controls.Add(dgvLinks);
            Controls.Add(tagPanel);
            Controls.Add(filterBar);

            MakeMenus();
            Load += SearchForm_Load;
            FormClosing += SearchForm_FormClosing;
        }

        private static Label MakeLabel(string p_text) => new() { Text = p_text, AutoSize = true, Margin = new Padding(3, 7, 3, 0) };

        private void MakeMenus()
        {
            linkMenu.Items.Add("Open", null, (s, e) => OpenLinks(SelectedLinks()));
            linkMenu.Items.Add("Edit...", null, (s, e) => EditSelectedLink());
            linkMenu.Items.Add("Remove", null, (s, e) => RemoveLinks(SelectedLinks()));
            linkMenu.Items.Add(new ToolStripSeparator());
            linkMenu.Items.Add("Show in links bar", null, (s, e) => ShowInLinksBar(SelectedLinks(), true));
            linkMenu.Items.Add("Hide from links bar", null, (s, e) => ShowInLinksBar(SelectedLinks(), false));
            linkMenu.Items.Add("Reset use count", null, (s, e) => ResetUseCount(SelectedLinks()));
            // Both items are kept so Opening can enable them only for one selected web page, which
            // makes SelectedLinks()[0] always valid when they are clicked.
            ToolStripItem mnuSearchPage = linkMenu.Items.Add("Use as search page", null, (s, e) => UseAsSearchPage(SelectedLinks()[0]));
            // The returned task is not awaited, and the menu closes at once.
            ToolStripItem mnuCheckPage = linkMenu.Items.Add("Check page", null, (s, e) => _ = CheckPage(SelectedLinks()[0]));
            linkMenu.Items.Add("Desktop shortcut", null, (s, e) => SelectedLinks().ForEach(l => MakeDesktopShortcut(l)));
            linkMenu.Items.Add("Tag with the checked tags", null, (s, e) => TagLinks(SelectedLinks()));
            linkMenu.Items.Add(new ToolStripSeparator());
            linkMenu.Items.Add("Export bookmarks...", null, (s, e) => ExportShownLinks(false));
            linkMenu.Items.Add("Export with tag folders...", null, (s, e) => ExportShownLinks(true));
            // Items need a selection, except the two export items, which export the shown rows.
            linkMenu.Opening += (s, e) =>
            {
                List<Link> selected = SelectedLinks();
                foreach (ToolStripItem item in linkMenu.Items)
                    item.Enabled = selected.Count > 0 || item.Text.StartsWith("Export");
                // Items[1] is Edit only as long as it stays the second item added. It needs
                // exactly one link because EditSelectedLink edits SelectedLinks()[0].
                linkMenu.Items[1].Enabled = selected.Count == 1;    // Edit
                mnuSearchPage.Enabled = mnuCheckPage.Enabled = selected.Count == 1 && selected[0].LinkType == 2;
            };

            mnuMergeInto = new ToolStripMenuItem("Merge into");
            // AskName returns "" on cancel, which NewTag and RenameTag both treat as doing
            // nothing.
            tagMenu.Items.Add("New tag...", null, (s, e) => NewTag(AskName("New tag", "")));
            tagMenu.Items.Add("Rename...", null, (s, e) => RenameTag(SelectedTag, AskName("Rename tag", SelectedTag.TagName)));
            tagMenu.Items.Add(mnuMergeInto);
            tagMenu.Items.Add("Remove from all links", null, (s, e) => RemoveTagFromAllLinks(SelectedTag));
            tagMenu.Items.Add("Delete", null, (s, e) => DeleteTag(SelectedTag));
            tagMenu.Opening += (s, e) =>
            {
                Tag tag = SelectedTag;
                // Starts at 1, so New tag stays enabled when no tag is selected.
                for (int i = 1; i < tagMenu.Items.Count; i++)
                    tagMenu.Items[i].Enabled = tag != null;
                mnuMergeInto.DropDownItems.Clear();
                // The Merge into list is rebuilt on each opening from every other tag. With no tag
                // selected it stays empty and the item is disabled.
                foreach (Tag other in ManageTags.TagsList.Where(t => tag != null && t.TagId != tag.TagId))
                    mnuMergeInto.DropDownItems.Add(other.TagName, null, (s2, e2) => MergeTag(tag, other));
                mnuMergeInto.Enabled = mnuMergeInto.DropDownItems.Count > 0;
            };
        }

        private void SearchForm_Load(object sender, EventArgs e)
        {
            // Defaults to (150, 150) at the current size, and both the stored location and the
            // stored size are applied.
            var metric = UiMetrics.GetMetric(Program.AppMetrics, Name, new UiMetric(Name, new Point(150, 150), Size, false, true));
            Location = metric.Location;
            Size = metric.Size;

            int[] widths = { Settings.DgvWidthTitle, Settings.DgvWidthDescription, Settings.DgvWidthUrl, Settings.DgvWidthOpenCount, Settings.DgvWidthLastOpened, Settings.DgvWidthAddDateTime };
            for (int i = 0; i < widths.Length; i++)
                dgvLinks.Columns[i].Width = Math.Max(20, widths[i]);
            // When this changes the box, its CheckedChanged handler also runs, storing the same
            // value and filtering the list already loaded, before RefreshLists rereads it.
            chkTagsAny.Checked = Settings.SearchTagsAny != 0;
            RefreshLists();
        }

        private void SearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Widths are saved by index in the same order Load reads them back.
            Settings.DgvWidthTitle = dgvLinks.Columns[0].Width;
            Settings.DgvWidthDescription = dgvLinks.Columns[1].Width;
            Settings.DgvWidthUrl = dgvLinks.Columns[2].Width;
            Settings.DgvWidthOpenCount = dgvLinks.Columns[3].Width;
            Settings.DgvWidthLastOpened = dgvLinks.Columns[4].Width;
            Settings.DgvWidthAddDateTime = dgvLinks.Columns[5].Width;
            Settings.UpdateSettings();

            // The window's place is stored in the shared metrics dictionary, which is then saved
            // along with the other windows' entries.
            UiMetrics.SetMetric(Program.AppMetrics, this);
            UiMetrics.SaveMetricsDict(Program.AppMetrics);
        }

        #region Lists and filters
        /// <summary>Reload the tag list and the link list</summary>
        public void RefreshLists()
        {
            // Clamps the stored index into the range of sortColumns, so 9 becomes 5 (addDateTime).
            // Column 3 descending gives the order clause "openCount DESC".
            int column = Math.Max(0, Math.Min(sortColumns.Length - 1, Settings.LinkListSortColumnIndex));
            ManageTags.ReadTagsFromDatabaseToList(Settings.ShowOnlyUnusedTags);
            ManageLinks.ReadLinkzFromDatabaseToList("", "", "", ReviewPeriod, sortColumns[column] + (Settings.LinkListSortDirection ? " DESC" : ""));

            // The tag list's scroll position is restored only if the refilled list is still long
            // enough for it.
            int topTag = lstTags.TopIndex;
            fillingTags = true;
            lstTags.Items.Clear();
            foreach (Tag tag in ManageTags.TagsList)
                lstTags.Items.Add(new CheckedListBoxItem(tag.TagName, tag.TagId, tag.Selected), tag.Selected);
            fillingTags = false;
            if (topTag < lstTags.Items.Count)
                lstTags.TopIndex = topTag;

            // Only the sort column shows a glyph, pointing the way the rows were read.
            foreach (DataGridViewColumn gridColumn in dgvLinks.Columns)
                gridColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
            dgvLinks.Columns[column].HeaderCell.SortGlyphDirection = Settings.LinkListSortDirection ? SortOrder.Descending : SortOrder.Ascending;
            ApplyFilters();
        }

        /// <summary>Show the links of the list that pass the filters</summary>
        internal void ApplyFilters()
        {
            IEnumerable<Link> links = ManageLinks.LinkList;
            // While this is on, the checked tags are ignored and only links with no tag at all are
            // kept.
            if (chkWithoutTags.Checked)
            {
                // The ids go into a HashSet so each link is checked with one lookup.
                var untagged = new HashSet<int>(ManageLinks.ReadLinkzWithoutTagsFromDbToList("", "").Select(l => l.LinkId));
                links = links.Where(l => untagged.Contains(l.LinkId));
            }
            else
            {
                // One set of link ids per checked tag. With tags A {1, 2} and B {2, 3}, Any keeps
                // links 1, 2 and 3, while All keeps only 2. With no tag checked, tags do not
                // filter.
                List<HashSet<int>> tagged = ManageTags.TagsList.Where(t => t.Selected)
                    .Select(t => new HashSet<int>(ManageLinks.ReadLinkIdsWithTag(t.TagId))).ToList();
                if (tagged.Count > 0)
                {
                    links = Settings.SearchTagsAny != 0
                        ? links.Where(l => tagged.Any(ids => ids.Contains(l.LinkId)))
                        : links.Where(l => tagged.All(ids => ids.Contains(l.LinkId)));
                }
            }
            if (cmbType.SelectedIndex > 0)
                links = links.Where(l => l.LinkType == cmbType.SelectedIndex);
            // The text is trimmed and matched case-insensitively as a substring of title,
            // description, target path or arguments, skipping null fields, so " news " finds
            // "Daily News".
            string text = txbFilter.Text.Trim();
            if (text != "")
                links = links.Where(l => new[] { l.Title, l.Description, l.TargetPath, l.Arguments }
                    .Any(field => field != null && field.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));

            // The first visible row is kept and restored only when it is above 0 and still within
            // the refilled rows.
            int firstRow = dgvLinks.FirstDisplayedScrollingRowIndex;
            dgvLinks.Rows.Clear();
            foreach (Link link in links)
            {
                int row = dgvLinks.Rows.Add(link.Title, link.Description, ManageLinks.GetUrlFromLink(link),
                    link.OpenCount, link.LastOpened, link.AddDateTime);
                dgvLinks.Rows[row].Tag = link;
            }
            if (firstRow > 0 && firstRow < dgvLinks.Rows.Count)
                dgvLinks.FirstDisplayedScrollingRowIndex = firstRow;

            // Shows the shown count against all links read, for example "Search links  (12 of
            // 340)".
            TitlebarText = Text + "  (" + dgvLinks.Rows.Count + " of " + ManageLinks.LinkList.Count + ")";
            lstTags.Refresh();      // painted now: Mono leaves the refilled tag list and grid drawn stale otherwise
            dgvLinks.Refresh();
            Invalidate();
        }

        /// <summary>the links the grid shows, in its order</summary>
        internal List<Link> ShownLinks() => dgvLinks.Rows.Cast<DataGridViewRow>().Select(r => (Link)r.Tag).ToList();

        /// <summary>the links selected in the grid, in its order</summary>
        internal List<Link> SelectedLinks() => dgvLinks.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => (Link)r.Tag).ToList();

        /// <summary>the tag last clicked with the right button in the tag list</summary>
        internal Tag SelectedTag => lstTags.SelectedItem is CheckedListBoxItem item ? ManageTags.TagsList.Find(t => t.TagId == item.ItemId) : null;

        private void lstTags_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Skips the checks made while RefreshLists refills the list.
            if (fillingTags)
                return;
            // ItemCheck fires before the check changes, so the new state is read from e.NewValue.
            // The item, the in-memory Tag and the database are all updated before the list is
            // refiltered.
            var item = (CheckedListBoxItem)lstTags.Items[e.Index];
            item.Checked = e.NewValue == CheckState.Checked;
            Tag tag = ManageTags.TagsList.Find(t => t.TagId == item.ItemId);
            if (tag != null)
                tag.Selected = item.Checked;
            ManageTags.UpdateTagSelectedState(item.ItemId, item.Checked);
            ApplyFilters();
        }
        #endregion Lists and filters

        #region Link menu
        /// <summary>
        /// Returns how many of the links ManageLinks.OpenLink reported as opened.
        /// </summary>
        internal int OpenLinks(List<Link> p_links)
        {
            int opened = 0;
            foreach (Link link in p_links)
                if (ManageLinks.OpenLink(link.LinkId, Settings.CheckInternetState))
                    opened++;
            return opened;
        }

        private void EditSelectedLink()
        {
            // Modal, and the lists are reread after the dialog closes, whatever the user did in
            // it.
            new EditLink(SelectedLinks()[0], false).ShowDialog(this);
            RefreshLists();
        }

        internal void RemoveLinks(List<Link> p_links)
        {
            // An empty list skips the database call but still refreshes.
            if (p_links.Count > 0)
                ManageLinks.RemoveBookmarksById(p_links.Select(l => l.LinkId).ToList());
            RefreshLists();
        }

        internal void ShowInLinksBar(List<Link> p_links, bool p_show)
        {
            foreach (Link link in p_links)
                ManageLinks.SetLinksBarVisibiltyState(link, p_show ? 1 : 0);
            RefreshLists();
        }

        internal void ResetUseCount(List<Link> p_links)
        {
            foreach (Link link in p_links)
                ManageLinks.ResetUseData(link);
            RefreshLists();
        }

        internal void UseAsSearchPage(Link p_link)
        {
            ManageLinks.SetAsSearchPage(p_link.LinkId);
            Note.Display("Search page: " + p_link.Title, 2000);
        }

        /// <summary>Tells in a Note whether the link's page answers</summary>
        internal Task CheckPage(Link p_link)
        {
            return InternetConnection.ReportPageAvailability(ManageLinks.GetUrlFromLink(p_link), Settings.CheckInternetState);
        }

        internal bool MakeDesktopShortcut(Link p_link)
        {
            bool made = ManageLinks.CreateDesktopShortcutFromBookmark(p_link);
            if (made)
                Note.Display("Shortcut made on the desktop", 2000, Note.ColorGreen);
            return made;
        }

        /// <summary>Give the links each checked tag</summary>
        internal int TagLinks(List<Link> p_links)
        {
            // Every checked tag is given to all the links. The result is the sum of what
            // AssignTagsToLinkzInDb returns for each tag.
            List<Tag> tags = ManageTags.TagsList.Where(t => t.Selected).ToList();
            if (tags.Count == 0)
            {
                // With no tag checked the user is told and nothing is reread.
                Note.Display("Check the tags to give first", 2000, Note.ColorYellow);
                return 0;
            }
            int count = 0;
            foreach (Tag tag in tags)
                count += ManageLinks.AssignTagsToLinkzInDb(tag.TagId, p_links.Select(l => l.LinkId).ToList());
            RefreshLists();
            return count;
        }

        internal bool ExportBookmarks(List<Link> p_links, string p_filePath, bool p_withTagFolders)
        {
            // The flag picks between a plain bookmarks file and one with a folder per tag, built
            // from all known tags. A note is shown only when the export reports success.
            bool exported = p_withTagFolders
                ? ManageLinks.GenerateHtmlBookmarksFileWithFolders(ManageTags.TagsList, p_links, p_filePath)
                : ManageLinks.GenerateHtmlBookmarksFile(p_links, p_filePath);
            if (exported)
                Note.Display("Bookmarks exported to\n" + p_filePath, 3000, Note.ColorGreen);
            return exported;
        }

        private void ExportShownLinks(bool p_withTagFolders)
        {
            // the export asks itself before it overwrites a file
            using var dialog = new SaveFileDialog { Filter = "Bookmarks (*.html)|*.html", FileName = "bookmarks.html", OverwritePrompt = false };
            // Exports the rows the grid shows, after filtering and in grid order, not the selected
            // ones.
            if (dialog.ShowDialog(this) == DialogResult.OK)
                ExportBookmarks(ShownLinks(), dialog.FileName, p_withTagFolders);
        }
        #endregion Link menu

        #region Tag menu
        /// <summary>Add a tag; an empty name adds nothing, a name already there (in any case) neither</summary>
        /// <returns>the tag of that name, null for an empty name</returns>
        internal Tag NewTag(string p_name)
        {
            // A blank name returns null before any database call.
            if (string.IsNullOrWhiteSpace(p_name))
                return null;
            ManageLinks.AddTagToDb(p_name);
            RefreshLists();
            // The lookup uses the trimmed name and ignores case, so "Work " also finds an existing
            // "work".
            return ManageTags.TagsList.Find(t => string.Equals(t.TagName, p_name.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        internal void RenameTag(Tag p_tag, string p_name)
        {
            // A blank name renames nothing, but the lists are still reread.
            if (!string.IsNullOrWhiteSpace(p_name))
                ManageLinks.UpdateTagInDb(p_tag.TagId, p_name.Trim());
            RefreshLists();
        }

        /// <summary>Move the tag's links to the other tag and remove the tag</summary>
        internal void MergeTag(Tag p_tag, Tag p_into)
        {
            // The merged tag's links move to p_into, and the refresh drops the merged tag from the
            // list.
            ManageLinks.Merge2Tags(p_tag.TagId, p_into.TagId);
            RefreshLists();
        }

        internal void RemoveTagFromAllLinks(Tag p_tag)
        {
            ManageLinks.RemoveTagFromAllBookmarksInDb(p_tag.TagId);
            RefreshLists();
        }

        internal void DeleteTag(Tag p_tag)
        {
            ManageLinks.DeleteTagInDb(p_tag.TagId);
            RefreshLists();
        }

        /// <summary>Ask for a name; "" when cancelled</summary>
        private static string AskName(string p_title, string p_name) => Microsoft.VisualBasic.Interaction.InputBox("Name of the tag", p_title, p_name);
        #endregion Tag menu

    } // end of class SearchForm
}
