/*
 * Gathers helpers around web browsers and URLs. They trim a URL to a bare site name, find running
 * browser processes and read their address bars through UI Automation, locate the default browser
 * from registry file associations and start it, print browsing history read from browser SQLite
 * databases, split URLs with System.Uri, and fetch a page title with HtmlAgilityPack. All methods
 * are static and share no state, so every process or registry scan starts afresh on each call.
 * GetOpenWebBrowsers produces the window elements that GetUrlsFromOpenWebBrowsers reads, and
 * OpenDefaultWebBrowser relies on the path returned by GetDefaultWebBrowser.
 */
using HtmlAgilityPack;
using Microsoft.Win32;
using QuaneLio;
using System.Data.SQLite;
using System.Diagnostics;
using System.Text;
using System.Windows.Automation;

namespace EldaVia;


internal static class WebTools
{
   //--------------------------------------------------------------------------------------

   #region URL related functions

   //-------------------------------------------

   public static string GetBasicUrlName(string p_url)
   {
      /* Attention: when p_url doesn't contain the protocol http or https, the new Uri(...) will throw an exception.
       */
      string l_str = p_url;

      // Without a scheme the Uri constructor throws, and the empty catch keeps the raw input, so
      // the trimming below then works on the whole string instead of the host.
      try
      {
         var l_uri = new System.Uri(l_str);
         string l_domain = l_uri.Host; // e.g., "www.google.com" or "google.com"
         l_str = l_domain;
      }
      catch
      {
      }

      // Remove "www." at the beginning
      string cleanDomain = l_str.Replace("www.", ""); // "google.com"

      // Find the last index of "." and remove everything after it
      int lastDotIndex = cleanDomain.LastIndexOf(".");
      if (lastDotIndex != -1)
      {
         cleanDomain = cleanDomain.Substring(0, lastDotIndex);
      }

      return cleanDomain;      // Output: "google"
   }

   //-------------------------------------

   public static List<AutomationElement>? GetOpenWebBrowsers(string p_browserName)
   {
      List<AutomationElement> ret = new();

      // Process names of the supported web browsers
      string l_supportedBrowsers = "chrome.brave.firefox.msedge.vivaldi.opera.idle.ldle";

      string l_webBrowsers = p_browserName;

      // An empty name selects the whole list of supported names; any other value is used as given
      // and is matched the same way.
      if (p_browserName == string.Empty)
      {
         l_webBrowsers = l_supportedBrowsers;
      }

      //-------------------------------------------------

      List<Process> l_webProcesses = new();

      Process[] allProcesses = Process.GetProcesses();

      foreach (var proc in allProcesses)
      {
         // Matching is a substring test on the dot-joined list, so the lower-cased process name
         // only has to appear somewhere in it; "msedge" matches because it is one of the listed
         // names.
         if (l_webBrowsers.Contains(proc.ProcessName.ToLower()))
         {
            l_webProcesses.Add(proc);
         }
      }

      //-------------------------------------------------

      if (l_webProcesses.Count == 0)
      {
         // Null means no matching process runs at all, while an empty list means matches exist but
         // none of them owns a main window.
         return null;
      }

      foreach (var proc in l_webProcesses)
      {
         // A browser may run several processes, and only those that own a main window get an
         // element, so helper processes without a window are skipped.
         if (proc.MainWindowHandle != IntPtr.Zero)
         {
            var element = AutomationElement.FromHandle(proc.MainWindowHandle);
            ret.Add(element);
         }
      }

      return ret;
   }


   //-------------------------------------

