/*
 * Tests the app's dialogs, notes and Ro controls, mostly by raising their protected On... handlers
 * through Raise instead of sending window messages, and by painting them into bitmaps whose pixels
 * are checked. Modal calls go through Modal, whose timers press a MessageForm button and, after 8
 * s, close any MessageForm left, so a blocked ShowDialog cannot hang the run; PumpUntil spins the
 * message loop while a timed close runs. Shot paints through DrawToBitmap, Paint calls OnPaint
 * directly on a bitmap's Graphics, and Ink finds a text's dark pixels so the text's place can be
 * compared between paints. A few tests cover ExifTools, ColorBar, enum descriptions and tree
 * serialization.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Photon;
using Timer = System.Windows.Forms.Timer;

namespace EldaVia.Tests;

public class QuaneLioTests
{
    /// <summary>
    /// A Description attribute on one member and none on the other, so both outcomes of
    /// GetEnumDescription are tested.
    /// </summary>
    private enum Shade { [Description("Light blue")] LightBlue, Dark }

    /// <summary>Raises a control's protected On... method, the way its window messages would.</summary>
    private static void Raise(Control p_control, string p_method, EventArgs p_args) =>
        typeof(Control).GetMethod(p_method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { p_args.GetType() }, null)
            .Invoke(p_control, new object[] { p_args });

    /// <summary>
    /// Runs a modal call while a timer clicks p_button on the MessageForm it opens (null: leave it to
    /// its own timeout); after 8 s a second timer closes whatever is still open, so nothing hangs.
    /// </summary>
    private static (DialogResult result, long ms) Modal(Func<DialogResult> p_show, string p_button)
    {
        // Times the whole modal call, so the timeout tests can check how long the form stayed
        // open.
        var watch = Stopwatch.StartNew();
        // act presses p_button on the first visible MessageForm and then stops, so it acts once
        // per call.
        using var act = new Timer { Interval = 300 };
        using var bound = new Timer { Interval = 8000 };
        act.Tick += (s, e) =>
        {
            // Visible only, so a form still being shown or already closing is skipped until the
            // next 300 ms tick.
            var form = Application.OpenForms.OfType<MessageForm>().FirstOrDefault(f => f.Visible);
            if (form == null) return;
            act.Stop();
            ((Button)form.Controls[p_button]).PerformClick();
        };
        bound.Tick += (s, e) =>
        {
            bound.Stop();
            // KeepAlive is cleared before Close so the form can end; this is the fallback that
            // keeps a stuck test from blocking the run.
            foreach (var form in Application.OpenForms.OfType<MessageForm>().ToList()) { form.KeepAlive = false; form.Close(); }
        };
        // With p_button null only bound runs, so the form's own timeout decides the result.
        if (p_button != null) act.Start();
        bound.Start();
        // p_show blocks in a modal loop in which both timers tick; its result is returned with the
        // elapsed milliseconds.
        return (p_show(), watch.ElapsedMilliseconds);
    }

    private static long PumpUntil(Func<bool> p_done, int p_boundMs = 5000)
    {
        var watch = Stopwatch.StartNew();
        // DoEvents lets timer ticks and form closes run while the loop waits; p_boundMs ends it if
        // p_done never turns true, and the caller checks the time returned.
        while (!p_done() && watch.ElapsedMilliseconds < p_boundMs) { Application.DoEvents(); Thread.Sleep(10); }
        return watch.ElapsedMilliseconds;
    }

    [Fact]
    public void InfoBox_and_MessageForm_return_the_pressed_buttons_result_and_close_on_their_timeout()
    {
        AppStart.Ensure();

        // btn2 is the second caption, "No", whose result is returned; the number after the buttons
        // chooses the default button counted from 1, as the timeout case below shows with 2 giving
        // "No".
        Assert.Equal(DialogResult.No, Modal(() => InfoBox.Display("Keep it?", "HQ", "Yes", DialogResult.Yes, "No", DialogResult.No, 1), "btn2").result);
        // captions without results: the result follows the caption
        Assert.Equal(DialogResult.Cancel, Modal(() => InfoBox.Display("Save?", "HQ", "Yes", "No", "Cancel", 1), "btn3").result);
        // btn1 is "Retry", and with no results given the result follows its caption.
        Assert.Equal(DialogResult.Retry, Modal(() => new MessageForm("Again?", "HQ", "Retry", "Abort", 2).ShowDialog(), "btn1").result);

        // on its timeout the form presses its default button
        var timedOut = Modal(() => InfoBox.Display("Gone soon", "HQ", "Yes", "No", 2, 400), null);
        // A 400 ms timeout: the lower bound shows the form waited for it, and 6000 stays under
        // bound's 8 s, so the close came from the form's own timer.
        Assert.InRange(timedOut.ms, 350, 6000);
        Assert.Equal(DialogResult.No, timedOut.result);
        // With no buttons given, the form's result on its 300 ms timeout is OK.
        Assert.Equal(DialogResult.OK, Modal(() => InfoBox.Display("Gone soon", "HQ", 300), null).result);
    }

    [Fact]
    public void A_note_closes_itself_after_its_time_and_a_new_note_replaces_the_open_one()
    {
        AppStart.Ensure();
        // 20 s, so the first note is still open when the second one is shown.
        Note.Display("HQ first", 20000, Note.ColorGreen);
        Note first = Application.OpenForms.OfType<Note>().Single();

        Note.Display("HQ second", 400);
        // The new Display hides or disposes the open note before showing its own, and Single shows
        // that only one Note remains open.
        Assert.True(first.IsDisposed || !first.Visible);
        Note second = Application.OpenForms.OfType<Note>().Single();
        Assert.True(second.Visible);

        // A 400 ms note: the pump stops once no Note is open, and 300 to 4000 ms shows it was
        // closed by its own timer rather than at once.
        long ms = PumpUntil(() => !Application.OpenForms.OfType<Note>().Any());
        Assert.Empty(Application.OpenForms.OfType<Note>());
        Assert.InRange(ms, 300, 4000);
    }

    [Fact]
    public void Controls_keep_their_rules_numeric_steps_switch_flips_trackbar_stays_in_range()
    {
        AppStart.Ensure();
        // Step 5 from the start value: two up clicks give "10", so the text starts at 0.
        var upDown = new RoNumericUpDown { Step = 5 };
        Control text = upDown.Controls["textBox1"];
        Raise(upDown.pxbUp, "OnClick", EventArgs.Empty);
        Raise(upDown.pxbUp, "OnClick", EventArgs.Empty);
        Assert.Equal("10", text.Text);
        // The text box is edited directly, and a down click then steps from 7 to 2, so the control
        // steps from what the text says.
        text.Text = "7";
        Raise(upDown.pxbDown, "OnClick", EventArgs.Empty);
        Assert.Equal("2", text.Text);

        var roSwitch = new RoSwitch();
        Raise(roSwitch, "OnClick", EventArgs.Empty);
        Assert.True(roSwitch.Checked);
        Raise(roSwitch, "OnClick", EventArgs.Empty);
        Assert.False(roSwitch.Checked);
        // Disabled, the switch ignores the click and stays unchecked.
        roSwitch.Enabled = false;
        Raise(roSwitch, "OnClick", EventArgs.Empty);
        Assert.False(roSwitch.Checked);

        // Value 15 above MaxValue 10 is clamped to 10 and shown in Text; later -4 is clamped to
        // MinValue 2.
        var trackbar = new RoTrackbar { MinValue = 2, MaxValue = 10, Value = 15 };
        Assert.Equal(10, trackbar.Value);
        Assert.Equal("10", trackbar.Text);
        trackbar.Value = -4;
        Assert.Equal(2, trackbar.Value);
        trackbar.Value = 9;
        // One wheel notch up from 9 reaches the maximum 10, and one notch down from 3 reaches the
        // minimum 2.
        Raise(trackbar, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
        Assert.Equal(10, trackbar.Value);
        trackbar.Value = 3;
        Raise(trackbar, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
        Assert.Equal(2, trackbar.Value);
    }

    [Fact]
    public void Labels_and_list_items_clone_and_order_by_their_text()
    {
        AppStart.Ensure();
        var label = new RoLabel { Text = "beta", LabelId = 7, BorderWidth = 3, BorderColor = Color.Red, Style = RoLabel.Styles.Trapezium };
        // Clone gives a new object with the same text, id, border width, border colour and style.
        RoLabel copy = label.Clone();
        Assert.NotSame(label, copy);
        Assert.Equal(("beta", 7, 3, Color.Red, RoLabel.Styles.Trapezium), (copy.Text, copy.LabelId, copy.BorderWidth, copy.BorderColor, copy.Style));

        var labels = new List<RoLabel> { label, new RoLabel { Text = "gamma" }, new RoLabel { Text = "alpha" } };
        // LabelComparer orders by Text, so "alpha", added last, sorts first.
        labels.Sort(new LabelComparer());
        Assert.Equal(new[] { "alpha", "beta", "gamma" }, labels.Select(l => l.Text));

        // CheckedListBoxItem sorts by its text alone, ascending
        var items = new List<CheckedListBoxItem> { new("b", 1, true), new("c", 3), new("a", 2, true) };
        // Ids and checked flags play no part; only the texts decide the order.
        items.Sort();
        Assert.Equal(new[] { "a", "b", "c" }, items.Select(i => i.ToString()));
    }

    [Fact]
    public void GetEnumDescription_gives_the_description_or_else_the_name()
    {
        AppStart.Ensure();
        Assert.Equal("Light blue", Shade.LightBlue.GetEnumDescription());
        Assert.Equal("Dark", Shade.Dark.GetEnumDescription());
        // A framework enum member without a Description gives its name, as Shade.Dark does.
        Assert.Equal("NotFound", HttpStatusCode.NotFound.GetEnumDescription());
    }

    [Fact]
    public void ColorBar_starts_red_at_the_left_and_adds_a_grey_strip_when_asked()
    {
        AppStart.Ensure();
        using Bitmap bar = ColorBar.MakeColorBar(120, 40, false);
        using Bitmap grey = ColorBar.MakeColorBar(120, 40, true);

        // The hue starts at red in the first column and reaches blue or green by mid-bar; row 35
        // equals row 5 without the strip, so the colour changes along x only.
        Color left = bar.GetPixel(0, 5);
        Assert.True(left.R > 200 && left.G < 60 && left.B < 60, left.ToString());
        Color middle = bar.GetPixel(60, 5);
        Assert.True(middle.B > 150 || middle.G > 150, middle.ToString());
        Assert.Equal(bar.GetPixel(0, 35), left);

        // The strip leaves the upper rows as they were; along the bottom it runs from near black
        // at the left to near white at the right, with equal channels between.
        Assert.Equal(grey.GetPixel(60, 5), middle);
        Color stripLeft = grey.GetPixel(1, 35), stripRight = grey.GetPixel(118, 35), stripMiddle = grey.GetPixel(60, 35);
        Assert.True(stripLeft.GetBrightness() < 0.1 && stripRight.GetBrightness() > 0.9, stripLeft + " " + stripRight);
        Assert.True(stripMiddle.R == stripMiddle.G && stripMiddle.G == stripMiddle.B, stripMiddle.ToString());
    }

    [Fact]
    public void Photon_tags_a_comment_that_reads_back_and_AddComment_keeps_the_file_when_it_cannot()
    {
        AppStart.Ensure();
        // Non-ASCII letters check that the UTF-8 bytes come back unchanged.
        const string comment = "Grüße aus HQ";
        // the tagging step: the comment takes the place of an existing metadata item and reads back
        var png = new MemoryStream();
        new Bitmap(8, 8).Save(png, ImageFormat.Png);
        using var tagged = (Bitmap)Image.FromStream(png);
        // AddProperty is expected to succeed on the PNG read back from a stream, which carries an
        // item to replace, and to fail on a new Bitmap, which does not.
        Assert.True(ExifTools.AddProperty(tagged, 37510, 1, Encoding.UTF8.GetBytes(comment)));
        Assert.Equal(comment, Encoding.UTF8.GetString(tagged.GetPropertyItem(37510).Value));
        Assert.False(ExifTools.AddProperty(new Bitmap(8, 8), 37510, 1, Encoding.UTF8.GetBytes(comment)));

        // Mono's libgdiplus writes no metadata when it encodes a JPEG, so AddComment's re-encoded copy
        // has no item to reuse: it returns false and must leave the photo as it was, with no backup.
        string folder = Path.Combine(Path.GetTempPath(), "hq-exif-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "pic.jpg");
        using (var bmp = new Bitmap(32, 24)) bmp.Save(path, ImageFormat.Jpeg);
        // The original bytes are kept to compare the file after AddComment fails.
        byte[] original = File.ReadAllBytes(path);

        Assert.False(ExifTools.AddComment(path, comment));
        Assert.Equal(original, File.ReadAllBytes(path));
        // pic$.jpg is the backup name the test checks for; none may be left behind.
        Assert.False(File.Exists(Path.Combine(folder, "pic$.jpg")));
    }

    /// <summary>Paints p_control as it is into a bitmap of its size.</summary>
    private static Bitmap Shot(Control p_control)
    {
        // Shot goes through DrawToBitmap and so the control's usual paint path, unlike Paint
        // below, which calls OnPaint directly.
        var shot = new Bitmap(p_control.Width, p_control.Height);
        p_control.DrawToBitmap(shot, new Rectangle(Point.Empty, p_control.Size));
        return shot;
    }

    /// <summary>The smallest rectangle holding the dark (text) pixels of p_shot inside p_area.</summary>
    private static Rectangle Ink(Bitmap p_shot, Rectangle p_area)
    {
        // Every pixel of p_area is tested; a pixel counts as dark when its brightest channel is
        // below 110, so white, blue, red and yellow fills are not counted.
        var dark = Enumerable.Range(p_area.Left, p_area.Width).SelectMany(x => Enumerable.Range(p_area.Top, p_area.Height).Select(y => new Point(x, y)))
            .Where(p => p_shot.GetPixel(p.X, p.Y) is var c && Math.Max(c.R, Math.Max(c.G, c.B)) < 110).ToList();
        if (dark.Count == 0) return Rectangle.Empty;
        // Right and bottom lie one past the last dark pixel, so a single dark pixel gives a 1x1
        // rectangle.
        return Rectangle.FromLTRB(dark.Min(p => p.X), dark.Min(p => p.Y), dark.Max(p => p.X) + 1, dark.Max(p => p.Y) + 1);
    }

    [Fact]
    public void RoIconToggle_keeps_its_hover_look_shows_Active_when_focused_and_stays_whole_in_System_style()
    {
        AppStart.Ensure();
        using var form = new Form { Size = new Size(300, 200) };
        var toggle = new RoIconToggle { BackColor = Color.Blue, Bounds = new Rectangle(0, 0, 40, 40) };
        form.Controls.Add(toggle);
        form.Show();
        Application.DoEvents();

        // under the pointer it keeps the hover look however often it is painted
        Raise(toggle, "OnMouseEnter", EventArgs.Empty);
        // A first paint is thrown away; the second shot must still show the hover colour, so
        // painting must not clear the hover state.
        Shot(toggle).Dispose();
        using (Bitmap hovered = Shot(toggle))
            Assert.Equal(toggle.MouseOverBackColor.ToArgb(), hovered.GetPixel(20, 20).ToArgb());
        Raise(toggle, "OnMouseLeave", EventArgs.Empty);

        // clicked, so focused, and Active: the active border shows
        toggle.Active = true;
        // Activate and Focus, then DoEvents, so the control is really focused before the shot; the
        // active border is read at x 1, just inside the left edge.
        form.Activate();
        toggle.Focus();
        Application.DoEvents();
        Assert.True(toggle.Focused);
        using (Bitmap active = Shot(toggle))
            Assert.Equal(toggle.BorderColorActive.ToArgb(), active.GetPixel(1, 20).ToArgb());

        // a paint keeps the Region it has (a new one would repaint the control again)
        Region region = toggle.Region;
        // Refresh paints at once; Assert.Same then shows the same Region object was kept rather
        // than replaced.
        toggle.Refresh();
        Assert.Same(region, toggle.Region);

        // in System style a resize keeps the whole control in its region
        toggle.Style = RoIconToggle.Styles.System;
        // After the switch to System style, a resize to 50x30 must keep the centre point (25, 15)
        // inside the region.
        toggle.Size = new Size(50, 30);
        Assert.True(toggle.Region.IsVisible(25, 15));
        form.Close();
    }

    [Fact]
    public void RoButton_draws_its_text_at_its_offset_and_size_keeps_its_hover_look_and_stays_whole_in_System_style()
    {
        AppStart.Ensure();
        using var form = new Form { Size = new Size(300, 200) };
        // Each button gets the same text, colours and bounds, and p_set changes one thing, so
        // their shots can be compared pixel for pixel.
        RoButton Make(Action<RoButton> p_set)
        {
            var made = new RoButton { Text = "Hello there", BackColor = Color.White, ForeColor = Color.Black, BorderWidth = 0, Bounds = new Rectangle(0, 0, 120, 40) };
            p_set(made);
            form.Controls.Add(made);
            return made;
        }
        var plain = Make(b => { });
        var moved = Make(b => b.TextOffset = new Point(0, 8));
        // AutoSizeFont is expected to keep the font size when the text already fits, so its ink
        // matches the plain button's.
        var sized = Make(b => b.AutoSizeFont = true);
        form.Show();
        Application.DoEvents();

        var area = new Rectangle(0, 0, 120, 40);
        Rectangle ink;
        using (Bitmap shot = Shot(plain)) ink = Ink(shot, area);
        Assert.False(ink.IsEmpty);
        // TextOffset (0, 8) must move the ink exactly 8 pixels down at the same size.
        using (Bitmap shot = Shot(moved)) Assert.Equal(new Rectangle(ink.X, ink.Y + 8, ink.Width, ink.Height), Ink(shot, area));
        // AutoSizeFont leaves a text that fits at its size
        using (Bitmap shot = Shot(sized)) Assert.Equal(ink, Ink(shot, area));

        plain.MouseOverBackColor = Color.Yellow;
        // under the pointer it keeps the hover look however often it is painted
        Raise(plain, "OnMouseEnter", EventArgs.Empty);
        // The same two paints as for the toggle: the second must still show the yellow hover
        // colour.
        Shot(plain).Dispose();
        using (Bitmap shot = Shot(plain)) Assert.Equal(Color.Yellow.ToArgb(), shot.GetPixel(5, 5).ToArgb());

        // in System style a resize keeps the whole control in its region
        plain.Style = RoButton.Styles.System;
        plain.Size = new Size(100, 30);
        // (50, 15) is the centre of the new 100x30 size.
        Assert.True(plain.Region.IsVisible(50, 15));
        form.Close();
    }

    [Fact]
    public void RoLabel_paints_square_RoundedCorners_at_radius_zero_and_a_hint_without_a_HintFont()
    {
        AppStart.Ensure();
        // RoundedCorners at radius 0 must still fill the corner pixel (0, 0), and a HintText with
        // no HintFont must still be drawn, found as a red pixel on row 15.
        var label = new RoLabel { Style = RoLabel.Styles.RoundedCorners, CornerRadius = 0, BackColor = Color.Blue, HintText = "Search", HintColor = Color.Red, Bounds = new Rectangle(0, 0, 120, 30) };
        using Bitmap shot = Shot(label);
        Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(0, 0).ToArgb());
        Assert.Contains(Enumerable.Range(0, 120), x => shot.GetPixel(x, 15).R > 200 && shot.GetPixel(x, 15).B < 100);
    }

    [Fact]
    public void RoTabControl_draws_its_labels_itself_with_the_image_above_the_text()
    {
        AppStart.Ensure();
        using var form = new Form { Size = new Size(400, 300) };
        using var images = new ImageList { ImageSize = new Size(16, 16) };
        var red = new Bitmap(16, 16);
        using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
        images.Images.Add(red);
        // Tabs of 100x80 leave room for the image above the text; blue is the fill expected on
        // each label.
        var tabs = new RoTabControl { ImageList = images, ItemSize = new Size(100, 80), LabelBackColor = Color.Blue, Bounds = new Rectangle(0, 0, 380, 250) };
        tabs.TabPages.Add(new TabPage("Two"));
        tabs.TabPages.Add(new TabPage("One") { ImageIndex = 0 });
        form.Controls.Add(tabs);
        // Reading Handle creates the window, so GetTabRect returns laid-out rectangles.
        _ = tabs.Handle;    // lays out the tabs; the bitmap gets their first paint

        using Bitmap shot = Shot(tabs);
        // The second tab, "One", is the only one with an image; shrinking the rectangle 2 px on
        // each side keeps the checks off its edges.
        Rectangle label = tabs.GetTabRect(1);
        label.Inflate(-2, -2);
        // drawn by default, the second label too (painted before the selected first one)
        Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(label.X + 2, label.Y + 2).ToArgb());
        // the image lies inside the label, above the text
        var redRows = Enumerable.Range(0, tabs.Height).Where(y => Enumerable.Range(label.Left, label.Width).Any(x => shot.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())).ToList();
        // The text is found as dark pixels within the label; the red image rows must start inside
        // the label and end above the text's top.
        Rectangle text = Ink(shot, label);
        Assert.True(redRows.Count > 0 && redRows.Min() >= label.Top && redRows.Max() < text.Top, $"{redRows.FirstOrDefault()}..{redRows.LastOrDefault()} {label} {text}");
    }

    [Fact]
    public void Painting_frees_the_scaled_images_it_draws()
    {
        AppStart.Ensure();
        // each paint makes a scaled copy of the image; copies left to the finalizer grow the process by hundreds of MB
        long Megabytes() { using var self = Process.GetCurrentProcess(); return self.WorkingSet64 >> 20; }
        // Collects and waits for finalizers first so earlier garbage is not counted, then returns
        // the working set's change in MB over p_paints paints; a fall is allowed.
        long Growth(Control p_control, int p_paints)
        {
            using var shot = new Bitmap(p_control.Width, p_control.Height);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            long before = Megabytes();
            for (int i = 0; i < p_paints; i++) p_control.DrawToBitmap(shot, new Rectangle(Point.Empty, p_control.Size));
            return Megabytes() - before;
        }
        // A 900x900 image is drawn scaled at each paint; growth must stay within 60 MB for 60, 150
        // and 300 paints.
        using var big = new Bitmap(900, 900);
        var button = new RoButton { BackgroundImage = big, Bounds = new Rectangle(0, 0, 100, 100) };
        Assert.InRange(Growth(button, 60), -1000, 60);
        var toggle = new RoIconToggle { BackImageInactive = big, Bounds = new Rectangle(0, 0, 400, 400) };
        Assert.InRange(Growth(toggle, 150), -1000, 60);

        using var images = new ImageList { ImageSize = new Size(256, 256) };
        images.Images.Add(big);
        var tabs = new RoTabControl { ImageList = images, ItemSize = new Size(250, 270), Bounds = new Rectangle(0, 0, 300, 400) };
        tabs.TabPages.Add(new TabPage("One") { ImageIndex = 0 });
        _ = tabs.Handle;    // lays out the tab
        Assert.InRange(Growth(tabs, 300), -1000, 60);
    }

    [Fact]
    public void RoPanel_collapses_to_its_collapsed_width_and_expands_back()
    {
        AppStart.Ensure();
        using var form = new Form { Size = new Size(400, 300) };
        // panel collapses through its title bar; starter begins collapsed; fixedPanel is not
        // Collapsable, so its CollapsedWidth must be ignored.
        var panel = new RoPanel { Collapsable = true, Titlebar = true, Bounds = new Rectangle(5, 5, 200, 120), CollapsedWidth = 40 };
        var starter = new RoPanel { Collapsable = true, StartCollapsed = true, Bounds = new Rectangle(220, 5, 150, 120), CollapsedWidth = 30 };
        var fixedPanel = new RoPanel { Bounds = new Rectangle(5, 150, 180, 100), CollapsedWidth = 20 };
        form.Controls.AddRange(new Control[] { panel, starter, fixedPanel });
        form.Show();
        Application.DoEvents();

        // StartCollapsed takes effect when shown, giving 30, and uncollapsing restores the 150 it
        // was given.
        Assert.Equal((30, true), (starter.Width, starter.Collapsed));
        starter.Collapsed = false;
        Assert.Equal(150, starter.Width);

        panel.Collapsed = true;
        Assert.Equal(40, panel.Width);
        // Collapsing twice must not record 40 as the width to return to, so expanding still gives
        // 200.
        panel.Collapsed = true;
        panel.Collapsed = false;
        Assert.Equal((200, false), (panel.Width, panel.Collapsed));
        // a click in the title bar toggles it, one below does not
        Raise(panel, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 50, 5, 0));
        Assert.Equal(40, panel.Width);
        Raise(panel, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 20, 60, 0));
        Assert.Equal(40, panel.Width);

        fixedPanel.Collapsed = true;
        // Not Collapsable: Collapsed stays false and the width stays 180.
        Assert.Equal((180, false), (fixedPanel.Width, fixedPanel.Collapsed));

        // painted: the fill inside the rounded outline, the parent in the corner outside it
        form.BackColor = Color.Yellow;
        fixedPanel.BackColor = Color.Blue;
        using var shot = new Bitmap(180, 100);
        fixedPanel.DrawToBitmap(shot, new Rectangle(0, 0, 180, 100));
        // The corner (0, 0) lies outside the rounded outline and shows the parent's yellow, the
        // centre shows the panel's blue, and ControlPath's bounds cover the full 180x100.
        Assert.Equal(Color.Yellow.ToArgb(), shot.GetPixel(0, 0).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(90, 50).ToArgb());
        Assert.Equal(new RectangleF(0, 0, 180, 100), fixedPanel.ControlPath.GetBounds());
        form.Close();
    }

    /// <summary>Paints a control onto a new bitmap through its own OnPaint.</summary>
    private static Bitmap Paint(Control p_control, int p_width, int p_height)
    {
        var shot = new Bitmap(p_width, p_height);
        // OnPaint runs directly with the bitmap's Graphics and a clip rectangle of its size, with
        // no window paint involved.
        using (var g = Graphics.FromImage(shot)) Raise(p_control, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, p_width, p_height)));
        return shot;
    }

    [Fact]
    public void A_timed_out_MessageForm_stops_its_timer()
    {
        AppStart.Ensure();
        // Default button 2, "No", and a 300 ms timeout.
        using var form = new MessageForm("Gone soon", "HQ", "Yes", "No", 2, 300);
        Assert.Equal(DialogResult.No, Modal(() => form.ShowDialog(), null).result);
        // a timer left running presses the button again on its next tick and so disposes the form
        PumpUntil(() => form.IsDisposed, 1200);
        // Still undisposed after up to 1200 ms of pumped messages, so the timer did not press
        // again; the using disposes the form afterwards.
        Assert.False(form.IsDisposed);
    }

    [Fact]
    public void RoForm_keeps_a_resize_by_its_right_edge_and_each_paint_releases_the_last_ones_pen_path_and_region()
    {
        AppStart.Ensure();
        using var form = new RoForm { Collapsable = true, Size = new Size(300, 200) };
        int changes = 0;
        form.MetricsChanged += (s, e) => changes++;
        form.Show();
        Application.DoEvents();

        // Down at x 298 near the right edge of the 300-wide form, a drag to 338 and up: the width
        // grows by 40 to 340 and MetricsChanged fires once.
        Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 298, 100, 0));
        Raise(form, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 338, 100, 0));
        Raise(form, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 338, 100, 0));
        Assert.Equal((340, 1), (form.Width, changes));
        // Collapsing leaves a height of 22; expanding restores 340x200, so the width from the drag
        // is kept.
        form.ToggleCollapsedState(form);
        Assert.Equal(22, form.Height);
        form.ToggleCollapsedState(form);
        Assert.Equal(new Size(340, 200), form.Size);

        // After one paint the pen, path and region in use are taken; the next paint must dispose
        // them, shown by the ArgumentExceptions their members throw.
        Paint(form, 340, 200).Dispose();
        (Pen pen, var path, Region region) = (form.borderPen, form.GraphPath, form.Region);
        using Bitmap shot = Paint(form, 340, 200);
        Assert.Throws<ArgumentException>(() => pen.Width);
        Assert.Throws<ArgumentException>(() => path.PointCount);
        // Graphics.FromImage is only needed here as GetBounds' argument.
        Assert.Throws<ArgumentException>(() => region.GetBounds(Graphics.FromImage(shot)));
        form.Close();
    }

    [Fact]
    public void A_cloned_RoLink_paints_in_the_grid_it_is_placed_in_and_blank_outside_one()
    {
        AppStart.Ensure();
        using var form = new Form { Size = new Size(300, 200) };
        var grid = new RoLinkGrid { Bounds = new Rectangle(0, 0, 200, 150), LinkIconWidth = 32, LinkIconHeight = 32, TextboxWidth = 60, TextboxHeight = 20 };
        form.Controls.Add(grid);
        form.Show();
        // A RoLink made with the grid's handle is cloned, and the clone placed in the grid takes
        // the size 64x58 when painted.
        RoLink clone = new RoLink("", "HQ", grid.Handle).CloneLinkIcon();
        grid.Controls.Add(clone);
        Paint(clone, 64, 58).Dispose();
        Assert.Equal(new Size(64, 58), clone.Size);

        // Cloned again and placed on the plain form, outside any grid: its paint must finish
        // without throwing.
        RoLink loose = clone.CloneLinkIcon();
        form.Controls.Add(loose);
        Paint(loose, 64, 58).Dispose();
        form.Close();
    }

    [Fact]
    public void RoList_rows_carry_their_values_and_a_one_type_filter_stays()
    {
        AppStart.Ensure();
        using var list = new RoList();
        // MakeDgvRow makes one cell per value, in order, with a check box cell for the bool.
        list.Rows.Add(RoList.MakeDgvRow(true, "HQ", 7, "tag"));
        Assert.Equal(new object[] { true, "HQ", 7, "tag" }, list.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        Assert.IsType<DataGridViewCheckBoxCell>(list.Rows[0].Cells[0]);

        // A single-type filter comes back with its colon replaced by the '|' that file dialog
        // filters use.
        Assert.Equal("Text files|*.txt", RoOpenFileDialog.SetDefaultFileType("Text files:*.txt", "txt"));
    }

    [Fact]
    public void RoTimeCircle_takes_its_size_colour_width_and_timespans()
    {
        AppStart.Ensure();
        // Size sets the client size to 40x40, and Start gives the timer ReportTimespan as its
        // interval.
        using var circle = new RoTimeCircle { Size = new Size(40, 40), CircleColor = Color.Red, CircleLineWidth = 6, FullCircleTimespan = 1000, ReportTimespan = 250 };
        Assert.Equal(new Size(40, 40), circle.ClientSize);
        circle.Start();
        Assert.Equal(250, circle.CircleTimer.Interval);
        circle.Stop();
        // the first tick draws a quarter circle from the top to the right, 6 px wide: (31, 8) lies at 45
        // degrees, 16.3 px from the centre, inside that line and outside a 4 px one
        using Bitmap shot = Paint(circle, 40, 40);
        Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(31, 8).ToArgb());
    }

    [Fact]
    public void RoTrackbar_takes_a_value_before_its_range_and_is_grey_only_while_disabled()
    {
        AppStart.Ensure();
        // A Value set before any MaxValue shows "0", so the default range does not hold 3.
        Assert.Equal("0", new RoTrackbar { Value = 3 }.Text);

        using var trackbar = new RoTrackbar { MaxValue = 10, BarColor = Color.Blue, Size = new Size(100, 30) };
        trackbar.Enabled = false;
        // The pixel (80, 15) is Color.Gray while the trackbar is disabled and BarColor blue once
        // it is enabled.
        using (Bitmap disabled = Paint(trackbar, 100, 30)) Assert.Equal(Color.Gray.ToArgb(), disabled.GetPixel(80, 15).ToArgb());
        trackbar.Enabled = true;
        using (Bitmap enabled = Paint(trackbar, 100, 30)) Assert.Equal(Color.Blue.ToArgb(), enabled.GetPixel(80, 15).ToArgb());
    }

    [Fact]
    public void RoNumericUpDown_keeps_Value_and_text_together_within_its_limits()
    {
        AppStart.Ensure();
        // Step 5 from 9 would give 14, above Maximum 12, so the up click stops at 12.
        var upDown = new RoNumericUpDown { Minimum = 1, Maximum = 12, Step = 5, Value = 9 };
        Control text = upDown.Controls["textBox1"];
        Assert.Equal("9", text.Text);
        Raise(upDown.pxbUp, "OnClick", EventArgs.Empty);
        Assert.Equal((12, "12"), (upDown.Value, text.Text));
        // An empty text leaves Value 12 in use, so the down click gives 7.
        text.Text = "";
        Raise(upDown.pxbDown, "OnClick", EventArgs.Empty);
        Assert.Equal("7", text.Text);
        // From 3 a step of 5 would give -2, below Minimum 1, so it stops at 1.
        text.Text = "3";
        Raise(upDown.pxbDown, "OnClick", EventArgs.Empty);
        Assert.Equal((1, "1"), (upDown.Value, text.Text));
    }

    [Fact]
    public void RoTreeView_serializes_root_nodes_of_the_same_text_and_reads_them_back()
    {
        AppStart.Ensure();
        var tree = new RoTreeView();
        tree.Nodes.Add("HQ");
        tree.Nodes.Add("HQ");
        tree.Nodes.Add("other");
        var stream = new MemoryStream();
        // Two root nodes with the same text "HQ" must both survive the BinaryFormatter round trip.
        tree.Serialize(stream, new BinaryFormatter());

        stream.Position = 0;
        var copy = new RoTreeView();
        copy.Nodes.Add("old");
        // Deserialize replaces the "old" node rather than adding to it.
        copy.Deserialize(stream, new BinaryFormatter());
        Assert.Equal(new[] { "HQ", "HQ", "other" }, copy.Nodes.Cast<TreeNode>().Select(n => n.Text));
    }
}
