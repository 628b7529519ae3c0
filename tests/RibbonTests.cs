/*
 * Exercises the link bars against the real database. Each test calls AppStart.Ensure, adds its own
 * links with unique titles or targets, and changes bar settings through RibbonSettings or the
 * bar's own menu. It then checks the tiles in RibbonProgsForm.linkGrid and what a reread from the
 * database returns. RibbonSettings keeps shared fields, filled by the last
 * ReadRibbonSettingsFromDb call, beside a per-bar object, so a test reads a bar's settings before
 * noting its old values. Each test that changes settings writes those old values back at its end.
 */
using System.Diagnostics;
using System.Reflection;

namespace EldaVia.Tests;

public class RibbonTests
{
    /// <summary>
    /// One temporary folder for the whole class, shared by every AddLink call. Its random suffix
    /// keeps runs apart, and it is created on first use rather than here.
    /// </summary>
    private static readonly string folder = Path.Combine(Path.GetTempPath(), "ribbon-tests-" + Guid.NewGuid().ToString("N"));

    private static Link AddLink(int p_type, string p_title)
    {
        Directory.CreateDirectory(folder);
        // No file is written at the target; each link just gets its own distinct path in the
        // folder.
        string target = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".txt");
        return ManageLinks.AddLinkToDb(new Link { LinkType = p_type, Title = p_title, TargetPath = target, Arguments = "" });
    }

    /// <summary>The ids of the bar's tiles that are among p_mine, in the bar's order</summary>
    private static int[] TileIds(RibbonProgsForm p_bar, params Link[] p_mine) =>
        p_bar.linkGrid.Controls.OfType<RoLink>().Select(t => t.Id).Where(id => p_mine.Any(l => l.LinkId == id)).ToArray();

    /// <summary>
    /// Sets the documents bar's max and sort order on RibbonSettingsDocuments and saves them under
    /// 3, the link type these tests give documents. Callers pass the old values back through it to
    /// restore them.
    /// </summary>
    private static void SaveDocumentsBar(int p_max, int p_sortBy)
    {
        RibbonSettings.RibbonSettingsDocuments.MaxLinksInRibbon = p_max;
        RibbonSettings.RibbonSettingsDocuments.SortBy = p_sortBy;
        RibbonSettings.UpdateRibbonSettingsInDb(3);
    }

    [Fact]
    public void A_bar_holds_only_its_types_shown_links_at_most_the_max_in_the_sort_order()
    {
        AppStart.Ensure();
        RibbonSettings.ReadRibbonSettingsFromDb(3);
        int oldMax = RibbonSettings.MaxLinksInRibbon, oldSort = RibbonSettings.SortBy;
        // Only fields whose form is already disposed are set to null; live bars are left alone.
        foreach (FieldInfo f in typeof(BasketForm).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => (f.GetValue(null) as Form)?.IsDisposed == true))
            f.SetValue(null, null);     // a bar another test closed

        string tag = Guid.NewGuid().ToString("N");
        // Added in the order b, c, a, so by age a is newest, then c, then b. By title they run A,
        // B, C, and the uses below give c two, b one and a none.
        Link b = AddLink(3, "B bar " + tag), c = AddLink(3, "C bar " + tag), a = AddLink(3, "A bar " + tag);
        // Both extra titles start with 0, so either would lead a title sort if it got in. The
        // hidden link stays type 3, and the folder link is type 4, another bar's type.
        Link hidden = AddLink(3, "0 hidden " + tag), folderLink = AddLink(4, "0 folder " + tag);
        ManageLinks.RegisterLastUse(c.LinkId);
        ManageLinks.RegisterLastUse(c.LinkId);
        ManageLinks.RegisterLastUse(b.LinkId);

        // newest first, at most 2: the search window's hide reloads the bars
        SaveDocumentsBar(2, 2);
        Assert.True(ManageLinks.SetLinksBarVisibiltyState(hidden, 0));
        RibbonProgsForm bar = BasketForm.DocsRibbon;
        Assert.Equal(2, bar.linkGrid.Controls.Count);
        Assert.Equal(new[] { a.LinkId, c.LinkId }, TileIds(bar, a, b, c, hidden, folderLink));

        // Sort 0 orders by title: A, B, C. The hidden link stays out despite its leading 0.
        SaveDocumentsBar(100000, 0);
        bar.LoadLinksIntoPanel(3);
        Assert.Equal(new[] { a.LinkId, b.LinkId, c.LinkId }, TileIds(bar, a, b, c, hidden, folderLink));

        // Sort 1 orders by use: c with two uses, then b with one, then a with none.
        SaveDocumentsBar(100000, 1);
        bar.LoadLinksIntoPanel(3);
        Assert.Equal(new[] { c.LinkId, b.LinkId, a.LinkId }, TileIds(bar, a, b, c, hidden, folderLink));
        // The type-4 link shows in the folders bar instead.
        Assert.Contains(folderLink.LinkId, BasketForm.FoldersRibbon.linkGrid.Controls.OfType<RoLink>().Select(t => t.Id));

        SaveDocumentsBar(oldMax, oldSort);
    }

    [Fact]
    public void A_setting_changed_from_the_bar_menu_is_saved_and_the_bar_reloaded()
    {
        AppStart.Ensure();
        // A folders bar (4) built on its own. The old vertical, shown and colour values are kept
        // for restoring at the end.
        var bar = new RibbonProgsForm(4);
        bar.LoadLinksIntoPanel(4);
        bool vertical = RibbonSettings.VerticalRibbon, shown = RibbonSettings.ShowRibbon;
        Color colour = RibbonSettings.RibbonBackColor;

        // The Vertical item toggles the layout. The reread from the database below shows that both
        // changes were saved, not just held in memory.
        bar.barMenu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Vertical").PerformClick();
        bar.SetBackColour(Color.FromArgb(255, 12, 34, 56));
        RibbonSettings.ReadRibbonSettingsFromDb(4);
        Assert.Equal(!vertical, RibbonSettings.VerticalRibbon);
        Assert.Equal(!vertical, RibbonSettings.RibbonSettingsFolders.VerticalRibbon);
        Assert.Equal(Color.FromArgb(255, 12, 34, 56).ToArgb(), RibbonSettings.RibbonBackColor.ToArgb());
        // A vertical bar lays tiles TopDown and a horizontal one LeftToRight, so after the toggle
        // the grid takes the direction opposite the old setting.
        Assert.Equal(vertical ? FlowDirection.LeftToRight : FlowDirection.TopDown, bar.linkGrid.FlowDirection);
        Assert.Equal(Color.FromArgb(255, 12, 34, 56).ToArgb(), bar.BackColor.ToArgb());

        // The bar is shown first so the Hide item's effect on Visible can be seen. Hide must also
        // save ShowRibbon as false and make IsRibbonActive(4) report false.
        bar.Show();
        bar.barMenu.Items.OfType<ToolStripItem>().Single(i => i.Text == "Hide").PerformClick();
        Assert.False(bar.Visible);
        RibbonSettings.ReadRibbonSettingsFromDb(4);
        Assert.False(RibbonSettings.ShowRibbon);
        Assert.False(ManageLinks.IsRibbonActive(4));

        // Toggling again and setting the old colour undo the changes. ShowRibbon is written
        // directly because Hide left it false.
        bar.ToggleVertical();
        bar.SetBackColour(colour);
        RibbonSettings.RibbonSettingsFolders.ShowRibbon = shown;
        RibbonSettings.UpdateRibbonSettingsInDb(4);
        bar.Close();
    }

    [Fact]
    public void A_click_on_a_tile_opens_its_link_and_counts_the_use()
    {
        AppStart.Ensure();
        Directory.CreateDirectory(folder);
        // A shell script that writes a file beside itself when run. It is made executable so the
        // open can be seen on disk.
        string script = Path.Combine(folder, "bar-program-" + Guid.NewGuid().ToString("N") + ".sh");
        string written = script + ".out";
        File.WriteAllText(script, "#!/bin/sh\necho opened > '" + written + "'\n");
        Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
        Link link = ManageLinks.AddLinkToDb(new Link { LinkType = 1, Title = "Bar program", TargetPath = script, Arguments = "" });
        // The open count before the click, so the test can check it rises by exactly one.
        int count = ManageLinks.ReadLinkFromDb(link.LinkId).OpenCount;
        ManageLinks.ReadLinkzFromDatabaseToList("", "", "", SearchForm.ReviewPeriod, "");

        var bar = new RibbonProgsForm(1);
        RibbonSettings.ReadRibbonSettingsFromDb(1);
        int oldSort = RibbonSettings.SortBy;
        bar.SetSortBy(2);       // newest first: this link is in the bar
        RoLink tile = bar.linkGrid.Controls.OfType<RoLink>().Single(t => t.Id == link.LinkId);

        var press = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
        // OnMouseDown and OnMouseUp are protected, so they are called through reflection, press
        // then release, as a real left click would arrive.
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tile, new object[] { press });
        typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tile, new object[] { press });

        // Polls every 50 ms for about five seconds at most, since the script runs in its own
        // process.
        for (int i = 0; i < 100 && !File.Exists(written); i++) Thread.Sleep(50);
        Assert.True(File.Exists(written));
        Assert.Equal(count + 1, ManageLinks.ReadLinkFromDb(link.LinkId).OpenCount);
        bar.SetSortBy(oldSort);
        bar.Close();
    }

    [Fact]
    public void A_bar_whose_settings_cannot_be_read_keeps_its_own()
    {
        AppStart.Ensure();
        RibbonSettings.ReadRibbonSettingsFromDb(3);
        int oldMax = RibbonSettings.MaxLinksInRibbon, oldSort = RibbonSettings.SortBy;
        RibbonSettings.ReadRibbonSettingsFromDb(2);
        int webMax = RibbonSettings.RibbonSettingsWebPages.MaxLinksInRibbon;
        // webMax + 9 makes those fields differ from the web bar's max, so a failed read that fell
        // back on them would show up.
        SaveDocumentsBar(webMax + 9, oldSort);          // the shared fields hold another bar's settings
        using (var cn = new System.Data.SQLite.SQLiteConnection("Data Source=" + Program.DatabaseFile))
        {
            cn.Open();
            // A NULL maxLinks in the row with ribbonLinkStyle 2 makes the
            // ReadRibbonSettingsFromDb(2) call below fail.
            new System.Data.SQLite.SQLiteCommand("UPDATE ribbonSettings SET maxLinks = NULL WHERE ribbonLinkStyle = 2;", cn).ExecuteNonQuery();
        }
        using var closer = AppStart.CloseMessages(200);      // the read's error message is modal

        // The failed read returns false and leaves RibbonSettingsWebPages at webMax instead of
        // taking webMax + 9.
        Assert.False(RibbonSettings.ReadRibbonSettingsFromDb(2));
        Assert.Equal(webMax, RibbonSettings.RibbonSettingsWebPages.MaxLinksInRibbon);
        // Writes the kept web-page settings back over the row emptied above, then the documents
        // bar's old values.
        RibbonSettings.UpdateRibbonSettingsInDb(2);
        SaveDocumentsBar(oldMax, oldSort);
    }
}
