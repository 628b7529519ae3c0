/*
 * Calls BasketForm's menu actions directly and checks each one through the database or the file
 * system rather than through controls. The browser test runs a renamed copy of /bin/sleep so that
 * AddRunningBrowsers finds it among the running processes, then renames and removes that browser
 * and follows a link given to it. The settings test flips values, puts the old ones back in memory
 * and rereads the database, so only what the setters stored can pass. Later tests cover the
 * start-at-login shortcut, the saved window places and TreeViewXmlTools' two pairs of write and
 * read calls, whose trees Texts flattens into one string for comparison.
 */
using System.Diagnostics;
using System.Xml;

namespace EldaVia.Tests;

public class BasketMenuTests
{
    [Fact]
    public void Running_browser_added_renamed_and_removed_reads_back_so_and_its_links_fall_back_to_the_default()
    {
        AppStart.Ensure();
        // a running program whose file name names a supported browser
        string folder = Path.Combine(Path.GetTempPath(), "hbbrowser" + Guid.NewGuid().ToString("N").Substring(0, 6));
        Directory.CreateDirectory(folder);
        string exe = Path.Combine(folder, "waterfox" + Guid.NewGuid().ToString("N").Substring(0, 6));
        // sleep with the argument 60 keeps a process alive for the test; UseShellExecute false
        // starts the copied file directly.
        File.Copy("/bin/sleep", exe);
        Process browserProcess = Process.Start(new ProcessStartInfo(exe, "60") { UseShellExecute = false });
        try
        {
            // At least one, since browsers already running on the machine may be found as well.
            Assert.True(BasketForm.AddRunningBrowsers() >= 1);
            WebBrowser browser = ManageWebBrowsers.ReadWebBrowsersListFromDb().Single(b => b.FilePath == exe);
            // The stored name is the whole file name with an initial capital, random suffix
            // included.
            Assert.Equal(General.InitialCap(Path.GetFileName(exe)), browser.BrowserName);

            // A web link with its address in Arguments, given to the new browser so the removal
            // below has a link to reset.
            var link = ManageLinks.AddLinkToDb(new Link { LinkType = 2, TargetPath = "", Arguments = "https://hb.example/" + Guid.NewGuid().ToString("N"), Title = "hb browser link" });
            link.BrowserId = browser.BrowserId;
            ManageLinks.SaveLink(link, false);

            // The padding spaces are expected to be trimmed from the stored name.
            BasketForm.RenameBrowser(browser, "  HB renamed  ");
            Assert.Equal("HB renamed", ManageWebBrowsers.ReadWebBrowsersListFromDb().Single(b => b.BrowserId == browser.BrowserId).BrowserName);
            // Renaming keeps the browser's id, so links given to it stay attached.
            Assert.Equal(browser.BrowserId, ManageLinks.ReadLinkFromDb(link.LinkId).BrowserId);

            BasketForm.RemoveBrowser(browser);
            Assert.DoesNotContain(ManageWebBrowsers.WebBrowserList, b => b.BrowserId == browser.BrowserId);
            // After removal the link's BrowserId reads back as 0, which the test name calls
            // falling back to the default.
            Assert.Equal(0, ManageLinks.ReadLinkFromDb(link.LinkId).BrowserId);
        }
        finally
        {
            // Kill and then WaitForExit, so the copied executable is no longer in use when its
            // folder is deleted.
            browserProcess.Kill();
            browserProcess.WaitForExit();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void Settings_and_links_bars_set_from_the_menu_read_back_from_the_database()
    {
        AppStart.Ensure();
        var basket = new BasketForm();
        // The original values are kept so the same calls can restore them at the end, leaving
        // later tests the settings they started with.
        bool edit = Settings.EditAddedLink, sounds = Settings.SoundEffects, onTop = Settings.BasketTopmost;
        bool docsBar = RibbonSettings.RibbonSettingsDocuments.ShowRibbon;

        BasketForm.SetEditAddedLink(!edit);
        BasketForm.SetSounds(!sounds);
        basket.SetKeepOnTop(!onTop);
        BasketForm.ShowLinksBar(3, !docsBar);
        // Putting the old values back in memory before rereading means only values the setters
        // wrote to the database can make the assertions pass.
        Settings.EditAddedLink = edit;
        Settings.SoundEffects = sounds;
        Settings.BasketTopmost = onTop;
        Assert.True(Settings.ReadSettingsFromDb());
        // The test pairs bar 3 with RibbonSettingsDocuments and with BasketForm.DocsRibbon.
        RibbonSettings.ReadRibbonSettingsFromDb(3);

        // basket.TopMost is checked too, so SetKeepOnTop must change the open form, not only the
        // stored setting.
        Assert.Equal((!edit, !sounds, !onTop, !onTop), (Settings.EditAddedLink, Settings.SoundEffects, Settings.BasketTopmost, basket.TopMost));
        Assert.Equal(!docsBar, RibbonSettings.RibbonSettingsDocuments.ShowRibbon);
        Assert.Equal(!docsBar, BasketForm.DocsRibbon?.Visible == true);

        BasketForm.SetEditAddedLink(edit);
        BasketForm.SetSounds(sounds);
        basket.SetKeepOnTop(onTop);
        BasketForm.ShowLinksBar(3, docsBar);
        basket.Dispose();
    }

    [Fact]
    public void Start_at_login_writes_a_shortcut_to_the_program_and_deletes_it_when_turned_off()
    {
        AppStart.Ensure();

        // The shortcut must exist at Settings.ShortcutPath and point to
        // Application.ExecutablePath, and StartAtLogin must survive a reread from the database.
        BasketForm.SetStartAtLogin(true);
        Assert.True(File.Exists(Settings.ShortcutPath));
        Assert.Equal(Application.ExecutablePath, General.ExtractLnkInfo(Settings.ShortcutPath).Item2.Target);
        Settings.ReadSettingsFromDb();
        Assert.True(Settings.StartAtLogin);

        BasketForm.SetStartAtLogin(false);
        Assert.False(File.Exists(Settings.ShortcutPath));
        Settings.ReadSettingsFromDb();
        Assert.False(Settings.StartAtLogin);
    }

    [Fact]
    public void Places_of_the_basket_and_the_open_search_window_are_saved_and_read_back()
    {
        AppStart.Ensure();
        var basket = new BasketForm { Location = new Point(123, 145), Size = new Size(48, 48) };
        // Opened through BasketForm so that BasketForm.searchForm is set; SaveWindowPlaces is
        // expected to store both forms under the keys "BasketForm" and "SearchForm".
        BasketForm.OpenSearchForm();
        BasketForm.searchForm.Location = new Point(20, 30);
        try
        {
            basket.SaveWindowPlaces();

            MetricsDict metrics = UiMetrics.ReadMetricsDict();
            Assert.Equal(new Point(123, 145), ((UiMetric)metrics["BasketForm"]).Location);
            Assert.Equal(BasketForm.searchForm.Location, ((UiMetric)metrics["SearchForm"]).Location);
        }
        finally
        {
            // In finally, so the search form does not stay open after a failed assertion.
            BasketForm.searchForm.Close();
            basket.Dispose();
        }
    }

    /// <summary>The tree's node texts, each node's children in brackets after it.</summary>
    private static string Texts(TreeNodeCollection p_nodes) =>
        string.Join(",", p_nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Texts(n.Nodes) + ")" : "")));

