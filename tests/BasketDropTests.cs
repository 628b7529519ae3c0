/*
 * Drives BasketForm's DropPaths and DropText directly, as a drop onto the basket would, and checks
 * what lands in the linkz table of the EldaVia.db under the temporary LOCALAPPDATA that AppStart
 * sets. NewBasket starts the app once and fixes the two settings the drops read, so a drop opens
 * no edit dialog unless a test asks for it. NewFile puts small files in one drop folder shared by
 * the whole run. ReadLink queries the database with its own connection, so the tests see what was
 * stored rather than what the app holds in memory. Drops that open modal forms are given timers
 * that close them, because the drop call returns only after they close.
 */
using System.Data.SQLite;
using System.Drawing.Imaging;
using System.Net;
using System.Net.Sockets;

namespace EldaVia.Tests;

public class BasketDropTests
{
    /// <summary>
    /// One folder for the whole run; the random eight-character suffix keeps it apart from other
    /// runs, and every test of the class writes into it, so folder and file names must differ
    /// between tests.
    /// </summary>
    private static readonly string DropFolder = Path.Combine(Path.GetTempPath(), "hbdrop" + Guid.NewGuid().ToString("N").Substring(0, 8));

    private static BasketForm NewBasket()
    {
        // Must come first: it sets LOCALAPPDATA and runs Main, so the database that ReadLink opens
        // exists before a basket is made.
        AppStart.Ensure();
        // Off, so that a drop adds its link without opening EditLink modally, which would block
        // the test until something closed it.
        Settings.EditAddedLink = false;
        Settings.SoundEffects = true;
        Directory.CreateDirectory(DropFolder);
        return new BasketForm();
    }

    private static string NewFile(string p_name)
    {
        string path = Path.Combine(DropFolder, p_name);
        File.WriteAllText(path, "hb");
        return path;
    }

    /// <summary>The stored link whose target path or arguments is p_address: type, title, icon</summary>
    private static (long type, string title, Bitmap icon)? ReadLink(string p_address)
    {
        string db = Path.Combine(Environment.GetEnvironmentVariable("LOCALAPPDATA"), "EldaVia", "EldaVia.db");
        using var connection = new SQLiteConnection("Data Source=" + db + ";Version=3;");
        connection.Open();
        // One parameter serves both columns: file links are found by targetPath, while web links
        // keep their address in arguments, as BasketMenuTests also builds them.
        using var command = new SQLiteCommand("SELECT linkType, title, linkIcon FROM linkz WHERE targetPath = @a OR arguments = @a;", connection);
        command.Parameters.AddWithValue("@a", p_address);
        using var reader = command.ExecuteReader();
        // Null when no row matches, so a caller's .Value throws InvalidOperationException and the
        // test fails at that link.
        if (!reader.Read()) return null;
        // linkIcon holds image bytes; a NULL column gives a null icon, which the url-file case
        // expects when no network is up.
        Bitmap icon = reader.IsDBNull(2) ? null : new Bitmap(new MemoryStream((byte[])reader.GetValue(2)));
        return (reader.GetInt64(0), reader.GetString(1), icon);
    }

    [Fact]
    public void Dropped_folder_program_document_and_shortcut_are_stored_with_their_type_title_and_icon()
    {
        BasketForm basket = NewBasket();
        string folder = Path.Combine(DropFolder, "projects");
        Directory.CreateDirectory(folder);
        string sale = Path.Combine(DropFolder, "50% off");   // '%' separates the text icon's fields
        Directory.CreateDirectory(sale);
        string exe = NewFile("hbtool.exe");
        string document = NewFile("notes.txt");
        string lnkTarget = NewFile("report.txt");
        string lnk = Path.Combine(DropFolder, "my report.lnk");
        var shortcut = new IWshRuntimeLibrary.WshShell().CreateShortcut(lnk);
        shortcut.TargetPath = lnkTarget;
        shortcut.Save();

        // All five paths go in one call, so each kind must be told apart on its own. The expected
        // titles drop the extension and capitalise the first letter, e.g. "hbtool.exe" becomes
        // "Hbtool" and "projects" becomes "Projects", while the shortcut takes its title from "my
        // report.lnk", not from its target "report.txt".
        basket.DropPaths(new[] { folder, sale, exe, document, lnk });

        // ReadLink runs once per field read, so each assertion queries the database again.
        Assert.Equal((4L, "Projects"), (ReadLink(folder).Value.type, ReadLink(folder).Value.title));
        Assert.NotNull(ReadLink(folder).Value.icon);     // the text icon drawn from the folder's name
        Assert.Equal((4L, "50% off"), (ReadLink(sale).Value.type, ReadLink(sale).Value.title));
        Assert.Equal((1L, "Hbtool"), (ReadLink(exe).Value.type, ReadLink(exe).Value.title));
        Assert.Equal((3L, "Notes"), (ReadLink(document).Value.type, ReadLink(document).Value.title));
        Assert.NotNull(ReadLink(document).Value.icon);
        // The shortcut is stored under its target's path, so it is looked up by lnkTarget, and it
        // carries the same type as the plain document.
        Assert.Equal((3L, "My report"), (ReadLink(lnkTarget).Value.type, ReadLink(lnkTarget).Value.title));
        Assert.Contains(ManageLinks.LinkList, l => l.TargetPath == exe);      // the link list was read again
    }

