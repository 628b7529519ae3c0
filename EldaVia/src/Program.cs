/*
 * Starts the application by picking a data folder, which is next to the executable when a
 * datafolder.txt marker sits there and otherwise under LOCALAPPDATA. On other systems it copies a
 * database shipped beside the executable into that folder when needed, reads the saved window
 * metrics and sets up two HTTP clients. It then makes sure the database and its tables exist,
 * brings the schema up to date and runs the message loop on a BasketForm. DataFolder and
 * DatabaseFile must be set before MoveSettingsFiles and the database calls, and AppMetrics must be
 * read before any form asks for its stored place.
 */
using InfoBox = QuaneLio.InfoBox;
using Microsoft.Win32;
using SkiaSharp;

namespace EldaVia
{
  internal static class Program
  {
    public const string ProductName = "EldaVia";
    public const string ProductReferer = "EldaVia/1.0";
    public const string UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:67.0) Gecko/20100101 Firefox/67.0";

    /// <summary>
    /// Ends in a directory separator once Main sets it, so file names are appended to it directly.
    /// </summary>
    public static string StartupFolder = "";
    public static string DataFolder = "";
    public static string DatabaseFile = "";
    public static readonly Random RandomInstance = new Random();
    /// <summary>
    /// The executable's last write time as "yyyy-MM-dd HH:mm:ss", set by UpdateDb and compared
    /// there with the build stored in the database.
    /// </summary>
    public static string ProductBuild;
    public static FileInfo ExeInfo;
    public static string ProductVersion;

    internal static bool Initializing = true;
    public static IntPtr? SearchFormPtr = null;
    public static BasketForm StartFormInstance;
    public static MetricsDict AppMetrics { get; set; }
    public static List<string> DontAddAddressNow { get; set; }
    public static HttpClient NetClient;
    public static HttpClient LookupHttpClient;
    public static bool IsDevSystem;
    public static float ScreenScale;

    [STAThread]
    static void Main()
    {
      ProductVersion = "2.3.5";

      StartupFolder = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar;
      // The marker file makes this a dev system: data stays beside the executable and
      // MoveSettingsFiles is skipped.
      if (File.Exists(StartupFolder + "datafolder.txt"))
      {
        IsDevSystem = true;
        DataFolder = StartupFolder;
      }
      else
      {
        IsDevSystem = false;
        // The trailing backslash lets DatabaseFile and the copy code append file names directly.
        DataFolder = Environment.GetEnvironmentVariable("LOCALAPPDATA") + @"\EldaVia\";
      }
      DatabaseFile = DataFolder + "EldaVia.db";

      // A failed copy ends the program here, before any window is created or the database is
      // touched.
      if (!IsDevSystem)
        if (!MoveSettingsFiles())
        {
          QuaneLio.InfoBox.Display("Settings files could not be written,\n" +
                  "are you an administrator of this device?",
                  "Error writing settings files (prg39)");
          return;
        }

      PrepareRun();

      // Both clients time out after 20 seconds and send a user agent from
      // FaviconTools.GetRandomUserAgent with an Accept header that prefers images.
      NetClient = new HttpClient();
      NetClient.Timeout = TimeSpan.FromSeconds(20);
      NetClient.DefaultRequestHeaders.Add("User-Agent", FaviconTools.GetRandomUserAgent());
      NetClient.DefaultRequestHeaders.Add("Accept", "image/svg+xml,image/webp,image/apng,image/*,*/*;q=0.8");

      LookupHttpClient = new HttpClient();
      LookupHttpClient.Timeout = TimeSpan.FromSeconds(20);
      LookupHttpClient.DefaultRequestHeaders.Add("User-Agent", FaviconTools.GetRandomUserAgent());
      LookupHttpClient.DefaultRequestHeaders.Add("Accept", "image/svg+xml,image/webp,image/apng,image/*,*/*;q=0.8");

      // The database file is only created when missing, while CreateAllTables runs on every start,
      // for a new file or an existing one.
      if (!File.Exists(DatabaseFile))
      {
        DbManage.CreateDatabase();
      }

      DontAddAddressNow = new List<string>();

      DbManage.CreateAllTables();
      // Runs after the tables exist, so UpdateDbStructure works on a complete database.
      UpdateDb();
      StartFormInstance = new BasketForm();
      // Blocks until the start form closes.
      System.Windows.Forms.Application.Run(StartFormInstance);
    }

    public static void UpdateDb()
    {
      // Any difference between the stored build and the executable's timestamp, for example after
      // a newer executable is copied in, runs UpdateDbStructure with the new build string.
      // Matching values do nothing, but ExeInfo and ProductBuild are set either way.
      string oldAppBuild = DbStructure.GetOldAppBuild();
      ExeInfo = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
      ProductBuild = ExeInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");

      if (ProductBuild != oldAppBuild)
      {
        QuaneLio.Note.Display("Updating database", 1500, new Point(100, 100));
        DbStructure.UpdateDbStructure(ProductBuild);
      }
    }

    public static void PrepareRun()
    {
      // These two calls must come before the first window is created, which is why Main calls
      // PrepareRun before it builds BasketForm.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      AppMetrics = new MetricsDict();
      AppMetrics = UiMetrics.ReadMetricsDict();

    }

    ///-------------------------------------------------------------------
    /// <summary>
    /// Offers Settings files to the user folder if there aren't already 
    /// any.
    /// </summary>
    /// <returns>True on success. False on watever errors</returns>
    ///-------------------------------------------------------------------
    static bool MoveSettingsFiles()
    {
      // Starts false and is set true inside the try. A failed copy or a caught exception sets it
      // back to false, and a missing folder returns false at once.
      bool retval = false;

      try
      {
        //----------------------------------- Folder checkup

        retval = true;

        // When the data folder check fails, the user is told which folder and the method returns
        // false.
        if (!General.FolderExists(DataFolder, true, true))
        {
          InfoBox.Display(@"Cannot create settings folder: " + DataFolder, "prg62");
          return false;
        }

        //----------------------------------- db checkup

        if (!(File.Exists(DataFolder + @"\EldaVia.db")))
        {
          // The shipped database is only copied when the data folder has none, so a database
          // already there is left as it is. When neither file exists nothing is copied, true is
          // returned and Main creates the database. A nonzero result from General.CopyFile counts
          // as failure.
          if (File.Exists(StartupFolder + "\\EldaVia.db"))
          {
            if (General.CopyFile("EldaVia.db", StartupFolder, DataFolder, false, true, false) != 0)
              retval = false;
          }
        }

      }
      catch (IOException IoExp)
      {
        // IOException is caught before the general Exception so that it reports with its own
        // message code.
        InfoBox.Display(IoExp.Message, "prg74");
        retval = false;
      }
      catch (Exception exp)
      {
        InfoBox.Display("Cannot copy files " + exp.Message, "prg131");
        retval = false;
      }

      return retval;
    }

  } // class
}
