/*
 * Holds the program's settings as static fields and moves them to and from a SQLite settings
 * table. ReadSettingsFromDb loads the row with userId 0 into the fields, and when no such row
 * exists it inserts one of column defaults through MakeSettingsRecordIfNotExists and reads again.
 * UpdateSettings writes the fields back as named parameters. Each database method opens the shared
 * DbManage.cnMainConnection and closes it in its finally block, so a call runs start to finish on
 * that one connection. Until a read succeeds, the fields keep the defaults written beside them.
 * SetAutoStartForUser creates or deletes a shortcut to the running executable in the user's
 * Startup folder.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Forms;

using IWshRuntimeLibrary;
using QuaneLio;
using File = System.IO.File;
using SQLiteCommand = System.Data.SQLite.SQLiteCommand;

namespace EldaVia;

/// <summary>
/// Static state and helpers; the only instance member is the hook field at the end, so settings are
/// shared by the whole process.
/// </summary>
internal class Settings
{
    /// <summary>
    /// Being const, this value is copied into every place that uses it at compile time.
    /// </summary>
    internal const int LinkIconSize = 64;

    #region read Settings from database

    /// <summary>
    /// Returns true after at least one userId 0 row was read into the fields, or after an empty
    /// result led to a default row being inserted and a nested read succeeding; returns false if
    /// the insert or the read fails.
    /// </summary>
    public static bool ReadSettingsFromDb()
    {
        var read = false;

        // Called before the SELECT, so whatever it changes in the settings table is in place
        // before the columns are read by name below.
        DbStructure.UpdateTableColumns("settings", DbStructure.GetRequiredSettingsColumnsDefinitions("settings"));

        try
        {
            using var cmd = new SQLiteCommand(DbManage.cnMainConnection);
            DbManage.OpenMainConnection("set89");
            cmd.CommandText =
                "SELECT * FROM settings WHERE userId = 0;";
            using var rdConfig = cmd.ExecuteReader();
            // HasRows decides between loading the fields and creating a default row; an empty
            // result set never enters the loop.
            if (rdConfig.HasRows)
            {
                // If several rows have userId 0, each one overwrites the fields in turn, so the
                // last row returned wins.
                while (rdConfig.Read())
                {
                    BasketTopmost = rdConfig.GetBoolean("topmost");
                    CheckInternetState = rdConfig.GetBoolean("checkInternetState");
                    ShowInternetState = rdConfig.GetBoolean("showInternetState");
                    StartAtLogin = rdConfig.GetBoolean("startAtLogin");
                    FirstStart = rdConfig.GetBoolean("firstStart");
                    // A NULL column comes back from GetValue as DBNull, whose type is not string,
                    // so CurrentBuild keeps its earlier value instead of throwing in GetString.
                    if (rdConfig.GetValue("currentBuild").GetType() == typeof(string)) CurrentBuild = rdConfig.GetString("currentBuild");
                    LinkListSortColumnIndex = rdConfig.GetInt32("linkListOrder");
                    LinkListSortDirection = rdConfig.GetBoolean("linkListSortDirection");
                    ShowTips = rdConfig.GetBoolean("showTips");
                    BasketSize = rdConfig.GetInt32("basketSize");
                    EditAddedLink = rdConfig.GetBoolean("editAddedLink");

                    // Same DBNull check as above: with a NULL lastIconDir or lastImportDir, the
                    // field keeps its previous path.
                    if (rdConfig.GetValue("lastIconDir").GetType() == typeof(string)) LastIconDir = rdConfig.GetString("lastIconDir");
                    if (rdConfig.GetValue("lastImportDir").GetType() == typeof(string)) LastImportDir = rdConfig.GetString("lastImportDir");

                    DgvWidthTitle = rdConfig.GetInt32("dgvWidthTitle");
                    DgvWidthDescription = rdConfig.GetInt32("dgvWidthDescription");
                    DgvWidthUrl = rdConfig.GetInt32("dgvWidthUrl");
                    DgvWidthOpenCount = rdConfig.GetInt32("dgvWidthOpenCount");
                    DgvWidthLastOpened = rdConfig.GetInt32("dgvWidthLastOpened");
                    DgvWidthAddDateTime = rdConfig.GetInt32("dgvWidthAddDateTime");
                    SoundEffects = rdConfig.GetBoolean("sounds");
                    TagRequired = rdConfig.GetBoolean("tagRequired");
                    KeepSearchOpen = rdConfig.GetBoolean("keepSearchOpen");
                    // Always reset to false here and never read from the row; UpdateSettings also
                    // writes false to favouritesFirst.
                    FavouritesFirst = false;
                    AdvancedList = rdConfig.GetBoolean("advancedSearchList");
                    SearchFilter = rdConfig.GetString("searchFilter");
                    KeepSearchFilter = rdConfig.GetInt32("keepSearchFilter");
                    AutoClearTextFilter = rdConfig.GetBoolean("autoClearTextFilter");
                    SearchTagsAny = rdConfig.GetInt32("searchTagsAny");
                    SearchPageId = rdConfig.GetInt32("searchPageId");
                    BackupDir = rdConfig.GetString("backupDir");
                    BackupWarning = rdConfig.GetInt32("backupWarning");
                    LastBackup = rdConfig.GetString("lastBackup");
                    ScanDesktop = rdConfig.GetBoolean("scanDesktop");
                    SilentAdd = rdConfig.GetBoolean("silentAdd");

                }

                // Set after the loop, so an exception thrown by a GetBoolean or GetInt32 call on a
                // NULL or mismatched column skips it. That exception goes to the catch, and fields
                // assigned before the failing column keep their new values.
                read = true;
            }
            else
            {
                // The reader is closed before the INSERT, because both work on the same shared
                // connection.
                rdConfig.Close();
                if (MakeSettingsRecordIfNotExists())
                {
                    // The nested call opens and closes the connection itself; this call's finally
                    // then runs CloseMainConnection a second time.
                    read = ReadSettingsFromDb();
                }
                else
                {
                    read = false;
                }
            }

        }
        catch (Exception ex)
        {
            InfoBox.Display("Cannot read program settings\n" +
                            ex, $"set128", ex.ToString());
            read = false;
        }
        finally
        {
            // Runs on success, on an empty result and after a caught exception, so the shared
            // connection is closed on every path out of the method.
            DbManage.CloseMainConnection(true, "set156");
        }

        return read;
    }

    /// <summary>
    /// Copies every setting field into a parameter and runs one UPDATE on the settings table;
    /// returns true only when ExecuteNonQuery completes without an exception.
    /// </summary>
    public static bool UpdateSettings()
    {
        var updated = false;

        try
        {
            var cmd = new SQLiteCommand(DbManage.cnMainConnection);
            cmd.Parameters.AddWithValue("@linkListOrder", LinkListSortColumnIndex);
            cmd.Parameters.AddWithValue("@linkListSortDirection", LinkListSortDirection);
            cmd.Parameters.AddWithValue("@dgvWidthTitle", DgvWidthTitle);
            cmd.Parameters.AddWithValue("@dgvWidthDescription", DgvWidthDescription);
            cmd.Parameters.AddWithValue("@dgvWidthUrl", DgvWidthUrl);
            cmd.Parameters.AddWithValue("@dgvWidthOpenCount", DgvWidthOpenCount);
            cmd.Parameters.AddWithValue("@dgvWidthLastOpened", DgvWidthLastOpened);
            cmd.Parameters.AddWithValue("@dgvWidthAddDateTime", DgvWidthAddDateTime);

            cmd.Parameters.AddWithValue("@topmost", BasketTopmost);
            cmd.Parameters.AddWithValue("@checkInternetState", CheckInternetState);
            cmd.Parameters.AddWithValue("@showInternetState", ShowInternetState);
            cmd.Parameters.AddWithValue("@showTips", ShowTips);
            cmd.Parameters.AddWithValue("@basketSize", BasketSize);
            cmd.Parameters.AddWithValue("@editAddedLink", EditAddedLink);
            cmd.Parameters.AddWithValue("@lastIconDir", LastIconDir);
            cmd.Parameters.AddWithValue("@lastImportDir", LastImportDir);

            cmd.Parameters.AddWithValue("@startAtLogin", StartAtLogin);
            cmd.Parameters.AddWithValue("@firstStart", FirstStart);
            cmd.Parameters.AddWithValue("@currentBuild", CurrentBuild);

            cmd.Parameters.AddWithValue("@sounds", SoundEffects);
            cmd.Parameters.AddWithValue("@tagRequired", TagRequired);
            cmd.Parameters.AddWithValue("@advancedSearchList", AdvancedList);
            cmd.Parameters.AddWithValue("@keepSearchOpen", KeepSearchOpen);
            cmd.Parameters.AddWithValue("@keepSearchFilter", KeepSearchFilter);
            cmd.Parameters.AddWithValue("@autoClearTextFilter", AutoClearTextFilter);
            cmd.Parameters.AddWithValue("@searchTagsAny", SearchTagsAny);
            cmd.Parameters.AddWithValue("@searchFilter", SearchFilter);
            cmd.Parameters.AddWithValue("@searchPageId", SearchPageId);
            cmd.Parameters.AddWithValue("@backupDir", BackupDir);
            cmd.Parameters.AddWithValue("@backupWarning", BackupWarning);
            cmd.Parameters.AddWithValue("@lastBackup", LastBackup);
            cmd.Parameters.AddWithValue("@scanDesktop", ScanDesktop);
            cmd.Parameters.AddWithValue("@silentAdd", SilentAdd);

            if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Open)
            {
                DbManage.cnMainConnection.Open();
            }

            DbManage.OpenMainConnection("set203");
            // Every column is bound by parameter except favouritesFirst, which is written as the
            // literal false, matching the read path.
            cmd.CommandText = "UPDATE settings SET " +
                              "topmost = @topmost, checkInternetState = @checkInternetState, " +
                              "showInternetState = @showInternetState, startAtLogin = @startAtLogin, " +
                              "firstStart = @firstStart, currentBuild = @currentBuild, " +
                              "linkListOrder = @linkListOrder, linkListSortDirection = @linkListSortDirection, " +
                              "showTips = @showTips, basketSize = @basketSize, editAddedLink = @editAddedLink, " +
                              "lastIconDir = @lastIconDir, lastImportDir = @lastImportDir, " +
                              "dgvWidthTitle = @dgvWidthTitle, dgvWidthDescription = @dgvWidthDescription, " +
                              "dgvWidthUrl = @dgvWidthUrl, dgvWidthOpenCount = @dgvWidthOpenCount, " +
                              "dgvWidthLastOpened = @dgvWidthLastOpened, dgvWidthAddDateTime = @dgvWidthAddDateTime, " +
                              "sounds = @sounds, tagRequired = @tagRequired, " +
                              "advancedSearchList = @advancedSearchList, keepSearchOpen = @keepSearchOpen, favouritesFirst = false " +
                              ", keepSearchFilter = @keepSearchFilter, autoClearTextFilter = @autoClearTextFilter, " +
                              "searchTagsAny = @searchTagsAny, searchFilter = @searchFilter, searchPageId = @searchPageId, " +
                              "backupDir = @backupDir, backupWarning = @backupWarning, lastBackup = @lastBackup, " +
                              "scanDesktop = @scanDesktop, silentAdd = @silentAdd " +
                              ";";
            // The row count returned is not checked, so the method still returns true when no row
            // matched.
            cmd.ExecuteNonQuery();
            updated = true;
        }
        catch (System.Data.SQLite.SQLiteException sqx)
        {
            ExMessage.Show("Cannot update the program settings", "set203", sqx);
            updated = false;
        }
        catch (Exception ex)
        {
            ExMessage.Show("Cannot update the program settings", "set208", ex);
            updated = false;
        }
        finally
        {
            DbManage.CloseMainConnection(true, "set256");
        }

        return updated;
    }

    /// <summary>
    /// Runs INSERT ... DEFAULT VALUES without checking for an existing row, so every call adds a
    /// row filled with the table's column defaults.
    /// </summary>
    public static bool MakeSettingsRecordIfNotExists()
    {
        bool result = true;

        try
        {
            using var cmd = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);

            DbManage.OpenMainConnection("set246");

            cmd.CommandText = "INSERT INTO settings DEFAULT VALUES";
            cmd.ExecuteNonQuery();
        }
        catch (ArgumentOutOfRangeException ex)
        {
            // Only ArgumentOutOfRangeException and SQLiteException are caught and turned into
            // false; any other exception leaves the method after the finally block.
            InfoBox.Display("Id not found", ex.Source + ": set158");
            result = false;
        }
        catch (System.Data.SQLite.SQLiteException sqx)
        {
            // Shows the SQLite message in a red note, with 3000 passed as its display time.
            Note.Display(sqx.Message + "  set190", 3000, Note.ColorRed);
            result = false;
        }
        finally
        {
            DbManage.CloseMainConnection(true, "set261");
        }

        return result;
    }

    #endregion read Settings from database

    #region Mozgatni vagy törölni !!!

    /// <summary>
    /// Overwritten by each SetAutoStartForUser call with the full .lnk path it chose.
    /// </summary>
    internal static string ShortcutPath = "";

    internal static int SearchOpenedCount = 0;

    internal static System.Drawing.Color BookmarksBackColor = System.Drawing.Color.White;

    /// <summary>
    /// Light yellow, given as RGB 255, 255, 220.
    /// </summary>
    internal static System.Drawing.Color AlternatingBookmarksBackColor =
        System.Drawing.Color.FromArgb(red: 255, green: 255, blue: 220);

    internal static bool DgvTagsIsDirty = false;
    internal static bool ShowOnlyUnusedTags = false;


    #endregion Mozgatni vagy törölni !!!

    #region Funkciók

    /// <summary>
    /// With p_mustStart true it makes sure the shortcut exists, and with false it makes sure it is
    /// gone. It returns false only when creating or deleting the shortcut throws.
    /// </summary>
    internal static bool SetAutoStartForUser(string p_productName, string p_description, bool p_mustStart)
    {
        // Only the empty string is replaced by the product name; any other value is used as given.
        if (p_productName == string.Empty)
            p_productName = System.Windows.Forms.Application.ProductName;

        if (p_description == string.Empty)
            p_description = System.Windows.Forms.Application.ProductName;

        // The trailing backslash lets the file name below be joined by plain concatenation.
        var startupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\";

        if (!System.IO.Directory.Exists(startupFolder))
            System.IO.Directory.CreateDirectory(startupFolder);

        // The test is case-insensitive because the path is lower-cased first. For example, a
        // startup folder of C:\Apps\Tool gives Name_own_use.lnk, and anything else gives Name.lnk.
        if (Program.StartupFolder.ToLower().Contains(@"c:\apps\"))
        {
            ShortcutPath = startupFolder + p_productName + "_own_use.lnk";
        }
        else
        {
            ShortcutPath = startupFolder + p_productName + ".lnk";
        }

        if (p_mustStart)
        {
            try
            {
                // An existing shortcut is left as it is, even if its target or description differ.
                if (System.IO.File.Exists(ShortcutPath))
                    return true;

                // Uses the Windows Script Host COM object to build the .lnk file; CreateShortcut
                // only prepares it in memory.
                var wsh = new WshShell();

                var shortcut = (IWshShortcut)wsh.CreateShortcut(ShortcutPath);

                shortcut.Description = p_description; // The description of the shortcut
                // The path to the file that you want to launch when the shortcut is double-clicked

                shortcut.TargetPath = Application.ExecutablePath;
                // The shortcut file is written to disk only here.
                shortcut.Save();
                return true;
            }
            catch (Exception ex)
            {
                InfoBox.Display($"{ex.Message}", $"set317");
                return false;
            }
        }

        // Reached only when p_mustStart is false; a missing shortcut counts as already removed and
        // falls through to true.
        if (System.IO.File.Exists(ShortcutPath))
        {
            try
            {
                System.IO.File.Delete(ShortcutPath);
                return true;
            }
            catch (Exception ex)
            {
                InfoBox.Display($"{ex.Message}", $"set251");
                return false;
            }
        }

        return true;
    }

    #endregion Funkciók

    #region All other code

    /// <summary>
    /// Static initializers run once, when the class is first used, so a later change to
    /// Program.StartupFolder or Program.DatabaseFile does not reach these three fields.
    /// </summary>
    public static string exeDir = Program.StartupFolder;

    public static string dbFile = Program.DatabaseFile;

    /// <summary>
    /// Connection string built from the database path, with Version=3 selecting the SQLite 3
    /// format.
    /// </summary>
    public static string dbConnString = "Data Source=" + Program.DatabaseFile + ";Version=3;";

    /// <summary>
    /// The defaults from here on stay in use until ReadSettingsFromDb overwrites them with values
    /// from the row.
    /// </summary>
    internal static int LinkListSortColumnIndex = 2;
    internal static bool LinkListSortDirection = false;

    internal static bool ShowTips = true;

    internal static int BasketSize = 64;

    internal static bool EditAddedLink = true;

    internal static string LastIconDir = "";

    internal static string LastImportDir = "";

    internal static bool StartAtLogin = false;

    internal static bool BasketTopmost = false;

    internal static bool CheckInternetState = true;

    internal static bool ShowInternetState = false;

    internal static bool FirstStart = false;

    /// <summary>
    /// Default kept when the currentBuild column holds NULL, because of the DBNull check in
    /// ReadSettingsFromDb.
    /// </summary>
    internal static string CurrentBuild = "2000-01-01 00:00:00";

    internal static int DgvWidthTitle = 200;
    internal static int DgvWidthDescription = 200;
    internal static int DgvWidthUrl = 200;
    internal static int DgvWidthOpenCount = 50;
    internal static int DgvWidthLastOpened = 120;
    internal static int DgvWidthAddDateTime = 120;
    internal static bool SoundEffects = true;
    internal static bool KeepSearchOpen = false;
    internal static bool FavouritesFirst = false;

    internal static int KeepSearchFilter = 0;
    internal static int SearchTagsAny = 0;
    internal static bool AdvancedList = false;
    internal static string SearchFilter = "";

    internal static int SearchPageId = 0;

    internal static string BackupDir = "";
    internal static int BackupWarning = 0;
    internal static string LastBackup = "";

    internal static bool TagRequired = false;

    internal static bool AutoClearTextFilter = true;

    internal static bool ScanDesktop = false;

    internal static bool SilentAdd = false;

    /// <summary>
    /// An instance field, unlike everything else in this class, so a new KeyboardHook is created
    /// for each Settings object and none exists unless one is constructed.
    /// </summary>
    public KeyboardHook hook = new KeyboardHook();

    #endregion All other code
}
