/*
 * Drives the search window, SearchForm, against the real database and real processes. Each test
 * adds links carrying a fresh Guid token in titles or targets, narrows the grid to them through
 * txbFilter, and calls the form's actions directly. Effects are checked where they land: rows
 * reread through ManageLinks, files written by launched shell scripts or exports, a desktop folder
 * redirected through XDG_DESKTOP_DIR, and the Note's text read by reflection. OpenForm unchecks
 * every tag so that only a test's own filters narrow the list. WaitFor polls for results that
 * another process produces.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;

namespace EldaVia.Tests;

public class SearchTests
{
    internal static string NewFolder()
    {
        // A fresh folder under the temp path on each call, so tests never see each other's files.
        string folder = Path.Combine(Path.GetTempPath(), "search-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    internal static Link AddLink(int p_type, string p_title, string p_target, string p_arguments) =>
        ManageLinks.AddLinkToDb(new Link { LinkType = p_type, Title = p_title, TargetPath = p_target, Arguments = p_arguments });

    /// <summary>The search window shown, with no tag checked and no filter set</summary>
    internal static SearchForm OpenForm()
    {
        var form = new SearchForm();
        form.Show();
        for (int i = 0; i < form.lstTags.Items.Count; i++)
            form.lstTags.SetItemChecked(i, false);
        return form;
    }

    /// <summary>
    /// Keeps only titles carrying the test's token, so links from other tests drop out. It sorts
    /// them so the comparison does not depend on grid or selection order.
    /// </summary>
    internal static string[] Titles(IEnumerable<Link> p_links, string p_token) =>
        p_links.Select(l => l.Title).Where(t => t.Contains(p_token)).OrderBy(t => t).ToArray();

    private static string WriteScript(string p_path, string p_body)
    {
        // A shebang line comes first and the file is marked executable, so the path can be started
        // as a program. The chmod is waited for, so the script is runnable once this returns.
        File.WriteAllText(p_path, "#!/bin/sh\n" + p_body + "\n");
        Process.Start("chmod", "+x " + p_path).WaitForExit();
        return p_path;
    }

    private static bool WaitFor(Func<bool> p_done)
    {
        // Checks up to 100 times, 50 ms apart, about five seconds in all. The last check is
        // returned, so false means the condition never came true in time.
        for (int i = 0; i < 100 && !p_done(); i++)
            Thread.Sleep(50);
        return p_done();
    }

    /// <summary>The text of the Note on screen</summary>
    private static string NoteText()
    {
        // Both openNote and noteText are private, so they are read through reflection.
        var note = (Note)typeof(Note).GetField("openNote", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return (string)typeof(Note).GetField("noteText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(note);
    }

    [Fact]
    public void Opening_a_program_link_runs_it_with_its_argument_and_counts_one_use()
    {
        AppStart.Ensure();
        string folder = NewFolder(), output = Path.Combine(folder, "out.txt");
        // The script is named .cmd but runs as a shell script. It writes to the path given as its
        // first argument.
        string script = WriteScript(Path.Combine(folder, "write.cmd"), "echo opened > \"$1\"");
        // The output path rides in TargetPath after the script, separated by a space, with
        // Arguments empty. The file appearing shows that the argument reached the script.
        Link link = AddLink(1, "Script " + Guid.NewGuid().ToString("N"), script + " " + output, "");
        SearchForm form = OpenForm();
        using var closer = AppStart.CloseMessages();

        int before = ManageLinks.ReadLinkFromDb(link.LinkId).OpenCount;
        // OpenLinks returns how many links it opened, here the single one.
        Assert.Equal(1, form.OpenLinks([link]));
        Assert.True(WaitFor(() => File.Exists(output)));
        Link opened = ManageLinks.ReadLinkFromDb(link.LinkId);
        Assert.Equal(before + 1, opened.OpenCount);
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", opened.LastOpened);   // sorts with the other dates
        form.Close();
    }

    [Fact]
    public void A_document_kept_in_the_arguments_opens_through_the_shell()
    {
        AppStart.Ensure();
        string folder = NewFolder();
        // The document is the script itself, which writes opened.txt into its own folder through
        // dirname of $0, so no output path has to be passed.
        string document = WriteScript(Path.Combine(folder, "notes.sh"), "echo opened > \"$(dirname \"$0\")/opened.txt\"");
        // A type-3 link with an empty TargetPath: the path sits in Arguments, and the link must
        // still open.
        Link link = AddLink(3, "Notes " + Guid.NewGuid().ToString("N"), "", document);
        SearchForm form = OpenForm();
        using var closer = AppStart.CloseMessages();

        Assert.Equal(1, form.OpenLinks([link]));
        Assert.True(WaitFor(() => File.Exists(Path.Combine(folder, "opened.txt"))));
        form.Close();
    }

    [Fact]
    public void The_text_and_type_filters_narrow_the_list()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        // The token is in the titles of the web and document links but only in the target path of
        // Prog one. A match on all three shows the filter searches targets too.
        AddLink(2, "Web " + token, "", "http://127.0.0.1/" + token);
        AddLink(3, "Doc " + token, "/tmp/" + token + ".txt", "");
        AddLink(1, "Prog one", "/opt/" + token + "/prog.exe", "");
        SearchForm form = OpenForm();

        // Upper-casing the token checks that matching ignores case.
        form.txbFilter.Text = token.ToUpper();
        Assert.Equal(3, form.ShownLinks().Count);
        // Type index 2 leaves only the type-2 web link.
        form.cmbType.SelectedIndex = 2;
        Assert.Equal(new[] { "Web " + token }, form.ShownLinks().Select(l => l.Title));
        form.Close();
    }

    [Fact]
    public void Remove_takes_the_selected_links_and_their_tag_rows_away()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        Link a = AddLink(3, "A " + token, "/tmp/a" + token, ""), b = AddLink(3, "B " + token, "/tmp/b" + token, "");
        int tagId = ManageLinks.AddTagToDb("remove " + token);
        // Both links carry one tag, so the removal of their tag rows can be checked afterwards.
        ManageLinks.AssignTagsToLinkzInDb(tagId, [a.LinkId, b.LinkId]);
        SearchForm form = OpenForm();
        form.txbFilter.Text = token;

        form.dgvLinks.SelectAll();
        // Rows are selected in the grid, then SelectedLinks turns them into the links RemoveLinks
        // deletes.
        form.RemoveLinks(form.SelectedLinks());
        Assert.Empty(form.ShownLinks());
        // ReadLinkFromDb gives back a link with LinkId 0 when no row exists, so 0 here means the
        // link was deleted.
        Assert.Equal(0, ManageLinks.ReadLinkFromDb(a.LinkId).LinkId);
        Assert.Equal(0, ManageLinks.ReadLinkFromDb(b.LinkId).LinkId);
        Assert.Empty(ManageLinks.ReadLinkIdsWithTag(tagId));
        form.Close();
    }

    [Fact]
    public void The_exports_hold_the_links_addresses_and_titles_and_the_tag_folders()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N"), folder = NewFolder();
        Link web = AddLink(2, "Page " + token, "", "http://127.0.0.1/" + token), second = AddLink(2, "Second " + token, "", "http://127.0.0.1/2" + token);
        int tagId = ManageLinks.AddTagToDb("folder " + token);
        ManageLinks.AssignTagsToLinkzInDb(tagId, [web.LinkId, second.LinkId]);
        SearchForm form = OpenForm();
        form.txbFilter.Text = token;

        // Passing false writes a flat list of bookmarks; passing true below groups them under one
        // heading per tag.
        Assert.True(form.ExportBookmarks(form.ShownLinks(), Path.Combine(folder, "plain.html"), false));
        string plain = File.ReadAllText(Path.Combine(folder, "plain.html"));
        Assert.Contains("HREF=\"http://127.0.0.1/" + token + "\"", plain);
        Assert.Contains(">Page " + token + "</A>", plain);

        Assert.True(form.ExportBookmarks(form.ShownLinks(), Path.Combine(folder, "folders.html"), true));
        string folders = File.ReadAllText(Path.Combine(folder, "folders.html"));
        // The tag's name is written as an H3 heading, with a space before the closing tag.
        Assert.Contains("folder " + token + " </H3>", folders);
        Assert.Contains("HREF=\"http://127.0.0.1/" + token + "\"", folders);
        Assert.Contains(">Page " + token + "</A>", folders);
        // the tag folder's list follows its heading, holds both links and is closed as every list is
        Assert.Matches("folder " + token + @" </H3>\s*<DL><p>\s*<DT><A [^\n]*</A>\s*<DT><A [^\n]*</A>\s*</DL><p>", folders);
        // Equal counts of opening and closing DL tags show that no list is left open anywhere in
        // the file.
        Assert.Equal(Regex.Matches(folders, "<DL>").Count, Regex.Matches(folders, "</DL>").Count);
        form.Close();
    }

    [Fact]
    public void A_desktop_shortcut_reads_back_with_the_links_target()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N"), desktop = NewFolder();
        string oldDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);     // where Mono finds the desktop
        try
        {
            Link program = AddLink(1, "Prog " + token, "/opt/" + token + "/prog.exe", "");
            Link web = AddLink(2, "Web " + token, "", "http://127.0.0.1/" + token);
            SearchForm form = OpenForm();

            // A program link becomes a .lnk named after its title. Reading it back with
            // ExtractLnkInfo must give the link's TargetPath.
            Assert.True(form.MakeDesktopShortcut(program));
            (bool ok, ShellLinkInfo info) = General.ExtractLnkInfo(Path.Combine(desktop, "Prog " + token + ".lnk"));
            Assert.True(ok);
            Assert.Equal(program.TargetPath, info.Target);

            // A web link becomes a .url file holding a URL= line.
            Assert.True(form.MakeDesktopShortcut(web));
            Assert.Contains("URL=http://127.0.0.1/" + token, File.ReadAllText(Path.Combine(desktop, "Web " + token + ".url")));
            form.Close();
        }
        finally
        {
            // Restored even when an assert fails, since the variable is process-wide.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", oldDesktop);
        }
    }

    [Fact]
    public void A_page_check_reports_a_page_that_answers_404_not_accessible()
    {
        AppStart.Ensure();
        // Binding to port 0 lets the system pick a free port. It is released again so HttpListener
        // can take it.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string site = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        using var server = new HttpListener();
        server.Prefixes.Add(site);
        server.Start();
        // Serves requests on a background task. /ok gets 200, /slow gets no reply at all, and
        // every other path gets 404.
        _ = Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context = server.GetContext();
                if (context.Request.Url.AbsolutePath == "/slow") continue;     // answers later than the check waits
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/ok" ? 200 : 404;
                context.Response.Close();
            }
        });
        bool checkState = Settings.CheckInternetState;
        Settings.CheckInternetState = false;        // a local page needs no Internet connection
        SearchForm form = OpenForm();
        try
        {
            // Each page is checked in turn, and the Note's text must match exactly, spacing
            // included.
            foreach ((string page, string said) in new[] { ("missing", "Page is not accessible  (Url_not_accessible)"), ("ok", "Page is accessible"), ("slow", "Request for page timed out ") })
            {
                Task check = form.CheckPage(AddLink(2, "Check " + Guid.NewGuid().ToString("N"), "", site + page));
                // Messages are pumped while waiting, so any part of the check that runs on the
                // window's thread, such as showing the Note, can go on.
                while (!check.IsCompleted)
                    Application.DoEvents();
                Assert.Equal(said, NoteText());
            }
        }
        finally
        {
            // Restored even when an assert fails.
            Settings.CheckInternetState = checkState;
            form.Close();
        }
    }

    [Fact]
    public void Reset_use_links_bar_and_search_page_are_stored()
    {
        AppStart.Ensure();
        Link link = AddLink(2, "Stored " + Guid.NewGuid().ToString("N"), "", "http://127.0.0.1/" + Guid.NewGuid().ToString("N"));
        // One recorded use makes OpenCount non-zero, so the reset to 0 can be seen.
        ManageLinks.RegisterLastUse(link.LinkId);
        int oldSearchPage = Settings.SearchPageId;
        SearchForm form = OpenForm();

        form.ResetUseCount([link]);
        // Passing false takes the link out of the links bar, which is stored as AddToToolbar 0.
        form.ShowInLinksBar([link], false);
        Link stored = ManageLinks.ReadLinkFromDb(link.LinkId);
        Assert.Equal(0, stored.OpenCount);
        Assert.Equal(0, stored.AddToToolbar);

        form.UseAsSearchPage(link);
        // Zeroing the in-memory id before rereading shows that the id came from the database.
        Settings.SearchPageId = 0;
        Settings.ReadSettingsFromDb();
        Assert.Equal(link.LinkId, Settings.SearchPageId);
        // Puts back the earlier search page, or clears it when there was none.
        if (oldSearchPage > 0) ManageLinks.SetAsSearchPage(oldSearchPage); else ManageLinks.ClearSearchPage();
        form.Close();
    }

    [Fact]
    public void A_refill_paints_the_tag_list_with_its_checks_and_the_grid_with_its_rows_at_once()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        Link link = AddLink(3, "Painted " + token, "/tmp/p" + token, "");
        SearchForm form = OpenForm();
        // A new tag on this link alone, checked in the list, so the refill should show one checked
        // tag and one row.
        Tag tag = form.NewTag("painted " + token);
        ManageLinks.AssignTagsToLinkzInDb(tag.TagId, [link.LinkId]);
        int index = form.lstTags.Items.Cast<CheckedListBoxItem>().ToList().FindIndex(i => i.ItemId == tag.TagId);
        form.lstTags.SetItemChecked(index, true);
        // Lets pending paints run first, so the handlers below see only paints caused by
        // RefreshLists.
        Application.DoEvents();
        // -1 marks a control that was never painted; each handler records its count at paint time.
        int paintedChecks = -1, paintedRows = -1;
        form.lstTags.Paint += (s, e) => paintedChecks = form.lstTags.CheckedIndices.Count;
        form.dgvLinks.Paint += (s, e) => paintedRows = form.dgvLinks.Rows.Count;

        // The asserts right after the call need the paints done during it, not left queued.
        form.RefreshLists();        // as a click on a column header does
        Assert.Equal(1, paintedChecks);
        Assert.Equal(1, paintedRows);
        form.lstTags.SetItemChecked(index, false);
        form.Close();
    }

    [Fact]
    public void A_right_click_keeps_a_selection_it_falls_in_and_else_selects_the_clicked_link_alone()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        Link a = AddLink(3, "A " + token, "/tmp/a" + token, ""), b = AddLink(3, "B " + token, "/tmp/b" + token, "");
        SearchForm form = OpenForm();
        form.txbFilter.Text = token;
        // Sends a right press and release 5 px inside the first cell of the given row through the
        // grid's protected handlers, then lets queued messages run.
        void RightClick(int p_row)
        {
            Rectangle cell = form.dgvLinks.GetCellDisplayRectangle(0, p_row, false);
            var click = new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0);
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(DataGridView).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.dgvLinks, [click]);
            Application.DoEvents();
        }

        // With both rows selected, a right-click on row 1 keeps both selected.
        form.dgvLinks.SelectAll();
        RightClick(1);
        Assert.Equal(new[] { a.Title, b.Title }, Titles(form.SelectedLinks(), token));
        // With only row 0 selected, a right-click on row 1 leaves that row's link, b, selected
        // alone.
        form.dgvLinks.ClearSelection();
        form.dgvLinks.Rows[0].Selected = true;
        RightClick(1);
        Assert.Equal(new[] { b.Title }, Titles(form.SelectedLinks(), token));
        form.Close();
    }
}