    [Fact]
    public void A_serialized_tree_deserializes_with_its_node_texts()
    {
        AppStart.Ensure();
        var tree = new TreeView();
        tree.Nodes.Add("Links").Nodes.Add("Web");
        tree.Nodes[0].Nodes.Add("Programs").Nodes.Add("Tools");
        // The accented text checks that node texts beyond ASCII survive the file.
        tree.Nodes.Add("Tags").Nodes.Add("Café");
        string file = Path.Combine(Path.GetTempPath(), "hbtree" + Guid.NewGuid().ToString("N") + ".xml");

        TreeViewXmlTools.SerializeTreeView(tree, file);
        TreeView read = TreeViewXmlTools.DeserializeTreeView(file);

        // Brackets show nesting: "Links(Web,Programs(Tools))" means Web and Programs lie under
        // Links and Tools under Programs.
        Assert.Equal("Links(Web,Programs(Tools)),Tags(Café)", Texts(read.Nodes));
        File.Delete(file);
    }

    [Fact]
    public void An_exported_tree_populates_back_and_a_second_file_replaces_the_first()
    {
        AppStart.Ensure();
        var tree = new TreeView();
        TreeNode root = tree.Nodes.Add("My links");
        // An ampersand and angle brackets in node texts must come back as written after the XML
        // round trip.
        root.Nodes.Add("Web & co").Nodes.Add("<b>");
        root.Nodes.Add("Tools").Nodes.Add("Sub").Nodes.Add("x");
        string file = Path.Combine(Path.GetTempPath(), "hbtree" + Guid.NewGuid().ToString("N") + ".xml"), other = file + "2.xml";
        // A hand-written XML file that exportToXml did not make; populateTreeview is expected to
        // turn elements into nodes, an element's text into a child node and its attributes into
        // the node's Tag.
        File.WriteAllText(other, "<r><b x=\"1\"><c>v</c></b><a y=\"2\">w</a></r>");

        TreeViewXmlTools.exportToXml(tree, file);
        using var closer = new System.Windows.Forms.Timer { Interval = 3000, Enabled = true };   // a fault's message box
        closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
        Assert.Equal("My links(Web & co(<b>),Tools(Sub(x)))", Texts(TreeViewXmlTools.populateTreeview(file).Nodes));

        // Read after the exported file; the tree returned holds only this second file's nodes.
        TreeView read = TreeViewXmlTools.populateTreeview(other);
        Assert.Equal("r(b(c(v)),a(w))", Texts(read.Nodes));
        // Tag holds each element's XmlAttributeCollection, so the indexer finds x on b and y on a.
        Assert.Equal(("1", "2"), (((XmlAttributeCollection)read.Nodes[0].Nodes[0].Tag)["x"]?.Value, ((XmlAttributeCollection)read.Nodes[0].Nodes[1].Tag)["y"]?.Value));
        File.Delete(file);
        File.Delete(other);
    }
}
