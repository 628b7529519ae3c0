/*
 * Exercises the link editor EditLink and the text icon parts behind it: TextIconProps' string
 * form, MakeTextIconForm's bitmap and font limit, and RoColourPicker's colour bar. The dialog
 * tests open EditLink modeless with Show and reach its modal child dialogs through a polling
 * timer, because clicking the text icon button blocks until those dialogs close. Each test adds
 * its own folder link under a fresh id, so its rows can be told apart from other tests' rows in
 * the shared database. Saved state is checked by reading the database back, with the list reader
 * used where ReadLinkFromDb leaves the text icon properties out.
 */
namespace EldaVia.Tests;

public class EditLinkTests
{
    /// <summary>
    /// A text icon property string in the stored '%'-separated form; the tests use it as a link's
    /// starting props and check that a cancel leaves it unchanged.
    /// </summary>
    private const string OrangeProps = "0%5%#FF8000%#000000%DejaVu Sans:14.00:0%AB%0%0%#FFFF00%0";

    /// <summary>A folder link of its own, added through AddLinkToDb, with an orange text icon in memory.</summary>
    private static Link AddOwnLink(string p_id)
    {
        // A real directory, so the folder link's target exists.
        string dir = Path.Combine(Path.GetTempPath(), "he-" + p_id);
        Directory.CreateDirectory(dir);
        var link = ManageLinks.AddLinkToDb(new Link { LinkType = 4, Title = "Old " + p_id, TargetPath = dir, Arguments = "" });
        // Set only on the returned object and never saved, which is why the cancel test finds an
        // empty TextIconProps in the database.
        link.TextIconProps = OrangeProps;
        return link;
    }

