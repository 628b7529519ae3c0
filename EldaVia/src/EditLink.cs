namespace EldaVia
{
    /// <summary>
    /// The window that edits a link's fields.
    /// </summary>
    public partial class EditLink : QuaneLio.RoForm
    {
        #region Fields
        /// <summary>the title of the link being edited (TextIconProps reads it)</summary>
        public static string CurrentLinkTitle;

        internal Link currentLink;
        private readonly bool isNew;

        internal TextBox txbTitle = new();
        internal TextBox txbDescription = new();
        internal TextBox txbTarget = new();
        internal TextBox txbArguments = new();
        internal ComboBox cmbBrowser = new() { DropDownStyle = ComboBoxStyle.DropDownList };
        internal CheckBox chkFavourite = new() { Text = "Favourite" };
        internal CheckBox chkRunAsAdmin = new() { Text = "Run as administrator" };
        internal CheckBox chkNeedsInternet = new() { Text = "Needs internet" };
        internal CheckBox chkShowInBar = new() { Text = "Show in links bar" };
        internal PictureBox picIcon = new() { Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom };
        internal RoButton btnTextIcon = new() { Text = "Text icon", Size = new Size(90, 30) };
        internal RoButton btnSave = new() { Text = "Save", Size = new Size(90, 30) };
        internal RoButton btnCancel = new() { Text = "Cancel", Size = new Size(90, 30), DialogResult = DialogResult.Cancel };

        // the text icon made by MakeTextIconForm, stored on Save
        private Bitmap newIcon;
        private string newTextIconProps;
        #endregion

        public EditLink(Link p_link, bool p_isNew)
        {
            Name = "EditLink";
            Text = p_isNew ? "New link" : "Edit link";
            TitlebarText = Text;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(480, 450);
            Padding = new Padding(0, TitlebarHeight, 0, 0);

            currentLink = p_link;
            isNew = p_isNew;
            CurrentLinkTitle = p_link.Title;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Title", txbTitle);
            AddRow(table, "Description", txbDescription);
            AddRow(table, "Target", txbTarget);
            AddRow(table, "Arguments", txbArguments);
            AddRow(table, "Browser", cmbBrowser);
            AddRow(table, "", chkFavourite);
            AddRow(table, "", chkRunAsAdmin);
            AddRow(table, "", chkNeedsInternet);
            AddRow(table, "", chkShowInBar);
            AddRow(table, "Icon", picIcon);
            AddRow(table, "", btnTextIcon);
            btnTextIcon.Click += (s, e) => MakeTextIcon();

            btnSave.Click += (s, e) => { if (SaveChanges()) { DialogResult = DialogResult.OK; Close(); } };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnSave);
            Controls.Add(table);
            Controls.Add(buttons);
            CancelButton = btnCancel;

            ShowLink();
        }

        private static void AddRow(TableLayoutPanel p_table, string p_label, Control p_control)
        {
            p_control.Dock = p_control is PictureBox or RoButton ? DockStyle.None : DockStyle.Fill;
            p_table.Controls.Add(new Label { Text = p_label, AutoSize = true, Anchor = AnchorStyles.Left });
            p_table.Controls.Add(p_control);
        }

        /// <summary>Fill the controls from the link</summary>
        private void ShowLink()
        {
            txbTitle.Text = currentLink.Title;
            txbDescription.Text = currentLink.Description;
            txbTarget.Text = currentLink.TargetPath;
            txbArguments.Text = currentLink.Arguments;
            chkFavourite.Checked = currentLink.Favourite;
            chkRunAsAdmin.Checked = currentLink.RunAsAdmin;
            chkNeedsInternet.Checked = currentLink.NeedsInternet;
            chkShowInBar.Checked = currentLink.AddToToolbar > 0;
            picIcon.Image = currentLink.LinkIcon;

            cmbBrowser.Items.Add(new WebBrowser(0, "Default", ""));
            foreach (WebBrowser browser in ManageWebBrowsers.ReadWebBrowsersListFromDb() ?? [])
                cmbBrowser.Items.Add(browser);
            cmbBrowser.DisplayMember = "BrowserName";
            cmbBrowser.SelectedIndex = Math.Max(0, cmbBrowser.Items.Cast<WebBrowser>().ToList().FindIndex(b => b.BrowserId == currentLink.BrowserId));
        }

        /// <summary>Make a text icon for the link; it is shown now and stored on Save</summary>
        private void MakeTextIcon()
        {
            // the form sets the TextIconProps of the link it gets: give it a copy (holding the icon made so far), so that Cancel changes nothing
            var vIconForm = new MakeTextIconForm(new Link(currentLink) { TextIconProps = newTextIconProps ?? currentLink.TextIconProps }, Settings.LinkIconSize, txbTitle.Text);
            if (vIconForm.ShowDialog(this) == DialogResult.OK)
            {
                newIcon = vIconForm.ResultBitmap;
                newTextIconProps = vIconForm.CurrentIconPropsString;
                picIcon.Image = newIcon;
            }
        }

        /// <summary>Take the controls' values into the link and save it</summary>
        internal bool SaveChanges()
        {
            currentLink.Title = txbTitle.Text;
            currentLink.Description = txbDescription.Text;
            currentLink.TargetPath = txbTarget.Text;
            currentLink.Arguments = txbArguments.Text;
            currentLink.BrowserId = ((WebBrowser)cmbBrowser.SelectedItem).BrowserId;
            currentLink.Favourite = chkFavourite.Checked;
            currentLink.RunAsAdmin = chkRunAsAdmin.Checked;
            currentLink.NeedsInternet = chkNeedsInternet.Checked;
            currentLink.AddToToolbar = chkShowInBar.Checked ? Math.Max(1, currentLink.AddToToolbar) : 0;
            if (newIcon != null)
            {
                currentLink.LinkIcon = newIcon;
                currentLink.TextIconProps = newTextIconProps;
            }
            currentLink.LastEdited = General.MakeDateStringYMDHHMMSS(DateTime.Now, false);

            if (!ManageLinks.SaveLink(currentLink, false))
                return false;

            if (BasketForm.searchForm != null && !BasketForm.searchForm.IsDisposed)
                BasketForm.searchForm.RefreshLists();
            return true;
        }

    } // end of class EditLink
}