   public static List<string>? GetUrlsFromOpenWebBrowsers(List<AutomationElement> webBrowsers)
   {
      List<string> ret = new();


      // Null or empty input gives an empty list, so this method itself never returns null.
      if (webBrowsers == null || webBrowsers.Count == 0)
      {
         return ret;
      }

      // The first Edit control found in each window is taken as its address bar. A window without
      // one adds nothing, so the result can be shorter than the input and lines up with it only
      // when every window has such a control.
      foreach (var w in webBrowsers)
      {
         // Find the address bar (the first edit control of the browser window)
         var addressBar = w.FindFirst(TreeScope.Descendants, new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Edit));

         if (addressBar != null)
         {
            // Retrieve the URL from the address bar
            ret.Add((string)addressBar.GetCurrentPropertyValue(ValuePatternIdentifiers.ValueProperty));

         }
      }

      return ret;


   }

   //-------------------------------------

   public static string? GetChromiumBrowserPage(string p_browserName)
   {
      // Process names of the supported web browsers
      string l_supportedBrowsers = "brave.firefox.edge.vivaldi.opera";



      string l_webBrowsers = p_browserName;

      // Same selection as in GetOpenWebBrowsers, but with a shorter name list; an empty name
      // searches for all names in it.
      if (p_browserName == string.Empty)
      {
         l_webBrowsers = l_supportedBrowsers;
      }

      //------------------------------------

      List<Process> l_webProcesses = new();

      Process[] allProcesses = Process.GetProcesses();

      foreach (var proc in allProcesses)
      {
         if (l_webBrowsers.Contains(proc.ProcessName.ToLower()))
         {
            l_webProcesses.Add(proc);
         }
      }

      //-------------------------------------------------

      if (l_webProcesses.Count == 0)
      {
         // Null is returned both when no matching process runs and, further below, when no window
         // has a matching address bar.
         return null;
      }

      foreach (var proc in l_webProcesses)
      {
         if (proc.MainWindowHandle != IntPtr.Zero)
         {
            var element = AutomationElement.FromHandle(proc.MainWindowHandle);

            // Find the address bar (UI element with name "Address and search bar")
            var addressBar = element.FindFirst(TreeScope.Descendants, new PropertyCondition(AutomationElement.NameProperty, "Address and search bar"));

            // The element is found by an exact match on its accessible name, and the first window
            // that has one decides the result; the remaining processes are not searched.
            if (addressBar != null)
            {
               // Retrieve the URL from the address bar
               return (string)addressBar.GetCurrentPropertyValue(ValuePatternIdentifiers.ValueProperty);

            }
         }
      }

      return null;

   }


   //-------------------------------------

   public static string GetDefaultWebBrowser()
   {
      string ret = string.Empty;

      RegistryKey? rk = null;
      // A missing key or value throws inside this block, for example through GetValue on a null
      // key, and ends in the catch, which shows a note and returns an empty string.
      try
      {
         // get default browser from registry
         var userChoice = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", false);
         var httpProgId = userChoice.GetValue("ProgId");
                                                // e.g. 'ChromeHTML' or 'BraveHtml'

         userChoice = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.htm\UserChoice", false);
         var htmProgId = userChoice.GetValue("ProgId");

         // The ProgId names a class under HKEY_CLASSES_ROOT whose shell\open\command default value
         // holds the launch command line; the .htm association is tried first and the http one
         // only when the .htm key is absent.
         rk = Registry.ClassesRoot.OpenSubKey((htmProgId?.ToString() ?? "") + @"\shell\open\command", false);
         if (rk == null)
         {
            rk = Registry.ClassesRoot.OpenSubKey((httpProgId?.ToString() ?? "") + @"\shell\open\command", false);
         }


         // Opera                      HKEY_CLASSES_ROOT\Opera.HTTPS\shell\open\command
         // Chrome                     HKEY_CLASSES_ROOT\ChromeHTML\shell\open\command
         // Brave                      HKEY_CLASSES_ROOT\BraveHTML\shell\open\command
         // Firefox                    HKEY_CLASSES_ROOT\FirefoxHTML-308046B0AF4A39CB\shell\open\command
         // Edge                       HKEY_CLASSES_ROOT\MSEdgeHTM\shell\open\command
         // Vivaldi                    HKEY_CLASSES_ROOT\VivaldiHTM.1\shell\open\command

         if (rk == null)
         {
            return ret;
         }

         // The command is lower-cased and stripped of quotes, and when it does not end in "exe"
         // everything after the last ".exe" is cut. For example, "\"c:\app\browser.exe\"
         // --single-argument %1" becomes "c:\app\browser.exe".
         ret = rk.GetValue(null).ToString().ToLower().Replace("\"", "");
         if (!ret.EndsWith("exe"))
         {
            ret = ret.Substring(0, ret.LastIndexOf(".exe") + 4);
         }
      }
      catch (Exception ex)
      {
         Note.Display("Cannot find a default web browser (wet246)", 3000, Note.ColorYellow);
         ret = "";
      }
      finally
      {
         // Only the command key is closed here, whether the lookup succeeded or threw.
         if (rk != null)
         {
            rk.Close();
         }
      }

      return ret;
   }

   //-------------------------------------

   public static void OpenDefaultWebBrowser()
   {
      string browserPath = GetDefaultWebBrowser();

      // Stops with an informational note when no path was found or the path does not name an
      // existing file, so Process.Start only receives an existing file path.
      if (browserPath == string.Empty || !System.IO.File.Exists(browserPath))
      {
         Note.Display("Cannot open a default web browser  (wet262)", 3000, Note.ColorInfo);
         return;
      }

      // The browser is started directly from its executable path with no arguments; output
      // redirection requires UseShellExecute to be false.
      ProcessStartInfo info = new ProcessStartInfo(browserPath);
      info.UseShellExecute = false;
      info.RedirectStandardOutput = true;
      info.RedirectStandardError = true;
      info.StandardErrorEncoding = Encoding.UTF8;

      Process.Start(info);
   }


   //-------------------------------------

   #region get web history

   // Functions to read the browsing history of several web browsers from their SQLite databases

   private static void GetHistoryOfFirefox()
   {
      string l_profilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\\Mozilla\Firefox\Profiles\your_profile.default-release\places.sqlite";

      // A missing database only prints a message and returns; nothing is thrown to the caller.
      if (!System.IO.File.Exists(l_profilePath))
      {
         Console.WriteLine("Firefox places.sqlite file not found.");
         return;
      }

      string connectionString = $"Data Source={l_profilePath};Version=3;Read Only=True;";

      using (var connection = new SQLiteConnection(connectionString))
      {
         connection.Open();

         // Selects at most 50 pages, newest first, and skips rows whose last_visit_date is 0,
         // which have no recorded visit.
         string query = @"
                SELECT moz_places.url, moz_places.title, moz_places.last_visit_date 
                FROM moz_places 
                WHERE moz_places.last_visit_date > 0 
                ORDER BY moz_places.last_visit_date DESC 
                LIMIT 50";

         using (var command = new SQLiteCommand(query, connection))
         {
            using (var reader = command.ExecuteReader())
            {
               while (reader.Read())
               {
                  string url = reader["url"].ToString();
                  string title = reader["title"].ToString();
                  long visitTime = (long)reader["last_visit_date"];

                  Console.WriteLine($"Title: {title}");
                  Console.WriteLine($"URL: {url}");
                  Console.WriteLine(new string('-', 40));
               }
            }
         }
      }
   }

   //---------------------------------

   private static void GetHistoryOfOpera()
   {
      string username = Environment.UserName;
      // The path is built from the current user name; unlike the Firefox and Edge readers, this
      // one opens the file without the read-only option and does not check first that it exists.
      string historyPath = $@"C:\Users\{username}\AppData\Roaming\Opera Software\Opera Stable\History";

      using (var connection = new SQLiteConnection($"Data Source={historyPath};Version=3;"))
      {
         connection.Open();

         // Prints the ten most recent rows with their raw last_visit_time values, without
         // converting them to a date.
         string query = "SELECT url, title, last_visit_time FROM urls ORDER BY last_visit_time DESC LIMIT 10";
         using (var command = new SQLiteCommand(query, connection))
         {
            using (var reader = command.ExecuteReader())
            {
               while (reader.Read())
               {
                  Console.WriteLine($"URL: {reader["url"]}, Title: {reader["title"]}, Last Visit: {reader["last_visit_time"]}");
               }
            }
         }
      }
   }

   //---------------------------------

   private static void GetHistoryOfEdge()
   {
      string l_profilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\\Microsoft\Edge\User Data\Default\History";

      if (!System.IO.File.Exists(l_profilePath))
      {
         Console.WriteLine("Edge history database not found.");
         return;
      }

      string connectionString = $"Data Source={l_profilePath};Version=3;Read Only=True;";

      using (var connection = new SQLiteConnection(connectionString))
      {
         connection.Open();

         // Query the 'urls' table for browsing history
         string query = "SELECT url, title, last_visit_time FROM urls ORDER BY last_visit_time DESC LIMIT 50";

         using (var command = new SQLiteCommand(query, connection))
         {
            using (var reader = command.ExecuteReader())
            {
               while (reader.Read())
               {
                  string url = reader["url"].ToString();
                  string title = reader["title"].ToString();
                  long visitTime = (long)reader["last_visit_time"];

                  // Convert the timestamp to a readable DateTime format
                  DateTime visitDate = ConvertChromeTimeToDateTime(visitTime);

                  Console.WriteLine($"Title: {title}");
                  Console.WriteLine($"URL: {url}");
                  Console.WriteLine($"Visited: {visitDate}");
                  Console.WriteLine(new string('-', 40));
               }
            }
         }
      }
   }

   //---------------------------------

   private static DateTime ConvertChromeTimeToDateTime(long chromeTime)
   {
      // Chrome's timestamp is in microseconds since January 1, 1601 (UTC)
      DateTime epoch = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      // The value is counted as microseconds from the 1601 epoch in UTC and then shifted to the
      // local time zone; for example, 86,400,000,000 microseconds gives a point one day after the
      // epoch.
      return epoch.AddMicroseconds(chromeTime).ToLocalTime();
   }

   //---------------------------------	

   private static void GetHistoryOfBrave()
   {
      string historyPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\\\BraveSoftware\\\\Brave-Browser\\\\User Data\\\\Default\\\\History";
      if (System.IO.File.Exists(historyPath))
      {
         using (var connection = new SQLiteConnection($"Data Source={historyPath};Version=3;"))
         {
            connection.Open();
            // Reads every row, newest first and with no row limit, and converts each timestamp
            // before printing it.
            string query = "SELECT url, title, last_visit_time FROM urls ORDER BY last_visit_time DESC";
            using (var command = new SQLiteCommand(query, connection))
            {
               using (var reader = command.ExecuteReader())
               {
                  while (reader.Read())
                  {
                     string url = reader["url"].ToString();
                     string title = reader["title"].ToString();
                     long lastVisit = (long)reader["last_visit_time"];

                     // Convert Chrome time to a readable DateTime
                     DateTime visitDate = ConvertChromeTimeToDateTime(lastVisit);

                     Console.WriteLine($"URL: {url}, Title: {title}, Visited: {visitDate}");
                  }
               }
            }
         }
      }
      else
      {
         Console.WriteLine("Brave history file not found.");
      }
   }

   //---------------------------------	

   private static void GetHistoryOfChrome()
   {
      string historyPath = @"C:\Users\<username>\AppData\Local\Google\Chrome\User Data\Default\History";
      // Reads every row in table order with no sorting or limit, and prints the raw timestamps
      // without converting them.
      string query = "SELECT url, title, last_visit_time FROM urls";

      using (var connection = new SQLiteConnection($"Data Source={historyPath};Version=3;"))
      {
         connection.Open();
         using (var command = new SQLiteCommand(query, connection))
         {
            using (var reader = command.ExecuteReader())
            {
               while (reader.Read())
               {
                  string url = reader.GetString(0);
                  string title = reader.GetString(1);
                  long lastVisitTime = reader.GetInt64(2);
                  Console.WriteLine($"URL: {url}, Title: {title}, Last Visit Time: {lastVisitTime}");
               }
            }
         }
      }
   }

   #endregion
   //--------------------------------------------

   /* Check if a string looks like a URL.
    */
   public static bool LooksLikeUrl(string p_url)
   {
      // Check if the string matches the general URL format
      if (Uri.IsWellFormedUriString(p_url, UriKind.Absolute))
      {
         return true;
      }
      else
      {
         return false;
      }
   }

   //-------------------------------------

   public static string GetDomainName(string p_url)
   {
      // Throws UriFormatException for a string that is not an absolute URI; LooksLikeUrl can be
      // used to test the input first.
      var uri = new Uri(p_url);
      return uri.Host; // e.g. returns 'www.example.com'
   }

   //-------------------------------------

   public static string GetSubDomainName(string p_url)
   {
      var webAddress = new Uri(p_url).AbsoluteUri;
      var newStart = webAddress.IndexOf('/') + 1;
      var newEnd = webAddress.LastIndexOf('/');
      return webAddress.Substring(newStart, newEnd - newStart);
   }

   //-------------------------------------

   public static string GetDomainPath(string p_url)
   {
      var uri = new Uri(p_url);
      return uri.AbsolutePath; // returns '/path/to/article'
   }

   //-------------------------------------

   public static string GetQuery(string p_url)
   {
      var uri = new Uri(p_url);
      // The result keeps its leading '?' and is an empty string when the URL has no query.
      return uri.Query; // returns '?id=123'
   }

   //-------------------------------------

   public static async Task<string?> GetTitleFromWebsite(string p_url)
   {
      // The blocking HtmlWeb download runs on a pool thread. WaitAsync fails the returned task
      // with a TimeoutException after 12 seconds, but the background work itself is not cancelled.
      return await Task.Run(() =>
      {
         string titleText = "";
         HtmlNode? titleNode = null;

         HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
         try
         {
            HtmlWeb web = new HtmlWeb();
            doc = web.Load(p_url);
            HtmlNode node = doc.DocumentNode.SelectSingleNode("//title");
            if (node != null)
            {
               titleText = node.InnerHtml.Trim();
            }
            else
            {
               titleText = "";   // no title element: the headings and meta titles below are tried
            }
         }
         catch (Exception ex)
         {
            // A failed download or parse gives the placeholder text instead of an exception, so
            // the caller sees "(No title found)" for network errors as well.
            return "(No title found)";
         }

         if (titleText != null && titleText != string.Empty)
         {
            return titleText;
         }

         //----------------------------

         try
         {
            // When the head holds an empty title, this returns its empty text, so the heading and
            // meta fallbacks below are reached only when the head has no title element at all.
            titleNode = doc.DocumentNode.SelectSingleNode("//head/title");
         }
         catch (Exception ex)
         {
            return "(No title found)";
         }

         if (titleNode != null)
         {
            titleText = titleNode.InnerText.Trim();

            return titleText;
         }

         //-----------------------------

         string[] l_tryNextXPath = {
         "//h1[@id='title']",
         "//h1[@class='title']",
         "//h1[@class='post-title']",
         "//h1[@itemprop='headline']",
         "//h1",
         "//meta[@property='og:title']/@content",
         "//meta[@name='twitter:title']/@content"};

         // The expressions run from specific heading markup to any h1 and then to social meta
         // tags. The first one that matches returns its text, even when that text is empty.
         foreach (string xp in l_tryNextXPath)
         {
            HtmlNode node = doc.DocumentNode.SelectSingleNode(xp);

            if (node != null)
            {
               titleText = node.GetAttributeValue("content", node.InnerText).Trim();   // a meta title is in its content

               return titleText;
            }
         }

         // Reached only when no title, heading or meta candidate exists in the loaded document.
         return "(No title found)";

      }).WaitAsync(TimeSpan.FromSeconds(12));
   }

#endregion

}