    /// <summary>
    /// Opens the text icon form through the EditLink's button; a timer, at each tick, picks a colour
    /// through its background colour button, types a text and saves it.
    /// Returns the colour picked.
    /// </summary>
    private static Color MakeTextIconThroughTheDialogs(EditLink p_edit, string p_text)
    {
        // step records progress: 0 waits for the icon form, 1 has asked for the colour picker, 2
        // has a colour and saves. ticks bounds the run at 150 ticks of 100 ms, about 15 s, after
        // which whatever is open is closed so the blocked click returns.
        Color picked = Color.Empty;
        int step = 0, ticks = 0;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            // Both forms are looked up again on each tick, since the picker opens over the icon
            // form and the picker is handled first.
            var picker = Application.OpenForms.OfType<RoColourPicker>().FirstOrDefault();
            var iconForm = Application.OpenForms.OfType<MakeTextIconForm>().FirstOrDefault();
            if (++ticks > 150) { timer.Stop(); picker?.Close(); iconForm?.Close(); }
            else if (picker != null)
            {
                // A click at x 250 on the picker's colour bar; the test only requires that the
                // colour differs from the starting orange.
                picker.PickColorAt(new Point(250, 10));
                picked = picker.NewFinalColor;
                // Setting DialogResult on the modal picker closes it with OK; on the next tick
                // only the icon form is open and step 2 saves it.
                picker.DialogResult = DialogResult.OK;
                step = 2;
            }
            else if (iconForm != null && step == 0)
            {
                step = 1;
                // BeginInvoke queues the click so that this tick handler returns before the
                // picker's modal loop starts; a direct PerformClick would hold this tick until the
                // picker closed.
                iconForm.BeginInvoke((MethodInvoker)(() => ((Button)iconForm.Controls["btnBackColor"]).PerformClick()));
            }
            else if (iconForm != null && step == 2)
            {
                // Stopped before saving, so no later tick acts on the closing forms.
                timer.Stop();
                iconForm.Controls["txbText"].Text = p_text;
                ((Button)iconForm.Controls["btnSave"]).PerformClick();
            }
        };
        timer.Start();
        // Blocks until the text icon form closes; the timer's ticks run inside that modal loop.
        p_edit.btnTextIcon.PerformClick();
        timer.Dispose();
        return picked;
    }

    [Fact]
    public void Edit_changes_every_field_and_the_text_icon_and_reads_back()
    {
        AppStart.Ensure();
        string id = Guid.NewGuid().ToString("N");
        var link = AddOwnLink(id);
        ManageWebBrowsers.AddWebBrowser(new WebBrowser(0, "Hebrowser" + id, "/usr/bin/he-" + id));
        int browserId = ManageWebBrowsers.ReadWebBrowsersListFromDb().First(b => b.FilePath == "/usr/bin/he-" + id).BrowserId;

        var edit = new EditLink(link, false);
        // Show rather than ShowDialog, so the test can fill the fields and press Save itself.
        edit.Show();
        edit.txbTitle.Text = "New " + id;
        edit.txbDescription.Text = "Desc " + id;
        edit.txbTarget.Text = "/tmp/he-other-" + id;
        edit.txbArguments.Text = "-x " + id;
        // The browser is taken from the combo's own items by id, so it must have been added before
        // EditLink was constructed.
        edit.cmbBrowser.SelectedItem = edit.cmbBrowser.Items.Cast<WebBrowser>().First(b => b.BrowserId == browserId);
        edit.chkFavourite.Checked = edit.chkRunAsAdmin.Checked = edit.chkNeedsInternet.Checked = true;
        // With the show-in-bar box cleared, AddToToolbar is expected to read back as 0.
        edit.chkShowInBar.Checked = false;
        // The text holds a '%', which the assertions expect to be dropped: "Q%7" is stored as
        // "Q7".
        Color picked = MakeTextIconThroughTheDialogs(edit, "Q%7");

        Assert.NotEqual(Color.Empty, picked);
        // The picked colour must differ from the orange the link started with, so a pass shows the
        // picker's colour was used.
        Assert.NotEqual(Color.FromArgb(255, 128, 0).ToArgb(), picked.ToArgb());
        // Pixel (2, 2) is expected to lie in the icon's background, so it shows the picked colour
        // in the editor's preview and, later, in the stored icon.
        Assert.Equal(picked.ToArgb(), ((Bitmap)edit.picIcon.Image).GetPixel(2, 2).ToArgb());
        edit.btnSave.PerformClick();
        Assert.Equal(DialogResult.OK, edit.DialogResult);

        var saved = ManageLinks.ReadLinkFromDb(link.LinkId);
        Assert.Equal(("New " + id, "Desc " + id, "/tmp/he-other-" + id, "-x " + id, browserId),
            (saved.Title, saved.Description, saved.TargetPath, saved.Arguments, saved.BrowserId));
        Assert.Equal((true, true, true, 0), (saved.Favourite, saved.RunAsAdmin, saved.NeedsInternet, saved.AddToToolbar));
        // LastEdited is a string that begins with today's date in yyyy-MM-dd form.
        Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), saved.LastEdited);
        Assert.Equal(picked.ToArgb(), saved.LinkIcon.GetPixel(2, 2).ToArgb());
        // ReadLinkFromDb does not read textIconProps; the list read does
        var props = TextIconProps.DeserializeTextIconProps(ManageLinks.ReadLinkzFromDatabaseToList("", "", "", 0, "").First(l => l.LinkId == link.LinkId).TextIconProps);
        Assert.Equal("Q7", props.IconText);   // '%' separates the fields: the form's text handler drops it
        Assert.Equal(picked.ToArgb(), props.BackgroundColor.ToArgb());
    }

    [Fact]
    public void Cancel_after_a_saved_text_icon_changes_neither_the_link_nor_the_database()
    {
        AppStart.Ensure();
        string id = Guid.NewGuid().ToString("N");
        var link = AddOwnLink(id);

        var edit = new EditLink(link, false);
        edit.Show();
        edit.txbTitle.Text = "Changed " + id;
        MakeTextIconThroughTheDialogs(edit, "ZZ");
        // Cancel after the icon was saved inside the dialog: the link passed in keeps its title
        // and props, so EditLink's changes went to a copy of it.
        edit.btnCancel.PerformClick();
        edit.Close();

        Assert.Equal(("Old " + id, OrangeProps), (link.Title, link.TextIconProps));
        var saved = ManageLinks.ReadLinkFromDb(link.LinkId);
        Assert.Equal("Old " + id, saved.Title);
        // Empty because AddOwnLink set the orange props only in memory and nothing was saved.
        Assert.Equal("", ManageLinks.ReadLinkzFromDatabaseToList("", "", "", 0, "").First(l => l.LinkId == link.LinkId).TextIconProps);
    }

    [Fact]
    public void TextIconProps_read_back_from_their_string()
    {
        AppStart.Ensure();
        // Every field differs from a default: a two-line text with a '%', a negative offset, a
        // bold italic font of fractional size and non-zero border values.
        var props = new TextIconProps
        {
            Style = IconStyles.RoundedCorners, CornerRadius = 9, BackgroundColor = Color.FromArgb(18, 52, 86),
            TextColor = Color.FromArgb(250, 240, 10), TextFont = new Font("DejaVu Serif", 15.5f, FontStyle.Bold | FontStyle.Italic),
            IconText = "Ab\r\nC%d", TextOffsetX = -3, TextOffsetY = 7, BorderColor = Color.FromArgb(1, 2, 3), BorderWidth = 4,
        };
        // A round trip from properties to string and back; each field must return as it was set,
        // apart from the dropped '%'.
        var back = TextIconProps.DeserializeTextIconProps(TextIconProps.SerializeTextIconProps(props));
        // '%' separates the fields, so the icon text is stored without it
        Assert.Equal((IconStyles.RoundedCorners, 9, "Ab\r\nCd", -3, 7, 4), (back.Style, back.CornerRadius, back.IconText, back.TextOffsetX, back.TextOffsetY, back.BorderWidth));
        Assert.Equal((props.BackgroundColor.ToArgb(), props.TextColor.ToArgb(), props.BorderColor.ToArgb()),
            (back.BackgroundColor.ToArgb(), back.TextColor.ToArgb(), back.BorderColor.ToArgb()));
        Assert.Equal(("DejaVu Serif", 15.5f, FontStyle.Bold | FontStyle.Italic), (back.TextFont.Name, back.TextFont.Size, back.TextFont.Style));

        // the older eight-field string keeps the default border; an empty one gives the edited link's title
        Assert.Equal(0, TextIconProps.DeserializeTextIconProps("0%5%#0000FF%#FFFFFF%DejaVu Sans:18.00:0%AB%0%0").BorderWidth);
        // Constructing and disposing an EditLink is what sets the title that an empty string later
        // falls back to; the assertion on the next line depends on this call.
        new EditLink(new Link { Title = "Edited title" }, false).Dispose();
        Assert.Equal("Edited title", TextIconProps.DeserializeTextIconProps("").IconText);

        // on a system whose decimal mark is a comma, the default string and a saved one read their font size
        var culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes a comma as its decimal mark, so the font size must be read the same way
        // whatever the current culture; the finally restores the culture for later tests.
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Assert.Equal(18f, TextIconProps.DeserializeTextIconProps(TextIconProps.DefaultTextIconProperties("AB")).TextFont.Size);
            Assert.Equal(15.5f, TextIconProps.DeserializeTextIconProps(TextIconProps.SerializeTextIconProps(props)).TextFont.Size);
        }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }

    [Fact]
    public void MakeIconBitmap_paints_the_background_colour_in_the_style_shape()
    {
        AppStart.Ensure();
        var props = TextIconProps.DeserializeTextIconProps("0%10%#20A040%#FFFFFF%DejaVu Sans:12.00:0%%0%0%#FFFF00%0");
        // The same colour as the #20A040 in the props string, as an ARGB value to compare pixels
        // with.
        int green = Color.FromArgb(0x20, 0xA0, 0x40).ToArgb();

        // In the parsed style the corner pixel (1, 1) is green; Circle and RoundedCorners leave
        // that corner transparent (alpha 0) while a point near the top, (32, 4) or (12, 2), is
        // still painted green.
        Assert.Equal(green, MakeTextIconForm.MakeIconBitmap(props).GetPixel(1, 1).ToArgb());
        props.Style = IconStyles.Circle;
        var circle = MakeTextIconForm.MakeIconBitmap(props);
        Assert.Equal((0, green), (circle.GetPixel(1, 1).A, circle.GetPixel(32, 4).ToArgb()));
        props.Style = IconStyles.RoundedCorners;
        var rounded = MakeTextIconForm.MakeIconBitmap(props);
        Assert.Equal((0, green), (rounded.GetPixel(1, 1).A, rounded.GetPixel(12, 2).ToArgb()));
    }

    [Fact]
    public void A_font_picked_larger_than_the_icon_allows_takes_the_largest_size()
    {
        AppStart.Ensure();
        // Settings.LinkIconSize is passed in, and numFontSize's Maximum is the largest font size
        // allowed for it.
        using var form = new MakeTextIconForm(new Link { LinkType = 2, Title = "AB", TextIconProps = "" }, Settings.LinkIconSize, "AB");
        form.Show();
        using var timer = new System.Windows.Forms.Timer { Interval = 200, Enabled = true };
        // The Font dialog is found by its caption and its size list by holding "72"; the last size
        // is selected and OK pressed. The timer acts inside the modal loop that the btnFont click
        // starts.
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Font" && f.Visible);
            if (dialog == null) return;
            timer.Stop();
            var sizes = dialog.Controls.OfType<ListBox>().First(l => l.Items.Cast<object>().Any(i => i.ToString() == "72"));
            sizes.SelectedIndex = sizes.Items.Count - 1;
            dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
        };
        ((Button)form.Controls["btnFont"]).PerformClick();

        var size = (NumericUpDown)form.Controls["numFontSize"];
        Assert.Equal((size.Maximum, (float)size.Maximum), (size.Value, form.CurrentIconProps.TextFont.Size));   // 72 picked, 60 allowed
    }

    [Fact]
    public void Colour_picker_returns_the_bar_colour_at_the_point_clicked()
    {
        AppStart.Ensure();
        // A bar made at the same 300x60 size, with the grey strip, gives the colours the picker is
        // expected to return.
        var bar = ColorBar.MakeColorBar(300, 60, true);
        using var picker = new RoColourPicker(Color.White, true, true);
        picker.PickColorAt(new Point(100, 20));
        Assert.Equal(bar.GetPixel(100, 20), picker.NewFinalColor);
        picker.PickColorAt(new Point(150, 55));   // the grey strip
        // A pick in the grey strip also sets DialogResult to OK.
        Assert.Equal((bar.GetPixel(150, 55), DialogResult.OK), (picker.NewFinalColor, picker.DialogResult));
    }

    [Fact]
    public void The_text_icon_form_gets_the_links_type_with_the_copy_EditLink_gives_it()
    {
        AppStart.Ensure();
        Link folder = AddOwnLink(Guid.NewGuid().ToString("N"));
        // new Link(folder) is the copy constructor; the copy must keep LinkType, so the default
        // props come out as a folder's, with a black background.
        using var form = new MakeTextIconForm(new Link(folder), Settings.LinkIconSize, "F");
        Assert.Equal(Color.Black, form.MakeDefaultTextIconProps("F").BackgroundColor);    // a folder's default
    }
}