    [Fact]
    public void Dropped_url_file_and_text_address_become_web_links_with_the_page_title_and_its_icon()
    {
        BasketForm basket = NewBasket();
        // Binding to port 0 lets the system pick a free port; the probe is stopped at once so that
        // HttpListener can take that port for the test site.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string site = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(site);
        listener.Start();
        var icon = new Bitmap(16, 16);
        using (Graphics g = Graphics.FromImage(icon)) g.Clear(Color.Red);
        var iconBytes = new MemoryStream();
        icon.Save(iconBytes, ImageFormat.Png);
        // A background thread answers every request: /favicon.ico gets the red 16x16 PNG and any
        // other path a page titled "HB test page". Once listener.Stop runs, GetContext throws, the
        // empty catch swallows it and the loop ends on IsListening.
        var server = new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = context.Request.Url.AbsolutePath == "/favicon.ico" ? iconBytes.ToArray()
                        : System.Text.Encoding.UTF8.GetBytes("<html><head><title>HB test page</title></head><body>hi</body></html>");
                    context.Response.ContentType = context.Request.Url.AbsolutePath == "/favicon.ico" ? "image/png" : "text/html";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception) { }
            }
        }) { IsBackground = true };
        server.Start();
        try
        {
            string urlFile = Path.Combine(DropFolder, "hb page.url");
            // A .url file is INI text; the URL line of its [InternetShortcut] section carries the
            // address, here ending in "fromfile".
            File.WriteAllText(urlFile, "[InternetShortcut]\r\nURL=" + site + "fromfile\r\n");

            basket.DropPaths(new[] { urlFile });
            // The address is picked out of the surrounding words, and its link is expected to take
            // its title from the served page's title element.
            basket.DropText("Read this: " + site + "fromtext today");

            var fromFile = ReadLink(site + "fromfile").Value;
            // A url file's link takes its title from the file name without extension, "hb page",
            // not from the page.
            Assert.Equal((2L, "hb page"), (fromFile.type, fromFile.title));
            // MakeLinkFromUrlFile fetches the icon only when a network other than loopback is up
            if (InternetConnection.IsNetworkAvailable())
                Assert.Equal(Color.Red.ToArgb(), fromFile.icon.GetPixel(32, 32).ToArgb());
            else
                Assert.Null(fromFile.icon);
            var fromText = ReadLink(site + "fromtext").Value;
            Assert.Equal((2L, "HB test page"), (fromText.type, fromText.title));
            // GetPixel(32, 32) lies outside the 16x16 icon that was served, so the stored icon
            // must be larger; scaling a solid red image keeps that pixel red.
            Assert.Equal(Color.Red.ToArgb(), fromText.icon.GetPixel(32, 32).ToArgb());
        }
        finally
        {
            // In finally, so the listener and its port are released even when an assertion fails.
            listener.Stop();
        }
    }

    [Fact]
    public void Added_link_opens_for_editing_a_second_drop_is_refused_and_empty_drops_add_nothing()
    {
        BasketForm basket = NewBasket();
        string folder = Path.Combine(DropFolder, "twice");
        Directory.CreateDirectory(folder);
        var openForms = new List<string>();
        // Every 300 ms the timer records the type names of all open forms and then closes them, so
        // the modal forms the drops open end and the calls return; the names tell the test which
        // form appeared.
        var closer = new System.Windows.Forms.Timer { Interval = 300 };
        closer.Tick += (s, e) =>
        {
            openForms.AddRange(Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name));
            foreach (MessageForm message in Application.OpenForms.OfType<MessageForm>())
                message.KeepAlive = false;      // it closes only so, as by its button
            AppStart.CloseOpenForms();
        };
        closer.Start();
        try
        {
            // On only for the first drop, so that the new folder link opens EditLink; it is off
            // again before the row count is taken.
            Settings.EditAddedLink = true;
            basket.DropPaths(new[] { folder });                  // EditLink opens (modal) for the new link
            Assert.Contains("EditLink", openForms);
            Settings.EditAddedLink = false;
            // Rows after the first drop; none of the drops that follow may change this count.
            long count = DbManage.GetRowCount("linkz");

            openForms.Clear();
            // The same folder a second time is refused with a message box, which the timer closes.
            basket.DropPaths(new[] { folder });                  // "already in the links list" (modal)
            Assert.Contains("MessageForm", openForms);
            // An empty path list, a file that does not exist, an empty text and a text with no
            // address must each add no row.
            basket.DropPaths(new string[0]);
            basket.DropPaths(new[] { Path.Combine(DropFolder, "not-there.txt") });
            basket.DropText("");
            basket.DropText("no address in here");

            Assert.Equal(count, DbManage.GetRowCount("linkz"));
        }
        finally
        {
            // Disposing stops the timer, so it cannot close forms that later tests open.
            closer.Dispose();
        }
    }
}
