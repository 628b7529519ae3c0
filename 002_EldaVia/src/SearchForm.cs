namespace EldaVia
{
    /// <summary>
    /// The search window: finds the links and works on them.
    /// </summary>
    public partial class SearchForm : QuaneLio.RoForm
    {
        #region Fields
        /// <summary>only links added in the last ReviewPeriod days are listed; 0 lists all</summary>
        public static int ReviewPeriod = 0;

        internal DataGridView dgvLinks;
        #endregion

        public SearchForm()
        {
            Name = "SearchForm";
            Text = "Search links";
            TitlebarText = Text;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(900, 500);

            dgvLinks = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            };
            dgvLinks.Columns.Add("title", "Title");
            dgvLinks.Columns.Add("description", "Description");
            dgvLinks.Columns.Add("url", "Url");
            dgvLinks.Columns.Add("openCount", "Opened");
            dgvLinks.Columns.Add("lastOpened", "Last opened");
            dgvLinks.Columns.Add("addDateTime", "Added");
            Controls.Add(dgvLinks);

            Load += (s, e) => RefreshLists();
        }

        /// <summary>Reload the tag list and the link list</summary>
        public void RefreshLists()
        {
            ManageTags.ReadTagsFromDatabaseToList(Settings.ShowOnlyUnusedTags);
            ManageLinks.ReadLinkzFromDatabaseToList("", "", "", ReviewPeriod, "");

            dgvLinks.Rows.Clear();
            foreach (Link link in ManageLinks.LinkList)
            {
                int row = dgvLinks.Rows.Add(link.Title, link.Description, ManageLinks.GetUrlFromLink(link),
                    link.OpenCount, link.LastOpened, link.AddDateTime);
                dgvLinks.Rows[row].Tag = link;
            }
        }

    } // end of class SearchForm
}
