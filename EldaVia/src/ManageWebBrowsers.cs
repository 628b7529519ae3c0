/*
 * Keeps the browsers table of the SQLite database in step with the program: it reads the stored
 * browsers, adds, renames and removes them, looks up an executable path by id, and lists browsers
 * found among running processes. Every database method here uses the shared
 * DbManage.cnMainConnection, opens it only if it is not already open and closes it in a finally
 * block, so each call leaves that connection closed. AddWebBrowser reloads the stored list before
 * its duplicate check and again after inserting, leaving WebBrowserList sorted by name. Errors are
 * shown in an InfoBox or swallowed, so callers see them only as a false or empty result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using QuaneLio;

namespace EldaVia;
internal static class ManageWebBrowsers
{
    #region Properties
    /// <summary>
    /// Cached copy of the browsers table; AddWebBrowser refreshes it from the database and sorts it
    /// by name.
    /// </summary>
    internal static List<WebBrowser>? WebBrowserList { get; set; }
    #endregion
    /// <summary>
    /// Built once, when the class is first used, from Program.DatabaseFile.
    /// </summary>
    public static string dbConnString = "Data Source=" + Program.DatabaseFile + ";Version=3;";
    #region Methods
    #region Query Methods
    /// <summary>
    /// Maps each row of the browsers table to a WebBrowser. Despite the nullable return type it
    /// never returns null: on an error the InfoBox is shown and whatever rows were already read are
    /// returned, possibly none.
    /// </summary>
    internal static List<WebBrowser>? ReadWebBrowsersListFromDb()
    {
        WebBrowser row;
        List<WebBrowser> list = [];
        SQLiteCommand cmd = new(DbManage.cnMainConnection);
        string query = "SELECT * FROM browsers;";
        cmd.CommandText = query;
        try
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Open) { DbManage.cnMainConnection.Open(); }
            using (cmd)
            {
                SQLiteDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    row = new()
                    {
                        BrowserId = dr.GetInt32("browserId"),
                        BrowserName = dr.GetString("browserName"),
                        FilePath = dr.GetString("filePath")
                    };
                    list.Add(row);
                }
            }
            // Closing here and again in finally is harmless, because both checks skip Close when
            // the state is already Closed.
            if (DbManage.cnMainConnection.State != ConnectionState.Closed) { DbManage.cnMainConnection.Close(); }
        }
        catch (Exception ex)
        {
            InfoBox.Display(ex.ToString(), "lyn70");
        }
        finally
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Closed) { DbManage.cnMainConnection.Close(); }
        }
        return list;
    }   // End of ReadWebBrowsersListFromDb

    /// <summary>
    /// Scans every process, keeps those whose executable path names a supported browser, and
    /// returns one entry per process name, each with id 0 because it is not yet stored.
    /// </summary>
    internal static List<WebBrowser> GetRunningBrowsers()
    {
        // First fill a new List of all running browsers (including duplicates)
        List<WebBrowser> listRunningBrowsers = [];
        WebBrowser? webBrowser = null;
        List<string> browsers =
        [
            "Edge", "Chrome", "Vivaldi", "Brave", "Opera", "Firefox", "Waterfox", "Duckduckgo"
        ];    //List of supported browser
        // Set to a matched .exe path so the next process with the very same path can be skipped;
        // the inner loop clears it again whenever a later browser name does not match, so the
        // final DistinctBy is what ensures one entry per name.
        string previousFilename = "";
        Process[] processlist = Process.GetProcesses();
        string filename = "";

        foreach (var process in processlist)
        {
            try
            {
                // Reading MainModule throws for processes whose module can't be read; the empty
                // catch below then skips that process.
                filename = process.MainModule.FileName.ToLower();
                if (process.MainModule.FileName == previousFilename) { continue; }
                foreach (var browser in browsers)
                {
                    // Matching is a lowercase substring test on the full path, and paths
                    // containing update, vpn, launcher, reporter or webview are excluded. For
                    // example, C:\...\chrome.exe matches "chrome", while a path containing
                    // "webview" is rejected even if it also contains "edge".
                    if (filename.Contains(browser.ToLower()) && !filename.Contains("update") && !filename.Contains("vpn") && !filename.Contains("launcher")
                        && !filename.Contains("reporter") && !filename.Contains("webview"))
                    {
                        webBrowser = new WebBrowser(0, process.ProcessName, process.MainModule.FileName);
                        listRunningBrowsers.Add(webBrowser);
                        if (process.MainModule.FileName.EndsWith(".exe")) { previousFilename = process.MainModule.FileName; }
                    }
                    else
                    {
                        previousFilename = "";
                    }
                }
            }
            catch { }   // raises an exception when the executable checked does not have a path!
        }

        // DistinctBy keeps the first process found for each name, so five chrome processes become
        // one Chrome entry.
        return [.. listRunningBrowsers.DistinctBy(result => result.BrowserName)];
    }

    /// <summary>
    /// Returns false for a null browser, for a name already stored (compared case-insensitively) or
    /// when the insert fails, and true only after a successful insert.
    /// </summary>
    internal static bool AddWebBrowser(WebBrowser p_browser)
    {
        WebBrowserList = ReadWebBrowsersListFromDb();
        bool result = false;
        if (p_browser == null) { return false; }
        string newBrowserName = "";
        string nameOfBrowserInList = "";
        bool browserAlreadyInList = false;
        // Compares lowercased names, so "Firefox" and "firefox" count as the same browser.
        foreach (var item in WebBrowserList)
        {
            nameOfBrowserInList = item.BrowserName!.ToLower();
            newBrowserName = p_browser.BrowserName!.ToLower();
            Note.Display(nameOfBrowserInList + " " + newBrowserName, 3000);
            if (nameOfBrowserInList == newBrowserName)
            {
                browserAlreadyInList = true;
                break;
            }
        }
        if (browserAlreadyInList)
        {
            Note.Display("Browser already in list", 3000, new System.Drawing.Point(300, 300));
            return false;
        }
        string query = "INSERT INTO browsers (browserName, filePath) VALUES (@browserName, @filePath);";
        SQLiteCommand cmd = new(DbManage.cnMainConnection);
        cmd.CommandText = query;
        // The stored name is passed through General.InitialCap; the path is stored as given. Both
        // go in as parameters.
        cmd.Parameters.AddWithValue("@browserName", General.InitialCap(p_browser.BrowserName!));
        cmd.Parameters.AddWithValue("@filePath", p_browser.FilePath);
        try
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Open) { DbManage.cnMainConnection.Open(); }
            cmd.ExecuteNonQuery();
            result = true;
        }
        catch (Exception ex)
        {
            InfoBox.Display(ex.Message + "\n" + p_browser.FilePath, "Cannot add this browser");
            result = false;
        }
        finally
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Closed) { DbManage.cnMainConnection.Close(); }
        }
        // Reloads and sorts even when the insert failed, so WebBrowserList always reflects the
        // database afterwards.
        WebBrowserList = ReadWebBrowsersListFromDb();
        WebBrowserList!.Sort((WebBrowser a, WebBrowser b) => a.BrowserName!.CompareTo(b.BrowserName));
        return result;
    }

    /// <summary>
    /// Deletes the browser row, then sets browserId to 0 on every linkz row that pointed to it.
    /// Both commands share one command object and run in order. Any exception is swallowed and
    /// yields false.
    /// </summary>
    internal static bool RemoveWebBrowser(int p_id)
    {
        bool result = false;
        string query = "DELETE FROM browsers WHERE browserId = " + p_id.ToString() + ";";
        string unlinkQuery = "UPDATE linkz SET browserId = 0 WHERE browserId = " + p_id.ToString() + ";";
        SQLiteCommand cmd = new(DbManage.cnMainConnection);
        cmd.CommandText = query;
        try
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Open) { DbManage.cnMainConnection.Open(); }
            cmd.ExecuteNonQuery();
            cmd.CommandText = unlinkQuery;
            cmd.ExecuteNonQuery();
            result = true;
        }
        catch { }
        finally
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Closed) { DbManage.cnMainConnection.Close(); }
        }
        return result;
    }

    /// <summary>
    /// The new name is trimmed before it is stored. The result is true whenever the UPDATE runs,
    /// even if no row has that id.
    /// </summary>
    internal static bool EditWebBrowserName(int p_id, string p_newName)
    {
        bool result = false;
        string query = "UPDATE browsers SET browserName = @browserName WHERE browserId = " + p_id.ToString() + ";";
        SQLiteCommand cmd = new(DbManage.cnMainConnection);
        cmd.CommandText = query;
        cmd.Parameters.AddWithValue("@browserName", p_newName.Trim());
        try
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Open) { DbManage.cnMainConnection.Open(); }
            cmd.ExecuteNonQuery();
            result = true;
        }
        catch { }
        finally
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Closed) { DbManage.cnMainConnection.Close(); }
        }
        return result;
    }   // End of EditWebBrowserName

    internal static string GetWebBrowserPath(int p_browserId)
    {
        string exePath = "";
        SQLiteCommand cmd = new(DbManage.cnMainConnection);
        string query = "SELECT filePath FROM browsers WHERE browserId = " + p_browserId.ToString() + ";";
        cmd.CommandText = query;
        try
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Open) { DbManage.cnMainConnection.Open(); }
            // ExecuteScalar gives null when no row matches, and ?? turns that into "". A value
            // that isn't a string makes the cast throw, and the catch then also returns "".
            exePath = (string)cmd.ExecuteScalar() ?? "";
        }
        catch
        {
            exePath = "";
        }
        finally
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Closed) { DbManage.cnMainConnection.Close(); }
        }
        return exePath;
    }
    #endregion Query methods
    #endregion
}   // End of class ManageWebBrowsers
