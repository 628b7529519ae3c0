using System.Reflection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EldaVia.Tests;

/// <summary>
/// Starts EldaVia once for the test run, through its own Main, on a fresh data folder,
/// and closes the basket as soon as it is shown.
/// </summary>
public static class AppStart
{
    private static bool started;

    public static void Ensure()
    {
        if (started) return;
        started = true;

        string localAppData = Path.Combine(Path.GetTempPath(), "eldavia-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(localAppData);
        Environment.SetEnvironmentVariable("LOCALAPPDATA", localAppData);

        EventHandler closer = null;
        closer = (s, e) =>
        {
            if (Program.StartFormInstance?.Visible != true) return;
            Application.Idle -= closer;
            Program.StartFormInstance.Close();
        };
        Application.Idle += closer;
        typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    /// <summary>Closes, from a timer, the message boxes (MessageForm) that a call leaves waiting.</summary>
    public static System.Windows.Forms.Timer CloseMessages(int p_interval = 3000)
    {
        var timer = new System.Windows.Forms.Timer { Interval = p_interval, Enabled = true };
        timer.Tick += (s, e) => Application.OpenForms.OfType<MessageForm>().ToList().ForEach(f => { f.KeepAlive = false; f.Close(); });
        return timer;
    }

    /// <summary>Closes the forms a test leaves open, so that nothing waits on a modal dialog.</summary>
    public static void CloseOpenForms()
    {
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            form.Close();
    }
}
