/*
 * Keeps the program's links (programs, web pages, documents and folders) in an SQLite database
 * with a linkz table, a tags table and a linkzXtags table that pairs them, and opens, imports and
 * exports those links. Most database methods open the shared DbManage main connection, run their
 * commands and close it again, and some call each other along the way: adding a link first looks
 * for an existing one, which registers a use, and then reads the new row back. GetLinkType assigns
 * the integer link types: 1 for programs, 2 for URLs, 3 for documents and 4 for directories.
 * OpenLink branches on that type when it reads a link, builds a ProcessStartInfo and starts it,
 * and RegisterLastUse then updates the link's open count. ReadLinkzFromDatabaseToList refreshes
 * the static LinkList after removals, additions and visibility changes, and the export methods
 * write the links to a bookmark HTML file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using QuaneLio;
namespace EldaVia
{
	#region ManageLinks
	/// <summary>
	/// Summary description for ManageLinks.
	/// </summary>
	public static class ManageLinks
	{
		#region Fields
		/// <summary>
		/// Both paths are copied from Program once, when the class is first used, so later changes
		/// to Program.StartupFolder or Program.DatabaseFile are not seen here.
		/// </summary>
		public static string exeDir = Program.StartupFolder;
		public static string dbFile = Program.DatabaseFile;

		/// <summary>
		/// One shared HttpClient per favicon service; none has a base address or timeout until
		/// InitFaviconServices runs, and HttpClient rejects changes to these once it has sent a
		/// request, so that call must come first.
		/// </summary>
		public static HttpClient FaviconServiceClient1 = new HttpClient();             // the favicon website servers
		public static HttpClient FaviconServiceClient2 = new HttpClient();
		public static HttpClient FaviconServiceClient3 = new HttpClient();
		#endregion Fields

		#region Private Fields
		/// <summary>
		/// OpenLink replaces these with a fresh ProcessStartInfo on each call: the program one for
		/// link types 1, 3 and 4, the web page one for type 2.
		/// </summary>
		internal static ProcessStartInfo processStartInfoProgram = null; 
		internal static ProcessStartInfo processStartInfoWebPage = null;
		#endregion Private Fields

		#region Internal Fields
		/// <summary>
		/// Brush, pen and area used by SetDotOnIcon for a filled green disc with a gray rim in the
		/// 16 by 16 square at the icon's top-left corner.
		/// </summary>
		private static Brush pinnedBrush = new SolidBrush(Color.SpringGreen);
		private static Brush todayBrush = new SolidBrush(Color.LightYellow);
		private static Pen pinnedPen = new Pen(Color.DimGray, 3);
		/// <summary>
		/// Used by SetLinesOnIcon for the two-pixel green lines along the left and top edges of the
		/// widened canvas.
		/// </summary>
		private static Pen pinnedLine = new Pen(Color.SpringGreen, 2);
		private static Rectangle pinnedRectangle = new Rectangle(0, 0, 16, 16);
		private static Rectangle LinedRectangle = new Rectangle(0, 0, 66, 66);
		#endregion Internal Fields

		#region Private Fields
		/// <summary>
		/// Scratch values written by OpenLink; being static, progArgs keeps the value from an
		/// earlier call until OpenLink overwrites it.
		/// </summary>
		private static string progPath = "";
		private static string progArgs = "";
		private static string browserPath;
		private static Regex linkParser = new Regex(@"\b(?:https?://|www\.)\S+\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		#endregion Private Fields

		#region Properties
		/// <summary>
		/// list of links in the database
		/// </summary>
		internal static List<Link> LinkList { get; set; } = new List<Link>();


		public static Link? CurrentLink { get; set; }
		#endregion Properties

		#region Methods
		/// <summary>
		/// move all links of one tag to another tag and remove the merged tag
		/// </summary>
		public static int Merge2Tags(int p_tagToMerge, int p_tagToMergeTo)
		{
			var _updateCommand = new System.Data.SQLite.SQLiteCommand();
			// Ids are written into the SQL as integer text. Every linkzXtags row of p_tagToMerge
			// moves to p_tagToMergeTo, and the old tag row is deleted only if at least one row
			// moved. Example: tag 5 on three links merged into tag 7 updates 3 rows and shows a
			// note about 3, then the delete removes 1 tag row, so 1 is returned.
			string _SQL = "UPDATE linkzXtags SET tagId = " + p_tagToMergeTo.ToString() + " WHERE tagId = " + p_tagToMerge.ToString() + ";";
			int _Affected = 0;
			try
			{
				DbManage.OpenMainConnection("mal36");
				_updateCommand.Connection = DbManage.cnMainConnection;
				_updateCommand.CommandText = _SQL;
				_Affected = _updateCommand.ExecuteNonQuery();
				Note.Display(_Affected.ToString() + " tags were merged", 3000);
				if (_Affected > 0)
				{
					// The same command object is reused with new text; _Affected now holds the
					// number of tags rows deleted, and that is the value returned. With no links
					// on the merged tag the tag stays and 0 is returned.
					_updateCommand.CommandText = "DELETE FROM tags WHERE tagId = " + p_tagToMerge.ToString() + ";";
					_Affected = _updateCommand.ExecuteNonQuery();
				}
				DbManage.CloseMainConnection(true, "mal50");
				return _Affected;
			}
			catch (System.Data.SQLite.SQLiteException)
			{
				// On a database error the count from the last statement that succeeded is
				// returned, which is 0 if the update itself failed.
				Note.Display("Could not merge the tag ", 3000);
				return _Affected;
			}
		} // end of Merge2Tags

		/// <summary>
		/// get the address of a link; the arguments come first, then the target path
		/// </summary>
		public static string GetUrlFromLink(Link p_link)
		{
			// A null link gives an empty string. Otherwise non-empty Arguments are returned, else
			// TargetPath, else an empty string; a link built by MakeLinkFromUrlFile has an empty
			// TargetPath and its address in Arguments.
			if (p_link == null)
			{
				return "";
			}
			string _url = "";
			if (p_link.Arguments != null && p_link.Arguments != string.Empty)
			{
				_url = p_link.Arguments;
			}
			else if (p_link.TargetPath != null && p_link.TargetPath != string.Empty)
			{
				_url = p_link.TargetPath;
			}
			return _url;
		} // end of GetUrlFromLink

		/// <summary>
		/// create a shortcut file on the desktop for a bookmark
		/// </summary>
		public static bool CreateDesktopShortcutFromBookmark(Link p_bookmark)
		{
			try
			{
				string _desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				string[] _args = new string[1];
				// One ShellLink COM object, seen through IShellLink for its settings and through
				// IPersistFile for writing the .lnk file.
				IShellLink _shellLink = (IShellLink)new ShellLink();
				var _persistFile = (System.Runtime.InteropServices.ComTypes.IPersistFile)_shellLink;
				// Only LinkType 1 gets a target path. Type 2 writes a .url file and returns, and
				// any other type falls through and saves a .lnk that has only a description set.
				switch (p_bookmark.LinkType)
				{
					case 1:
						_shellLink.SetPath(p_bookmark.TargetPath);
						// The single argument is wrapped in double quotes. When Arguments is empty
						// the target path itself is passed as the quoted argument, so a target X
						// gives SetPath(X) with X in quotes as its argument.
						if (string.IsNullOrEmpty(p_bookmark.Arguments))
						{
							_args[0] = p_bookmark.TargetPath;
						}
						else
						{
							_args[0] = p_bookmark.Arguments;
						}
						_shellLink.SetArguments("\"" + string.Join("\" \"", _args) + "\"");
						break;
					case 2:
						// This returns before the .lnk steps below, so the description and the
						// administrator byte are not applied to type 2 links.
						General.CreateUrlShortcutFile(General.NonExistentFilename(System.IO.Path.Combine(_desktopDir, p_bookmark.Title + ".url")), p_bookmark, true);
						return true;
				}
				_shellLink.SetDescription(p_bookmark.Description);
				string _shortcutPath = General.NonExistentDesktopShortcutPath(p_bookmark.Title, "lnk");
				// The file has to exist on disk before it is reopened below to change one header
				// byte. The false argument tells IPersistFile.Save not to make this path the
				// object's current file.
				_persistFile.Save(_shortcutPath, false);
				if (p_bookmark.RunAsAdmin)
				{
					// set the run as administrator flag in the header of the shortcut file
					using (var _fileStream = new System.IO.FileStream(_shortcutPath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite))
					{
						_fileStream.Seek(21, System.IO.SeekOrigin.Begin);
						if (p_bookmark.RunAsAdmin)
						{
							_fileStream.WriteByte(34);
						}
						else
						{
							_fileStream.WriteByte(0);
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				// Any exception, from COM or from file access, is shown with the bookmark title
				// and gives false.
				InfoBox.Display("Error creating desktop shortcut for " + p_bookmark.Title + "\n" + ex.Message);
				return false;
			}
		} // end of CreateDesktopShortcutFromBookmark

		public static void InitFaviconServices()
		{
			// Call this once before any favicon request. Each client gets a six-second timeout,
			// after which a pending request is cancelled with an exception.
			FaviconServiceClient1.BaseAddress = new Uri("https://favicon.twenty.com/");
			FaviconServiceClient2.BaseAddress = new Uri("https://icon.horse/icon/");
			FaviconServiceClient3.BaseAddress = new Uri("https://api.statvoo.com/favicon/?url=");
			FaviconServiceClient1.Timeout = TimeSpan.FromSeconds(6);
			FaviconServiceClient2.Timeout = TimeSpan.FromSeconds(6);
			FaviconServiceClient3.Timeout = TimeSpan.FromSeconds(6);
		} // end of InitFaviconServices

		public static void OpenWithDefaultProgram(string p_arguments)
		{
			using (Process _fileopener = new Process())
			{
				// Starts explorer with p_arguments. Disposing the Process here only releases its
				// handle; the explorer process it started keeps running.
				_fileopener.StartInfo.FileName = "explorer";
				_fileopener.StartInfo.Arguments = p_arguments;
				_fileopener.Start();
			}
		}

		#region Add Link
		// ===========================Add link============================
		public static Link? AddLinkToDb(Link p_link)
		{
			// Result contract: null with LinkId -1 for LinkType 0; null with LinkId -2 when
			// GetExistingLinkId finds a match; otherwise the link read back from the database, or
			// the incoming object with LinkId -1 after an error. AddLinkFromShortcutFile depends
			// on these sentinel values.
			if (p_link == null)
			{
				return null;
			}
			if (p_link.LinkType == 0)
			{
				Note.Display("Cannot determine the link type\nNo link added  (mal138)", 3000);
				p_link.LinkId = -1;
				return null;
			}

			// GetExistingLinkId also registers a use of the row it finds, so a rejected duplicate
			// still gets a higher openCount and a new lastOpened.
			if (GetExistingLinkId(p_link.TargetPath, p_link.Arguments, false) > 0)
			{
				p_link.LinkId = -2;
				return null;
			}


			if (string.IsNullOrEmpty(p_link.Title)) p_link.Title = "No title found";
			if (string.IsNullOrEmpty(p_link.Description))
			{
				p_link.Description = "";
			}

			byte[] iconBynaryData;
			// The command is bound to the shared main connection now, but the connection is only
			// opened inside the try below.
			var insertSQL = new System.Data.SQLite.SQLiteCommand();
			insertSQL.Connection = DbManage.cnMainConnection;
			insertSQL.Parameters.AddWithValue("@linkType", p_link.LinkType);
			insertSQL.Parameters.AddWithValue("@title", p_link.Title);
			insertSQL.Parameters.AddWithValue("@targetPath", p_link.TargetPath);
			insertSQL.Parameters.AddWithValue("@arguments", p_link.Arguments);
			insertSQL.Parameters.AddWithValue("@description", "");
			// addDateTime and lastOpened both get the current time in the text format that
			// ReadLinkzFromDatabaseToList compares against in its review-period filter.
			insertSQL.Parameters.AddWithValue("@addDateTime", General.MakeDateStringYMDHHMMSS(DateTime.Now, false));
			insertSQL.Parameters.AddWithValue("@lastOpened", General.MakeDateStringYMDHHMMSS(DateTime.Now, false));

			if (p_link.LinkIcon != null)
			{
				// The icon is stored as a PNG blob built by BitmapTools with a size argument of
				// 64; a link without an icon stores a null parameter.
				iconBynaryData = BitmapTools.MakeBlobFromBitmap(p_link.LinkIcon, ImageFormat.Png, 64);
				insertSQL.Parameters.AddWithValue("@linkIcon", iconBynaryData);
			}
			else
			{
				insertSQL.Parameters.AddWithValue("@linkIcon", null);
			}

			// With OR IGNORE a conflicting row makes ExecuteNonQuery return 0 instead of throwing,
			// and the incoming link is then returned with whatever LinkId it had. New rows start
			// with openCount 1 and addToToolbar 1.
			string insertLinkString = "INSERT OR IGNORE INTO linkz (linkType, title, targetPath, arguments, linkIcon, description, addDateTime, lastOpened, openCount, addToToolbar ) " +
				"VALUES (@linkType, @title, @targetPath, @arguments, @linkIcon, @description, @addDateTime, @lastOpened, 1, 1);";

			try
			{
				DbManage.OpenMainConnection("mal81");
				insertSQL.CommandText = insertLinkString;
				if (insertSQL.ExecuteNonQuery() > 0)                                // if OK, read back full record
				{
					// GetIdentity runs while the connection is still open, so it reads the row
					// just inserted. Reading the row back replaces p_link, which gives the caller
					// the stored values for columns this insert did not set.
					p_link = ManageLinks.ReadLinkFromDb(DbManage.GetIdentity("linkz", "linkId"));
				}
				DbManage.CloseMainConnection(false, "mal86");
			}
			catch (NullReferenceException ex)
			{
				InfoBox.Display("Error mal250 " + ex.Message);
				p_link.LinkId = -1;
			}
			catch (System.Data.SQLite.SQLiteException se)
			{
				// A UNIQUE constraint failure is reported to the user; every SQLite error sets
				// LinkId to -1.
				if (se.Message.Contains("UNIQUE"))
				{
					InfoBox.Display("This Link is already present ", "No link added", 2000);
				}
				p_link.LinkId = -1;
			}

			return p_link;
		} // end of AddlinkToDb

		#endregion Add Link

		#region Tags
		internal static List<int> ReadLinkIdsWithTag(int p_tagId)
		{
			// Opens the shared connection directly when it is not already open, and closes it at
			// the end no matter who opened it. On an error the exception text is shown and the ids
			// gathered so far are returned, possibly none.
			List<int> _linkIds = new List<int>();
			try
			{
				if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Open)
				{
					DbManage.cnMainConnection.Open();
				}

				var _selectCmd = new System.Data.SQLite.SQLiteCommand();
				_selectCmd.Connection = DbManage.cnMainConnection;

				// In SQLite, == is the same equality test as =.
				_selectCmd.CommandText = "SELECT linkId FROM linkzXtags WHERE tagId == " + p_tagId.ToString() + ";";

				var _dt = new DataTable("");
				System.Data.SQLite.SQLiteDataAdapter _da = new System.Data.SQLite.SQLiteDataAdapter(_selectCmd);
				_da.Fill(_dt);
				foreach (DataRow r in _dt.Rows)
				{
					int _linkID = System.Convert.ToInt32(r["linkId"]);
					_linkIds.Add(_linkID);
				}
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.ToString());
			}
			if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Closed)
			{
				DbManage.cnMainConnection.Close();
			}
			return _linkIds;
		} // end of ReadLinkIdsWithTag

		/// <summary>
		/// A lazy iterator: nothing is searched until it is enumerated. After a hit, the loop's
		/// ++idx resumes one character later, so overlapping matches are counted; "aaaa" with "aa"
		/// yields 0, 1 and 2, and the search from 3 finds nothing and ends it.
		/// </summary>
		public static IEnumerable<int> IndexOfAll(string input, string pattern)
		{
			for (int idx = 0; idx >= 0; ++idx)
			{
				idx = input.IndexOf(pattern, idx);
				if (idx >= 0)
					yield return idx;
				else
					yield break;
			}
		} // end of IndexOfAll

		internal static int AddTagToDb(string p_tag)
		{
			// Inserts the trimmed name and returns the new tagId from GetIdentity, or -1 when
			// anything throws; the exception itself is discarded. The connection is handled the
			// same way as in ReadLinkIdsWithTag.
			int _Id = -1;
			try
			{
				if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Open)
				{
					DbManage.cnMainConnection.Open();
				}
				System.Data.SQLite.SQLiteCommand _insertCommand = new System.Data.SQLite.SQLiteCommand();
				_insertCommand.Connection = DbManage.cnMainConnection;
				_insertCommand.CommandText = "INSERT INTO tags (tagName ) VALUES (@tagName);";
				_insertCommand.Parameters.AddWithValue("@tagName", p_tag.Trim());
				_insertCommand.ExecuteNonQuery();
				_Id = DbManage.GetIdentity("tags", "tagId");
			}
			catch
			{
				;
			}
			if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Closed)
			{
				DbManage.cnMainConnection.Close();
			}
			return _Id;
		} // end of AddTagToDb



		internal static void AddTagToLink(int p_linkId, int p_tagId)
		{
			// Inserts one link/tag pair. Any exception is discarded, so the caller cannot tell
			// whether the row was added; CloseMainConnection runs on both paths.
			try // to add a record to SQLite database
			{
				DbManage.OpenMainConnection("mal193");
				var _insertCmd = new System.Data.SQLite.SQLiteCommand();
				_insertCmd.Connection = DbManage.cnMainConnection;
				_insertCmd.CommandText = "INSERT INTO linkzXtags (linkId, tagId ) VALUES (" + p_linkId.ToString() + "," + p_tagId.ToString() + ");";
				_insertCmd.ExecuteNonQuery();
			}
			catch { }
			DbManage.CloseMainConnection(true, "mal204");
		} // end of AddTagToLink

		internal static int UpdateTagInDb(int p_tagId, string p_TagName)
		{
			// A positive p_tagId renames that tag; zero or a negative value inserts the name as a
			// new tag. With OR IGNORE a conflict gives a count of 0 and a yellow note instead of
			// an exception. Returns the rows affected, or 0 after an exception.
			int _Affected = 0;
			try
			{
				DbManage.OpenMainConnection("mal213");
				var _updateCommand = new System.Data.SQLite.SQLiteCommand();
				_updateCommand.Connection = DbManage.cnMainConnection;
				_updateCommand.Parameters.AddWithValue("@tagName", p_TagName);
				if (p_tagId > 0)
				{
					_updateCommand.CommandText = "UPDATE OR IGNORE tags SET tagName = @tagName WHERE tagId = " + p_tagId.ToString() + ";";
					_Affected = _updateCommand.ExecuteNonQuery();
					if (_Affected == 0)
					{
						Note.Display("Tag not updated", 2000, General.CursorPos(10, 0), Note.ColorYellow);
					}
				}
				else
				{
					_updateCommand.CommandText = "INSERT OR IGNORE INTO tags (tagName) VALUES (@tagName);";
					_Affected = _updateCommand.ExecuteNonQuery();
					if (_Affected == 0)
					{
						Note.Display("Tag not added", 2000, General.CursorPos(10, 0), Note.ColorYellow);
					}
				}
				DbManage.CloseMainConnection(false, "mal226");
			}
			catch (Exception ex)
			{
				Note.Display(ex.Message + "  (mal317)", 2000);
				return 0;
			}
			return _Affected;
		} // end of UpdateTagInDb

		internal static int AssignTagsToLinkzInDb(int p_tagId, List<int> p_linkIds)
		{
			// Returns 0 without touching the database for a non-positive tag id or an empty list.
			if (p_tagId <= 0 || p_linkIds.Count == 0)
			{
				return 0;
			}
			var tagCount = 0;
			try
			{
				DbManage.OpenMainConnection("mal240");
				// One command is reused and only @linkId changes on each pass. The result adds up
				// the affected rows; if an insert throws, the loop stops and the count so far is
				// returned, so three ids where the second fails give 1.
				var _insertCommand = new System.Data.SQLite.SQLiteCommand();
				_insertCommand.Parameters.AddWithValue("@linkId", 0);
				_insertCommand.Parameters.AddWithValue("@tagId", p_tagId);
				_insertCommand.Connection = DbManage.cnMainConnection;
				_insertCommand.CommandText = "INSERT INTO linkzXtags (linkId, tagId) VALUES(@linkId, @tagId);";
				foreach (int linkID in p_linkIds)
				{
					_insertCommand.Parameters["@linkId"].Value = linkID;
					int Affected = _insertCommand.ExecuteNonQuery();
					tagCount += Affected;
				}
				DbManage.CloseMainConnection(false, "mal255");
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.ToString());
			}
			return tagCount;
		}  // end of AssignTagsToLinkzInDb

		internal static bool RemoveTagFromAllBookmarksInDb(int p_tagId)
		{
			bool _Deleted = true;
			// Deletes only the join rows, so the tag itself stays in the tags table; the finally
			// block closes the connection whether or not the delete worked.
			try
			{
				DbManage.OpenMainConnection("mal268");
				var _deleteCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
				_deleteCommand.CommandText = "DELETE FROM linkzXtags WHERE tagId == " + p_tagId.ToString() + ";";
				_deleteCommand.ExecuteNonQuery();
			}
			catch
			{
				Note.Display("Cannot remove this tag from all links", 3000, Note.ColorOrange);
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal280");
			}
			return _Deleted;
		} // end of RemoveTagFromAllBookmarksInDb

		internal static bool DeleteTagInDb(int p_tagId)
		{
			bool _Deleted = true;
			// Both deletes share one transaction started on the open connection. The join rows go
			// first and the tag row second, and Commit makes them take effect together. If either
			// delete throws, Commit is never reached and the exception text is shown.
			try
			{
				DbManage.OpenMainConnection("mal291");
				var _deleteCommand = new System.Data.SQLite.SQLiteCommand()
				{
					Connection = DbManage.cnMainConnection,
					Transaction = DbManage.cnMainConnection.BeginTransaction(),
					CommandText = "DELETE FROM linkzXtags WHERE tagId = " + p_tagId.ToString() + ";"
				};
				_deleteCommand.ExecuteNonQuery();

				_deleteCommand.CommandText = "DELETE FROM tags WHERE tagId = " + p_tagId.ToString() + ";";
				_deleteCommand.ExecuteNonQuery();
				_deleteCommand.Transaction.Commit();
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.ToString(), "Cannot delete this tag");
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal307");
			}
			return _Deleted;
		} // end of DeleteTagInDb

		#endregion Tags

		/// <summary>
		/// Save all Links to the database
		/// </summary>
		/// <param name="p_link"></param>
		/// <param name="p_updateLastUse">save a flag to update the times the link has been used </param>
		/// <returns> bool True on succes</returns>
		#region Save/Remove/Read Links
		internal static bool SaveLink(Link p_link, bool p_updateLastUse)
		{
			try
			{
				// The icon is converted first. A null blob from BitmapTools ends the method with
				// false before any database work, although the finally block still calls
				// CloseMainConnection.
				byte[]? _blob = null;

				if (p_link.LinkIcon != null)
				{
					_blob = BitmapTools.MakeBlobFromBitmap(p_link.LinkIcon, ImageFormat.Png, 64);
					if (_blob == null)
					{
						return false;
					}
				}

				// A link without an icon binds null to linkIcon, which clears any icon already
				// stored for that row.
				var _updateCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);

				_updateCommand.Parameters.AddWithValue("@linkType", p_link.LinkType);
				// Every editable column is rewritten from the object, so the Link needs to be a
				// complete record, such as one from ReadLinkFromDb; any field left at its default
				// overwrites the stored value.
				_updateCommand.Parameters.AddWithValue("@id", p_link.LinkId);
				_updateCommand.Parameters.AddWithValue("@browserId", p_link.BrowserId);
				_updateCommand.Parameters.AddWithValue("@title", p_link.Title);
				_updateCommand.Parameters.AddWithValue("@description", p_link.Description);
				_updateCommand.Parameters.AddWithValue("@targetPath", p_link.TargetPath);
				_updateCommand.Parameters.AddWithValue("@arguments", p_link.Arguments);
				_updateCommand.Parameters.AddWithValue("@textIconProps", p_link.TextIconProps);
				_updateCommand.Parameters.AddWithValue("@linkIcon", _blob);
				_updateCommand.Parameters.AddWithValue("@favourite", p_link.Favourite);
				_updateCommand.Parameters.AddWithValue("@lastOpened", p_link.LastOpened);
				_updateCommand.Parameters.AddWithValue("@lastEdited", p_link.LastEdited);
				_updateCommand.Parameters.AddWithValue("@runAsAdmin", p_link.RunAsAdmin);
				_updateCommand.Parameters.AddWithValue("@needsInternet", p_link.NeedsInternet);
				_updateCommand.Parameters.AddWithValue("@addToToolbar", p_link.AddToToolbar);

				if (p_updateLastUse)
				{
					_updateCommand.CommandText = "UPDATE linkz SET linkType = @linkType, " +
					"browserId = @browserId, " +
					"title = @title, " +
					"description = @description, " +
					"targetPath = @targetPath, " +
					"arguments = @arguments, " +
					"textIconProps = @textIconProps, " +
					"linkIcon = @linkIcon, " +
					"favourite = @favourite, " +
					"runAsAdmin = @runAsAdmin, " +
					"needsInternet = @needsInternet, " +
					"addToToolbar = @addToToolbar, " +
					"lastOpened = @lastOpened, " +
					"lastEdited = @lastEdited " +
					" WHERE linkId = @id;";
				}
				else
				{
					_updateCommand.CommandText = "UPDATE linkz SET linkType = @linkType, " +
					"browserId = @browserId, " +
					"title = @title, " +
					"description = @description, " +
					"targetPath = @targetPath, " +
					"arguments = @arguments, " +
					"textIconProps = @textIconProps, " +
					"linkIcon = @linkIcon, " +
					"favourite = @favourite, " +
					"runAsAdmin = @runAsAdmin, " +
					"needsInternet = @needsInternet, " +
					"addToToolbar = @addToToolbar, " +
					"lastOpened = @lastOpened, " +
					"lastEdited = @lastEdited " +
					" WHERE linkId = @id;";
				}

				// The connection is opened only after the parameters and text are ready. WHERE
				// linkId = @id matches one row or none; an id that is not in the table updates
				// nothing and the method still returns true.
				DbManage.OpenMainConnection("mal332");
				_updateCommand.ExecuteNonQuery();
			}
			catch (System.Data.SQLite.SQLiteException ex)
			{
				ExMessage.Show("Cannot update this link", "mal357", ex);
				return false;
			}
			catch (System.Exception ex)
			{
				ExMessage.Show("Cannot update this link", "mal301", ex);
				return false;
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal346");
			}
			return true;
		} // end of SaveLink

		internal static bool RemoveLink(int p_linkId)
		{
			try
			{
				// The join rows and then the link row are deleted in one transaction.
				DbManage.OpenMainConnection("mal464");
				var _deleteCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
				_deleteCommand.Transaction = DbManage.cnMainConnection.BeginTransaction();

				_deleteCommand.CommandText = "DELETE FROM linkzXtags WHERE linkId = " + p_linkId.ToString() + ";";
				_deleteCommand.ExecuteNonQuery();

				_deleteCommand.Parameters.AddWithValue("@id", p_linkId);
				_deleteCommand.CommandText = "DELETE FROM linkz WHERE linkId = @id;";
				_deleteCommand.ExecuteNonQuery();
				_deleteCommand.Transaction.Commit();
			}
			catch (System.Data.SQLite.SQLiteException ex)
			{
				ExMessage.Show("Cannot remove this link", "mal470", ex);
				return false;
			}
			catch (System.Exception ex)
			{
				ExMessage.Show("Cannot remove this link", "mal299", ex);
				return false;
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal373");
			}
			// After success LinkList is reloaded, filtered only by the search form's review
			// period, so the shared list no longer holds the removed link. On failure the method
			// returns before this reload.
			ManageLinks.ReadLinkzFromDatabaseToList("", "", "", SearchForm.ReviewPeriod, "");
			return true;
		} // end of RemoveLink

		#endregion Save/Remove/Read Links

		/// <summary>
		/// ## build a list of links from the Linkz database
		/// </summary>
		/// <param name P_typeFilterString:></param>
		/// <param name p_textFilterString:></param>
		/// <param name p_tagFilterString:></param>
		/// <param name p_reviewPeriod:></param>
		/// <param name p_sortString:></param>
		/// <returns></returns>
		public static List<Link> ReadLinkzFromDatabaseToList(string p_typeFilterString, string p_textFilterString, string p_tagFilterString, int p_reviewPeriod, string p_sortString)
		{
			int iconCount = 0;
			int noIconCount = 0;
			// Each filter argument is an SQL condition fragment that is appended exactly as given;
			// an empty string means that filter is off.
			bool filterIt = (p_typeFilterString != string.Empty);
			bool textFilter = (p_textFilterString != string.Empty);
			bool tagfilterIt = (p_tagFilterString != string.Empty);
			bool sortIt = (p_sortString != string.Empty);

			// using where or and
			bool filterIsInUse = false;
			string _selectString = "SELECT * FROM linkz ";

			if (p_reviewPeriod > 0)
			{
				// Example: p_reviewPeriod 7, a type filter "linkType = 2" and a sort "title" build
				// SELECT * FROM linkz WHERE addDateTime >= '<today minus 7 days>' AND linkType = 2
				// ORDER BY title;. The cut-off is midnight of that day, and the dates are compared
				// as text.
				_selectString = _selectString + " WHERE addDateTime >= '" + General.MakeDateStringYMDHHMMSS(DateTime.Today.AddDays(-p_reviewPeriod), false) + "'";
				filterIsInUse = true;
			}

			if (filterIt || textFilter || tagfilterIt)   // there's a filter open
			{
				// The leading keyword is chosen once for the first fragment; each later fragment
				// adds AND only when a fragment is already in place.
				if (filterIsInUse) _selectString += " AND "; else _selectString += " WHERE ";
				if (filterIt)
				{
					_selectString += p_typeFilterString;
					filterIsInUse = true;
				}

				if (textFilter)
				{
					if (filterIsInUse) _selectString += " AND ";
					_selectString += p_textFilterString;
					filterIsInUse = true;
				}

				if (tagfilterIt)
				{
					if (filterIsInUse) _selectString += " AND ";
					_selectString += p_tagFilterString;
					filterIsInUse = true;
				}
			}

			if (sortIt) _selectString += " ORDER BY " + p_sortString;
			_selectString += ";";


			var _link = new Link();
			Bitmap? linkIcon = null;

			var _linkzList = new List<Link>();

			// Fill runs outside the try, so a query error, for example from a malformed filter
			// fragment, reaches the caller.
			var selectCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
			selectCommand.CommandText = _selectString;
			DbManage.OpenMainConnection("mal591");
			var _dt = new DataTable();
			var _da = new System.Data.SQLite.SQLiteDataAdapter(selectCommand);
			_da.Fill(_dt);

			int _rowCount = _dt.Rows.Count;
			if (_rowCount == 0)
			{
				// An empty result still replaces LinkList with an empty list.
				return LinkList = _linkzList;
			}
			try
			{
				for (int i = 0; i < _rowCount; i++)
				{
					_link = new Link();
					linkIcon = null;
					var _dr = _dt.Rows[i];
					_link.LinkType = Convert.ToInt32(_dr["linkType"]);
					_link.LinkId = Convert.ToInt32(_dr["linkId"]);
					_link.BrowserId = Convert.ToInt32(_dr["browserId"]);
					_link.Title = _dr["title"].ToString();
					_link.Description = _dr["description"].ToString();
					_link.TargetPath = _dr["targetPath"].ToString();
					_link.Arguments = _dr["arguments"].ToString();
					_link.TextIconProps = _dr["textIconProps"].ToString();
					_link.LastOpened = _dr["lastOpened"].ToString();

					// this is how to get a bmp into the list
					try
					{
						// A NULL linkIcon column arrives as DBNull, and casting that to byte[]
						// throws; the catch counts the row as a link without an icon.
						Byte[] _blob = (Byte[])_dr["linkIcon"];
						if (_blob != null)
						{
							linkIcon = BitmapTools.MakeBitmapFromBlob(_blob);
							iconCount++;
						}
						else
						{
							noIconCount++;
						}
					}
					catch
					{
						noIconCount++;
					}

					// tag adorning
					_link.AddToToolbar = (int)_dr["addToToolbar"];
					if (linkIcon != null)
						if (_link.AddToToolbar == 2)				//# 2 means it's to be added with a FilledCircle icon
						{
							_link.LinkIcon = SetDotOnIcon(linkIcon);
						}
						else
						{
							_link.LinkIcon = linkIcon;
						}

					_link.Description = _dr["description"].ToString();
					_link.OpenCount = Convert.ToInt32(_dr["openCount"]);
					// The timestamp columns are copied only when they hold text, so a NULL leaves
					// the Link's own default in place.
					if (_dr["lastOpened"].GetType() == typeof(string))
						_link.LastOpened = _dr["lastOpened"].ToString();
					if (_dr["lastEdited"].GetType() == typeof(string))
						_link.LastEdited = _dr["lastEdited"].ToString();
					if (_dr["addDateTime"].GetType() == typeof(string))
						_link.AddDateTime = _dr["addDateTime"].ToString();
					_link.Favourite = (bool)_dr["favourite"];
					_link.RunAsAdmin = (bool)_dr["runAsAdmin"];
					_link.NeedsInternet = (bool)_dr["needsInternet"];

					_linkzList.Add(_link);
				}
			}
			catch (Exception ex)
			{
				// A conversion error in any row ends the loop; the rows already read stay in the
				// list that is stored and returned.
				InfoBox.Display(ex.ToString(), "Error mal400");
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal452");
				selectCommand.Dispose();
			}
			// The result is stored in LinkList and also returned, so callers can use either.
			return LinkList = _linkzList;
		} // end of ReadLinkzFromDatabaseToList
		internal static Bitmap? SetDotOnIcon(Bitmap p_bitmap)
		{
			// Draws straight onto p_bitmap and returns that same object, so the caller's bitmap
			// itself gets the dot.
			Graphics g = Graphics.FromImage(p_bitmap);
			g.FillEllipse(pinnedBrush, pinnedRectangle);
			g.DrawEllipse(pinnedPen, pinnedRectangle);
			return p_bitmap;
		}  // end of SetDotOnIcon

		internal static Bitmap? SetLinesOnIcon(Bitmap p_bitmap)
		{
			// The canvas is two pixels wider and taller than the icon. For a 64 by 64 icon it is
			// 66 by 66, and the icon drawn at (3, 3) reaches column 66, one column and one row
			// past the edge, so those are cut off. The returned bitmap is a copy of the canvas.
			Bitmap bmpInput = new Bitmap(p_bitmap.Width + 2, p_bitmap.Height + 2);
			using (Graphics g = Graphics.FromImage(bmpInput))
			{
				// draw a ribbon at the top.
				g.DrawLine(pinnedLine, 0, 0, 0, bmpInput.Height);
				g.DrawLine(pinnedLine, 0, 0, bmpInput.Width, 0);

				// draw the original bitmap, with an offset of 3
				g.DrawImage(p_bitmap, 3, 3);
			}
			return new Bitmap(bmpInput);

		}  // end of SetLinesOnIcon
		   /// <summary>
		   /// build a list of links from the bookmarks table without tags
		   /// </summary>
		   /// <param name="p_textFilterString"></param>
		   /// <param name="p_sortString"></param>
		   /// <returns></returns>
		public static List<Link> ReadLinkzWithoutTagsFromDbToList(string p_textFilterString, string p_sortString)
		{
			// parameters can be empty

			if (p_sortString != string.Empty)
				p_sortString = " ORDER BY " + p_sortString;

			int iconCount = 0;
			int noIconCount = 0;

			// The LEFT JOIN gives an untagged link a single row with a NULL t.linkId, and COUNT of
			// a column skips NULLs, so HAVING tagCount = 0 keeps exactly the links that have no
			// tag rows. p_textFilterString is appended straight after that condition, so a
			// non-empty one must start with AND or OR; a non-empty sort already has ORDER BY in
			// front of it.
			string _selectString =
				"SELECT COUNT(t.linkId) as tagCount, l.* FROM linkz l " +
				"LEFT JOIN linkzXtags t ON t.linkId = l.linkId " +
				"GROUP BY l.linkId HAVING tagCount = 0 " + p_textFilterString + p_sortString + ";";

			var _link = new Link();
			Bitmap? linkIcon = null;

			var _linkzList = new List<Link>();

			var selectCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
			selectCommand.CommandText = _selectString;
			var _dt = new DataTable();
			var _da = new System.Data.SQLite.SQLiteDataAdapter(selectCommand);
			// There is no explicit open here: the data adapter opens a closed connection for Fill
			// and closes it again. The CloseMainConnection in the finally block runs only on the
			// non-empty path.
			_da.Fill(_dt);

			int _rowCount = _dt.Rows.Count;
			if (_rowCount == 0)
			{
				return _linkzList;
			}
			try
			{
				for (int i = 0; i < _rowCount; i++)
				{
					// Fewer columns are copied than in ReadLinkzFromDatabaseToList: Arguments,
					// addToToolbar, runAsAdmin and needsInternet are not read, and no dot is
					// drawn.
					_link = new Link();
					linkIcon = null;
					var _dr = _dt.Rows[i];
					_link.LinkType = Convert.ToInt32(_dr["linkType"]);
					_link.LinkId = Convert.ToInt32(_dr["linkId"]);
					_link.BrowserId = Convert.ToInt32(_dr["browserId"]);
					_link.Title = _dr["title"].ToString();
					_link.Description = _dr["description"].ToString();
					_link.TargetPath = _dr["targetPath"].ToString();
					_link.TextIconProps = _dr["textIconProps"].ToString();
					_link.Favourite = (bool)_dr["favourite"];

					// this is how to get a bmp into the list
					try
					{
						Byte[] _blob = (Byte[])_dr["linkIcon"];
						if (_blob != null)
						{
							linkIcon = BitmapTools.MakeBitmapFromBlob(_blob);
							iconCount++;
						}
						else
						{
							noIconCount++;
						}
					}
					catch
					{
						noIconCount++;
					}
					if (linkIcon != null)
						_link.LinkIcon = linkIcon;

					_link.Description = _dr["description"].ToString();
					_link.OpenCount = Convert.ToInt32(_dr["openCount"]);
					if (_dr["lastOpened"].GetType() == typeof(string))
						_link.LastOpened = _dr["lastOpened"].ToString();
					if (_dr["lastEdited"].GetType() == typeof(string))
						_link.LastEdited = _dr["lastEdited"].ToString();
					if (_dr["addDateTime"].GetType() == typeof(string))
						_link.AddDateTime = _dr["addDateTime"].ToString();

					_linkzList.Add(_link);
				}
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.ToString(), "Error mal400");
				Console.WriteLine(ex.ToString());
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal516");
			}
			// Unlike ReadLinkzFromDatabaseToList, this does not store its result in LinkList.
			return _linkzList;
		} // end of ReadLinkzWithoutTagsFromDbToList

		public static Link ReadLinkFromDb(int p_linkId)
		{
			// When no row matches, or after an error, a new, empty Link is returned rather than
			// null, so a missing record appears as a Link with default field values.
			Link _link = new Link();
			Bitmap? linkIcon = null;

			var selectCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
			string strSQL = "SELECT * FROM linkz WHERE linkId = " + p_linkId.ToString() + ";";
			selectCommand.CommandText = strSQL;


			try
			{
				DbManage.OpenMainConnection("mal530");
				using (selectCommand)
				{
					// The column-name overloads of GetInt32 and the others throw on a NULL column;
					// the outer catch shows the error and the partly filled Link is returned.
					var reader = selectCommand.ExecuteReader();
					while (reader.Read())
					{
						_link = new Link();
						_link.LinkType = reader.GetInt32("linkType");
						_link.LinkId = reader.GetInt32("linkId");
						_link.BrowserId = reader.GetInt32("browserId");
						_link.Title = reader.GetString("title");
						_link.Description = reader.GetString("description");
						_link.TargetPath = reader.GetString("targetPath");
						_link.Arguments = reader.GetString("arguments");
						_link.OpenCount = reader.GetInt32("openCount");
						_link.LastOpened = reader.GetString("lastOpened");
						_link.LastEdited = reader.GetString("lastEdited");
						_link.AddDateTime = reader.GetString("addDateTime");
						_link.Favourite = reader.GetBoolean("favourite");
						_link.RunAsAdmin = reader.GetBoolean("runAsAdmin");
						_link.NeedsInternet = reader.GetBoolean("needsInternet");
						_link.AddToToolbar = reader.GetInt32("addToToolbar");
						try
						{
							// A NULL or unreadable icon is ignored and leaves LinkIcon unset.
							Byte[] _blob = reader.GetFieldValue<byte[]>("linkIcon");
							if (_blob != null)
							{
								linkIcon = BitmapTools.MakeBitmapFromBlob(_blob);
							}
						}
						catch
						{
						}

						if (linkIcon != null)
							_link.LinkIcon = linkIcon;
					}
				}
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.ToString(), "mal409");
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal563");
			}
			return _link;
		} // end of ReadLinkFromDb


		internal static void SetAsSearchPage(int p_linkId)
		{
			// An id of 0 is ignored. The id is saved both as the searchPageId setting and in
			// Settings.SearchPageId, which OpenSearchLink reads; a negative id is stored, but
			// OpenSearchLink treats it as unset.
			if (p_linkId == 0)
			{
				return;
			}
			DbManage.UpdateSettingValue("searchPageId", p_linkId, 0);
			Settings.SearchPageId = p_linkId;
		} // end of SetAsSearchPage

		internal static void ClearSearchPage()
		{
			// clear the previous search page
			Settings.SearchPageId = 0;
			// 0 is the value OpenSearchLink treats as no search page, which sends it to the
			// default browser.
			DbManage.UpdateSettingValue("searchPageId", 0, 0);
		} // end of ClearSearchPage


		/// <summary>
		/// open the search link
		/// </summary>
		internal static void OpenSearchLink()
		{
			if (Settings.SearchPageId <= 0)
			{
				Note.Display("No search provider set, \nusing defaults ...", 2500, new Point(500, 400));
				WebTools.OpenDefaultWebBrowser();
				return;
			}
			OpenLink(Settings.SearchPageId, Settings.CheckInternetState);
		} // end of OpenSearchLink





		#region OpenLInks

		internal static bool OpenLink(int p_linkId, bool p_checkConnection)
		{
			// The record is read again on each call, so edits made since the last list load take
			// effect. Any exception in the body is reported and gives false.
			try
			{
				// open up the link based on the type of link
				Link _link = ReadLinkFromDb(p_linkId);            //# get parameters of linked file
				if (_link == null)
				{
					InfoBox.Display("Cannot find link", "mal785 (link " + p_linkId.ToString() + ")", 3000);
					return false;
				}

				// A link needs either a target path or arguments before anything can be started.
				if (_link.TargetPath == string.Empty && _link.Arguments == string.Empty)
				{
					Note.Display("Not enough info in link", 3000, Note.ColorOrange);
					return false;
				}

				// Types 1, 3 and 4 start a local process and type 2 uses the web branch below; any
				// other type does nothing and returns true.
				if (_link.LinkType == 1   //## program or document or directory or mmc file
					|| _link.LinkType == 3
					|| _link.LinkType == 4)
				{
					// check Internet connection state
					if (Settings.CheckInternetState & p_checkConnection && _link.NeedsInternet && !InternetConnection.IsNetworkAvailable())
					{
						Note.Display("No Internet connection", 2000);
						return true;
					}
					processStartInfoProgram = new ProcessStartInfo();

					if (_link.TargetPath != string.Empty)    // we do have a valid targetPath, so it's a program
					{
						// The target path may carry arguments. The part that
						// GetProgPathWithoutArguments returns must exist as a file or a directory;
						// otherwise the user can remove the link, and false is returned either
						// way.
						progPath = General.GetProgPathWithoutArguments(_link.TargetPath);

						if (!System.IO.File.Exists(progPath) && !General.IsExistingDirectory(progPath))
						{
							if (InfoBox.Display("Remove this Link?", "Link file not found", "Yes", DialogResult.Yes, "No", DialogResult.No, 2, General.GetScreenCenter()) == DialogResult.Yes)
							{
								RemoveLink(p_linkId);
							}
							return false;
						}


						processStartInfoProgram.FileName = progPath;    // targetPath is the program to run
						if (_link.Arguments != string.Empty)
						{
							progArgs = _link.Arguments;
						}

						// it's an mmc program and we have arguments
						if (progPath.Contains("mmc.exe") && _link.Arguments != string.Empty)
						{
							processStartInfoProgram.FileName = progPath;
							processStartInfoProgram.UseShellExecute = false;
							processStartInfoProgram.Arguments = progArgs;
							processStartInfoProgram.Verb = "runas";	           //## to always run as admin
						}
						else
						{
							// For a path that General.IsProgram accepts, the arguments come from
							// the target path string through GetProgArguments, not from the link's
							// Arguments field. Any other file is opened through the shell with its
							// associated program.
							processStartInfoProgram.FileName = progPath;
							if (General.IsProgram(progPath))
							{
								processStartInfoProgram.UseShellExecute = false;
								progArgs = General.GetProgArguments(_link.TargetPath);
								processStartInfoProgram.Arguments = progArgs;
							}
							else
							{
								processStartInfoProgram.UseShellExecute = true;
							}
						}
					}
					else    //## no Path; maybe a link to an external program
					{
						// With an empty target path, Arguments is the thing to start. Type 3 needs
						// it to exist as a file and type 4 as a directory, and each offers removal
						// otherwise; a type 1 link with an empty target skips both checks.
						processStartInfoProgram.UseShellExecute = true;

						if (_link.LinkType == 3 && !System.IO.File.Exists(_link.Arguments))
						{

							if (InfoBox.Display("Remove this Link?", "Link file not found", "Yes", DialogResult.Yes, "No", DialogResult.No, 2, Cursor.Position) == DialogResult.Yes)
							{
								RemoveLink(p_linkId);
							}
							return false;
						}
						// else if document or directory doesnt exist on local drive, check the internet
						if (_link.LinkType == 4 && !General.IsExistingDirectory(_link.Arguments))
						{
							if (InfoBox.Display("Remove this Link?", "Directory not found", "Yes", DialogResult.Yes, "No", DialogResult.No, 2, Cursor.Position) == DialogResult.Yes)
							{
								RemoveLink(p_linkId);
							}
							return false;
						}
						//## arguments is a path to a document, folder or program
						processStartInfoProgram.FileName = _link.Arguments;
						processStartInfoProgram.UseShellExecute = true;
					}

					// After a start that does not throw, the use is registered and an open search
					// form is told to refresh its lists.
					Process.Start(processStartInfoProgram);
					RegisterLastUse(_link.LinkId);
					if (BasketForm.searchForm != null && !BasketForm.searchForm.IsDisposed)
					{
						BasketForm.searchForm.RefreshLists();
					}
					return true;
				}

				if (_link.LinkType == 2)
				{
					// check Internet connection state
					if (Settings.CheckInternetState & p_checkConnection && _link.NeedsInternet && !InternetConnection.IsNetworkAvailable())
					{
						Note.Display("No Internet connection", 2000);
						return true;
					}
					processStartInfoWebPage = new ProcessStartInfo();
					// A BrowserId of 0 hands the address to the shell, which opens it with the
					// system's handler. Arguments are used here, and TargetPath only when
					// Arguments is empty.
					if (_link.BrowserId == 0)
					{
						processStartInfoWebPage.UseShellExecute = true;
						if (_link.Arguments == string.Empty)
						{
							processStartInfoWebPage.FileName = _link.TargetPath;
						}
						else
						{
							processStartInfoWebPage.FileName = _link.Arguments;
						}
						Process.Start(processStartInfoWebPage);
						if (_link.LinkType > 0)
						{
							RegisterLastUse(_link.LinkId);
						}
						if (BasketForm.searchForm != null && !BasketForm.searchForm.IsDisposed)
						{
							BasketForm.searchForm.RefreshLists();
						}
						return true;
					}

					// With a browser id, the executable comes from ManageWebBrowsers and the
					// address is passed as its command line. A missing browser file gives false
					// without starting anything.
					processStartInfoWebPage.UseShellExecute = false;
					// open up the link
					browserPath = ManageWebBrowsers.GetWebBrowserPath(_link.BrowserId);
					if (!System.IO.File.Exists(browserPath))
					{
						Note.Display("Web browser file not found", 3000, Note.ColorYellow);
						return false;
					}
					processStartInfoWebPage.FileName = browserPath;
					if (_link.Arguments == string.Empty)
					{
						processStartInfoWebPage.Arguments = _link.TargetPath;
					}
					else
					{
						processStartInfoWebPage.Arguments = _link.Arguments;
					}
					Process.Start(processStartInfoWebPage);
					RegisterLastUse(_link.LinkId);
					if (BasketForm.searchForm != null && !BasketForm.searchForm.IsDisposed)
					{
						BasketForm.searchForm.RefreshLists();
					}
					return true;
				}
				return true;
			}
			catch (Exception ex)
			{
				ExMessage.Show("Cannot open link", "mal912", ex);
				return false;
			}
		} // end of OpenLink
		/// <summary>
		/// Returns p_arg unchanged.
		/// </summary>
		internal static string MakeArgumentParameter(string p_arg)
		{
			// simple version
			return p_arg;
		}
		#endregion OpenLInks

		/// <summary>
		/// ## register using of link
		/// </summary>
		/// <param name="p_linkId">Database ID of the link</param>
		/// <returns></returns>
		internal static bool RegisterLastUse(int p_linkId)
		{
			// An id of 0 is refused with a note. Otherwise the stored openCount is read, one is
			// added and the new count is written with the current time, so a count of 4 becomes 5.
			// A negative stored count leaves the row unchanged and gives false.
			if (p_linkId == 0)
			{
				Note.Display("Last use not registered  (mal999)", 3000);
				return false;
			}
			int _openCount;
			bool _OK = false;

			var selectCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
			string strSQL = "SELECT openCount FROM linkz WHERE linkId = " + p_linkId.ToString() + ";";
			selectCommand.CommandText = strSQL;

			try
			{
				DbManage.OpenMainConnection("mal934");
				// ExecuteScalar returns null when no row matches, and unboxing that to int throws;
				// the catch shows the exception and the result is false.
				_openCount = (int)selectCommand.ExecuteScalar();
				if (_openCount >= 0)
				{
					_openCount++;
					var updateCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
					string updateSQL = "UPDATE linkz SET openCount = " + _openCount.ToString() + ", lastOpened = '" + General.MakeDateStringYMDHHMMSS(System.DateTime.Now, false) + "' WHERE linkId = " + p_linkId.ToString() + ";";
					updateCommand.CommandText = updateSQL;
					updateCommand.ExecuteNonQuery();
					_OK = true;
				}
				// Returning from inside the try still runs the finally block, so the connection is
				// closed on this path as well.
				return _OK;
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.ToString(), "Error at man646");
				_OK = false;
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal662");
			}
			if (BasketForm.searchForm != null && !BasketForm.searchForm.IsDisposed)
			{
				BasketForm.searchForm.RefreshLists();
			}
			return (_OK);
		}  // end of RegisterLastUse

		/// <summary>
		/// check if the ribbon for a link type is shown
		/// </summary>
		internal static bool IsRibbonActive(int p_style)
		{
			// The style numbers follow the link types: 1 programs, 2 web pages, 3 documents and 4
			// folders. Any other value gives false.
			switch (p_style)
			{
				case 1:
					return RibbonSettings.RibbonSettingsPrograms.ShowRibbon;
				case 2:
					return RibbonSettings.RibbonSettingsWebPages.ShowRibbon;
				case 3:
					return RibbonSettings.RibbonSettingsDocuments.ShowRibbon;
				case 4:
					return RibbonSettings.RibbonSettingsFolders.ShowRibbon;
			}
			return false;
		}  // end of IsRibbonActive

		/// <summary>
		/// set counter and last use back to zero
		/// </summary>
		/// <param name="p_link"></param>
		/// <returns></returns>
		internal static bool ResetUseData(Link p_link)
		{
			bool _OK = false;
			string _SQL;

			var _updateCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
			// A null link resets every row in linkz; otherwise only the row with that link's id is
			// reset. lastOpened gets a fixed early timestamp, so reset links sort before any real
			// use when ordered by lastOpened. Any error gives false.
			if (p_link == null)
			{
				_SQL = "UPDATE linkz SET openCount = 0, lastOpened = '2000-01-01 00:00:00'" + ";";
			}
			else
			{
				_SQL = "UPDATE linkz SET openCount = 0, lastOpened = '2000-01-01 00:00:00'" +
				" WHERE linkId = " + p_link.LinkId.ToString() +
				";";
			}
			_updateCommand.CommandText = _SQL;

			try
			{
				DbManage.OpenMainConnection("mal679");
				_updateCommand.ExecuteNonQuery();
				_OK = true;
			}
			catch
			{
				_OK = false;
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal689");
			}
			return _OK;
		} // end of ResetUseData

		/// <summary>
		/// set the visibility state of a Link; show it in the ribbon or not
		/// </summary>
		/// <param name="p_link"></param>
		/// <param name="p_showState"></param>
		/// <returns></returns>
		internal static bool SetLinksBarVisibiltyState(Link p_link, int p_showState)
		{
			bool _OK = false;
			// A null link shows a note and returns false without touching the database.
			if (p_link == null)
			{
				Note.Display("Link not found", 2000);
				return false;
			}
			string _SQL;

			var _updateCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
			// p_showState is written to addToToolbar as given; ReadLinkzFromDatabaseToList draws
			// the green dot on links whose value is 2.
			_SQL = "UPDATE linkz SET addToToolbar = " + p_showState.ToString() +
							" WHERE linkId = " + p_link.LinkId.ToString() +
							";";
			_updateCommand.CommandText = _SQL;

			try
			{
				DbManage.OpenMainConnection("mal679");
				_updateCommand.ExecuteNonQuery();
				_OK = true;
			}
			catch (Exception)
			{
				if (Settings.SoundEffects)
				{
					Console.Beep();
				}
				Note.Display("Could not show / hide the link", 2000);
				_OK = false;
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal689");
			}

			// reload the bar
			try
			{
				// The reload runs even if the update failed. LinkList is refreshed, a ribbon form
				// is created for any of types 1 to 4 that has none yet, and each form reloads its
				// panel; a failure here also gives false.
				ReadLinkzFromDatabaseToList("", "", "", SearchForm.ReviewPeriod, "");
				if (BasketForm.ProgsRibbon == null) BasketForm.ProgsRibbon = new RibbonProgsForm(1);
				if (BasketForm.WebRibbon == null) BasketForm.WebRibbon = new RibbonProgsForm(2);
				if (BasketForm.DocsRibbon == null) BasketForm.DocsRibbon = new RibbonProgsForm(3);
				if (BasketForm.FoldersRibbon == null) BasketForm.FoldersRibbon = new RibbonProgsForm(4);

				BasketForm.ProgsRibbon.LoadLinksIntoPanel(1);
				BasketForm.WebRibbon.LoadLinksIntoPanel(2);
				BasketForm.DocsRibbon.LoadLinksIntoPanel(3);
				BasketForm.FoldersRibbon.LoadLinksIntoPanel(4);
			}
			catch (Exception)
			{
				Note.Display("Cannot change links bar (mal1011)", 3000);
				_OK = false;
			}

			return _OK;
		} // end of SetLinksBarVisibiltyState


		/// <summary>
		/// check if local link already exists in database and
		/// increase counter by one and update last used time
		/// </summary>
		/// <param name="p_linkAddress"></param>
		/// <param name="p_arguments"></param>
		/// <param name="p_silent"></param>
		/// <returns>link id, or -1 if it doesnt exists</returns>
		#region Get Existing / Big Icons
		internal static int GetExistingLinkId(string p_linkAddress, string p_arguments, bool p_silent)
		{
			string _SQL = "";
			// When both the address and the arguments are null or empty, -1 is returned before any
			// query runs.
			if (p_linkAddress == null || p_linkAddress == String.Empty)
			{
				if (p_arguments == null || p_arguments == String.Empty)
				{
					return -1;
				}
			}
			int _linkID = 0;		// 0 = default

			var selectCommand = new System.Data.SQLite.SQLiteCommand();
			selectCommand.Connection = DbManage.cnMainConnection;
			// The values are trimmed, and a null value stays null through ?. .
			selectCommand.Parameters.AddWithValue("@targetPath", p_linkAddress?.Trim());
			selectCommand.Parameters.AddWithValue("@arguments", p_arguments?.Trim());

			if (p_linkAddress != null && p_linkAddress != String.Empty &&
				p_arguments != null && p_arguments != String.Empty)
			{
				// SQLite's LIKE ignores the case of ASCII letters and treats % and _ in the input
				// as wildcards, so an address in different letter case still matches. When both
				// values are given both columns must match; otherwise only the given column is
				// compared.
				_SQL = "SELECT linkId, linkType FROM linkz WHERE targetPath LIKE @targetPath AND arguments LIKE @arguments;";
			}
			else if (p_linkAddress != null && p_linkAddress != String.Empty)
			{
				_SQL = "SELECT linkId, linkType FROM linkz WHERE targetPath LIKE @targetPath;";
			}
			else if (p_arguments != null && p_arguments != String.Empty)
			{
				_SQL = "SELECT linkId, linkType FROM linkz WHERE arguments LIKE @arguments;";
			}
			selectCommand.CommandText = _SQL;
			try
			{
				DbManage.OpenMainConnection("mal1222");
				using (selectCommand)
				{
					// ExecuteScalar gives the first matching row's linkId, or null when nothing
					// matches. Convert.ToInt32(null) is 0, which leads to -1 below; an exception
					// is shown and also ends as -1.
					_linkID = Convert.ToInt32(selectCommand.ExecuteScalar());
				}
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.Message, "mal1230");
			}
			finally
			{
				DbManage.CloseMainConnection(false, "mal890");
			}

			if (_linkID > 0)
			{	// the link is already in the list
				if (!p_silent)
				{
					InfoBox.Display("The page:\n" + p_linkAddress + "\n is already in the links list; not added", "Link already exists");
				}
				// A match has its use registered before its id is returned, even when p_silent
				// suppresses the message.
				RegisterLastUse(_linkID);
				return _linkID;
			}
			return -1;
		} // end of GetExistingLinkId

		/// <summary>
		/// count how many links have bitmaps 
		/// </summary>
		/// <returns></returns>
		internal static int GetIconsInList()
		{
			//#  count how many links have bitmaps 
			int _hasIcon = 0;
			// Counts over LinkList as ReadLinkzFromDatabaseToList last loaded it, not over the
			// database.
			foreach (var l in LinkList)
			{
				if (l.LinkIcon != null)
				{
					_hasIcon++;
				}
			}
			return _hasIcon;
		}  // end of GetIconsInList

		/// <summary>
		/// Remove a list of links from the SQLite database; use ids found in the OLV results
		/// </summary>
		/// <param name="p_bookmarks"></param>
		/// <returns></returns>
		internal static int RemoveBookmarksById(List<int> p_bookmarks)
		{
			int _Count = 0;
			// Two commands, one per table, each with a reusable @id parameter, run inside a single
			// transaction on the main connection.
			var _deleteCommand = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
			var _deleteCommandX = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);

			_deleteCommand.Parameters.AddWithValue("@id", 0);
			_deleteCommandX.Parameters.AddWithValue("@id", 0);
			_deleteCommandX.CommandText = "DELETE FROM linkzXtags WHERE linkId = @id;";
			_deleteCommand.CommandText = "DELETE FROM linkz WHERE linkId = @id;";

			DbManage.OpenMainConnection("mal962");
			System.Data.SQLite.SQLiteTransaction transaction = DbManage.cnMainConnection.BeginTransaction();
			try
			{
				foreach (int p in p_bookmarks)
				{
					_deleteCommand.Parameters["@id"].Value = p;
					_deleteCommandX.Parameters["@id"].Value = p;
					// An error on one id is shown and the loop moves on to the next, so the
					// remaining deletions still commit.
					try
					{
						_deleteCommand.ExecuteNonQuery();
						_deleteCommandX.ExecuteNonQuery();
					}
					catch (System.Data.SQLite.SQLiteException ex)
					{
						ExMessage.Show("Cannot remove this link", "mal806", ex);
					}
					catch (Exception ex)
					{
						ExMessage.Show("Cannot remove this link", "mal809", ex);
					}
				}
				// After the commit the connection is closed and LinkList is reloaded. The result
				// is 1 once the batch has committed, and 0 when anything in the outer try throws,
				// in which case the transaction is rolled back.
				transaction.Commit();
				DbManage.CloseMainConnection(false, "mal986");
				ManageLinks.ReadLinkzFromDatabaseToList("", "", "", SearchForm.ReviewPeriod, "");
				_Count++;
			}
			catch
			{
				InfoBox.Display("Could not remove all selected links", "mal709");
				transaction.Rollback();
				DbManage.CloseMainConnection(false, "mal997");
				return _Count;
			}
			return _Count;
		}  // end of RemoveBookmarksById
		#endregion Get Existing / Big Icons


		#region Export and Import Bookmarks

		#region Export Bookmarks

		public static void MakeTagsLinkzList()
		{
			// Joins every tag assignment with its tag and its link, ordered by tag name and then
			// title, and reads the result on the lookup connection, not the main one.
			var _SQL = "SELECT x.*, t.*, l.* FROM linkzXtags x INNER JOIN tags t ON t.tagId = x.tagId INNER JOIN linkz l ON l.linkId = x.linkId ORDER BY t.tagName, l.title;";

			var _selectCommand = new System.Data.SQLite.SQLiteCommand(_SQL, DbManage.cnLookupConnection);
			DbManage.OpenConnection(DbManage.cnLookupConnection, "");
			_selectCommand.ExecuteNonQuery();

			var _dt = new DataTable();
			var _da = new System.Data.SQLite.SQLiteDataAdapter(_selectCommand);
			_da.Fill(_dt);

			int _oldLinkId = -1;
			foreach (DataRow _dr in _dt.Rows)
			{
				if (Convert.ToInt32(_dr["linkId"]) != _oldLinkId)
				{
					_oldLinkId = Convert.ToInt32(_dr["linkId"]);
				}
			}
		} // end of MakeTagsLinkzList

		internal static bool GenerateHtmlBookmarksFile(List<Link> p_bookmarks, string p_filePath)
		{
			bool _OK = false;
			// An existing file is overwritten only after the user confirms; declining returns
			// false.
			if (System.IO.File.Exists(p_filePath) && InfoBox.Display("The file " + p_filePath + " already exists.\n" + "Do you want to overwrite it?", "File exists",
				"Yes", DialogResult.Yes, "No", DialogResult.No, 2) != DialogResult.Yes)
			{
				return false;
			}

			try
			{
				// Write the bookmarks to an html file
				System.IO.TextWriter tw = new System.IO.StreamWriter(p_filePath);

				// The header follows the Netscape bookmark file format that browsers import. A
				// single H3 folder, marked as the personal toolbar folder, holds all the
				// bookmarks.
				tw.WriteLine("<!DOCTYPE NETSCAPE-Bookmark-file-1>");
				tw.WriteLine("<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=UTF-8\">");
				tw.WriteLine("<TITLE>Bookmarks</TITLE>");
				tw.WriteLine("<H1>Bookmarks</H1>");
				tw.WriteLine("<DL><p>");
				tw.WriteLine("<DT><H3 ADD_DATE=\"0\" LAST_MODIFIED=\"0\" PERSONAL_TOOLBAR_FOLDER=\"true\">Bookmarks</H3>");

				// write bookmarks
				foreach (Link _link in p_bookmarks)
				{
					// One DT/A line per link. The address comes from GetUrlFromLink, so Arguments
					// wins over TargetPath. The description and title are written as they are, and
					// ADD_DATE is written as 0.
					tw.Write("<DT><A HREF=\"");
					tw.Write(GetUrlFromLink(_link) + "\"");
					if (!String.IsNullOrEmpty(_link.Description))
					{
						tw.Write(" DESCRIPTION=\"" + _link.Description + "\"");
					}
					tw.Write(" ADD_DATE=\"0\"");
					if (_link.LinkIcon != null)
					{
						// The icon is embedded as a base64 PNG data URI.
						tw.Write(" ICON=\"data:image/png;base64,");
						tw.Write(BitmapTools.MakeBase64StringFromBitmap(_link.LinkIcon, ImageFormat.Png));
						tw.Write("\"");
					}
					tw.Write(">");
					tw.Write(_link.Title);
					tw.Write("</A>");
					tw.WriteLine("");
				}
				tw.Write("</DL><p>");

				tw.Write("");
				_OK = true;
				tw.Close();
			}
			catch (Exception ex)
			{
				// Any write error is shown and gives false.
				InfoBox.Display(ex.Message, "Error mal755");
			}
			return _OK;
		} // end of GenerateHtmlBookmarksFile

		public static List<tagsXlinkz> MakeTagsXLinkzList()
		{
			// Reads every link/tag pair on the lookup connection, ordered by tagId, into
			// tagsXlinkz objects built from the tag id and then the link id.
			var _tagsXlinkz = new List<tagsXlinkz>();
			var _SQL = "SELECT tagId, linkId FROM linkzXtags ORDER BY tagId;";

			var _selectCommand = new System.Data.SQLite.SQLiteCommand(_SQL, DbManage.cnLookupConnection);
			DbManage.OpenConnection(DbManage.cnLookupConnection, "");
			var _dt = new DataTable();
			var _da = new System.Data.SQLite.SQLiteDataAdapter(_selectCommand);
			_da.Fill(_dt);

			foreach (DataRow dr in _dt.Rows)
			{
				_tagsXlinkz.Add(new tagsXlinkz(Convert.ToInt32(dr["tagId"]), Convert.ToInt32(dr["linkId"])));
			}
			return _tagsXlinkz;
		} // end of MakeTagsXLinkzList

		internal static bool GenerateHtmlBookmarksFileWithFolders(List<Tag> p_tagsList, List<Link> p_bookmarks, string p_filePath)
		{
			bool _OK = false;
			if (System.IO.File.Exists(p_filePath) && InfoBox.Display("The file " + p_filePath + " already exists.\n" + "Do you want to overwrite it?",
				"File exists", "Yes", DialogResult.Yes, "No", DialogResult.No, 2) != DialogResult.Yes)
			{
				return false;
			}

			// With no tag assignments in the database the method returns false without writing,
			// although the overwrite question may already have been asked.
			var _tagsXLinkzList = MakeTagsXLinkzList();
			if (_tagsXLinkzList.Count == 0)
			{
				return false;
			}

			// The inner joins keep only pairs whose tag is in p_tagsList and whose link is in
			// p_bookmarks. A link with two tags appears under both folders, untagged links are
			// left out, and the icon taken is LinkIcon32.
			try
			{
				// Write the string array to an html file
				var _tagLinkzList = (
					from x in _tagsXLinkzList
					join t in p_tagsList on x.tagId equals t.TagId
					join b in p_bookmarks on x.linkId equals b.LinkId
					orderby t.TagName, b.Title
					select new { tag = t.TagName, title = b.Title, targetPath = GetUrlFromLink(b), icon = b.LinkIcon32, desc = b.Description })
					.ToList();
				// _oldTag and _dl track the current folder. The entries are sorted by tag name, so
				// each tag forms one run, and a new run first closes the previous folder's DL;
				// (Work, A), (Home, C), (Work, B) become folder Home with C, then folder Work with
				// A and B.
				string _oldTag = "";
				bool _dl = false;
				System.IO.TextWriter tw = new System.IO.StreamWriter(p_filePath);
				tw.WriteLine("<!DOCTYPE NETSCAPE-Bookmark-file-1>");
				tw.WriteLine("<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=UTF-8\">");
				tw.WriteLine("<TITLE>Bookmarks</TITLE>");
				tw.WriteLine("<H1>Bookmarks</H1>");
				tw.WriteLine("<DL><p>");
				tw.WriteLine("<DT><H3 ADD_DATE=\"0\" LAST_MODIFIED=\"0\" PERSONAL_TOOLBAR_FOLDER=\"true\">Bookmarks</H3>");
				tw.WriteLine("<DL><p>");
				foreach (var _entry in _tagLinkzList)
				{
					if (_entry.tag != _oldTag)
					{
						_oldTag = _entry.tag;
						if (_dl)
						{
							tw.WriteLine("</DL><p>");
						}
						tw.WriteLine("<DT><H3 ADD_DATE = \"0\" LAST_MODIFIED = \"0\" > " + _entry.tag + " </H3>\n");
						tw.WriteLine("<DL><p>");
						_dl = true;
					}

					tw.Write("<DT><A HREF=\"");
					tw.Write(_entry.targetPath + "\"");
					if (!String.IsNullOrEmpty(_entry.desc))
					{
						tw.Write(" DESCRIPTION=\"" + _entry.desc + "\"");
					}
					tw.Write(" ADD_DATE=\"0\"");
					// Only an icon whose runtime type is exactly Bitmap is embedded; other Image
					// types are skipped.
					if (_entry.icon != null)
					{
						if (_entry.icon.GetType() == typeof(Bitmap))
						{
							tw.Write(" ICON=\"data:image/png;base64,");
							tw.Write(BitmapTools.MakeBase64StringFromBitmap(_entry.icon, ImageFormat.Png));
							tw.Write("\"");
						}
					}
					tw.Write(">");
					tw.Write(_entry.title);
					tw.Write("</A>");
					tw.WriteLine("");
				}
				// The three closing tags end the last tag folder, the wrapping Bookmarks folder
				// and the top-level list.
				tw.WriteLine("</DL><p>");
				tw.WriteLine("</DL><p>");
				tw.WriteLine("</DL><p>");

				tw.Write("");
				_OK = true;
				tw.Close();
			}
			catch (Exception ex)
			{
				InfoBox.Display(ex.Message, "Error mal755");
			}
			return _OK;
		} // end of GenerateHtmlBookmarksFileWithFolders

		///##########################################
		/// <summary>
		/// add a link from a url file
		/// </summary>
		/// <param name="p_urlFile"></param>
		/// <param name="p_shortcutType"></param>
		/// <param name="p_callerForm"></param>
		/// <returns></returns>
		internal static bool AddLinkFromShortcutFile(string p_urlFile, string p_shortcutType, Form p_callerForm)
		{
			Link? _Link = null;
			bool _Done = false;

			// A null or empty path returns false at once.
			if (p_urlFile == null || string.IsNullOrEmpty(p_urlFile))
			{
				return _Done;
			}
			if(p_urlFile.Length == 0)
				{
				return _Done;
				}
			var _myFont = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);
			if (p_shortcutType == "url")
			{
				// MakeLinkFromUrlFile is async but contains no await, so it runs to completion
				// synchronously and .Result returns at once.
				_Link = MakeLinkFromUrlFile(p_urlFile).Result;
			}

			// A shortcut type other than "url" or "lnk" leaves _Link null; AddLinkToDb then
			// returns null and the id below becomes -1.
			if (p_shortcutType == "lnk")
			{
				_Link = MakeLinkFromLnkFile(p_urlFile);
			}

			Link? _addedLink = AddLinkToDb(_Link);
			// The id comes from the stored link when AddLinkToDb returned one, and otherwise from
			// the sentinel it wrote into _Link: -2 for a duplicate, -1 for an unknown type or a
			// failure.
			int _linkID = _addedLink != null ? _addedLink.LinkId : (_Link != null ? _Link.LinkId : -1);
			switch (_linkID)
			{
				case (-2):
					Note.Display("Bookmark was already in list", 2000, _myFont, Note.ColorInfo);
					_Done = false;
					break;
				case (-1):
					Note.Display("Bookmark could not be added", 2000, _myFont, Note.ColorYellow); ;
					_Done = false;
					break;
				default:
					Note.Display("Bookmark added", 2000, _myFont, Note.ColorGreen);
					_Done = true;
					break;
			}

			// A positive id plays the success sound when sound effects are on, and opens the edit
			// dialog modally over p_callerForm when EditAddedLink is set.
			if (_linkID > 0)
			{
				_Link.LinkId = _linkID;

				if (Settings.SoundEffects)
				{
					Sound.PlayWav(EldaVia.Properties.Resources.slurp1);
				}
				if (Settings.EditAddedLink)
				{
					var _editForm = new EditLink(_Link, true) { Visible = false };
					_editForm.ShowDialog(p_callerForm);
				}
			}
			else
			{
				if (Settings.SoundEffects)
				{
					Sound.PlayWav(EldaVia.Properties.Resources.crumble1);
				}
			}

			// Both lists are reloaded whatever the outcome, and true is returned for every path
			// that passed the first checks, so the note shown above is what tells the user the
			// result.
			ManageLinks.ReadLinkzFromDatabaseToList("", "", "", SearchForm.ReviewPeriod, "");
			// manageTags reads all the links that have tags and the tags themselves
			ManageTags.ReadTagsFromDatabaseToList(Settings.ShowOnlyUnusedTags);
			return true;
		} // end of AddLinkFromShortcutFile
		public static async Task<Link> MakeLinkFromUrlFile(string p_path)
		{
			// ReadLines reads the file lazily during the loop. Each line that starts with "URL="
			// and is longer than 6 characters sets up a web link, with the text after "URL=" as
			// Arguments and the file name as title, so "URL=abc" qualifies; if there are several
			// such lines, the last one wins.
			var lines = System.IO.File.ReadLines(p_path);
			string _file = General.PathPart(p_path, FilePathInfoType.File);
			Bitmap? _icon;
			var _link = new Link();
			foreach (var l in lines)
			{
				if (l.StartsWith("URL=") && l.Length > 6)
				{
					_link.LinkType = 2;
					_link.TargetPath = "";
					_link.Arguments = l.Substring(l.IndexOf("URL=") + 4);
					_link.Title = _file;
					_link.Description = "";
					// Text that WebTools.LooksLikeUrl rejects makes the link type 3. A URL-like
					// address gets a favicon only when the network is available, and the bundled
					// noIcon image when the fetch returns null.
					if (!WebTools.LooksLikeUrl(_link.Arguments))
					{
						Note.Display("Not a valid web page address", 3000);
						_link.LinkType = 3;
					}
					else
					{
						// check if we have an Internet connection first
						if (InternetConnection.IsNetworkAvailable())
						{
							Note.Display("Getting an icon from the website ....", 3000);
							_icon = FaviconTools.GetfavIconWithFetcher(new Uri(_link.Arguments));	// long timeout
							Note.CloseNote();
							if (_icon != null)
							{
								_link.LinkIcon = _icon;
							}
							else
							{
								_link.LinkIcon = EldaVia.Properties.Resources.noIcon;
							}
						}
						else
						{
							Note.Display("Cannot get an icon without Internet connection", 3000);
						}
					}
				}
				// These assignments are inside the loop, so they run for every line, including
				// files with no URL line at all.
				_link.OpenCount = 0;
				_link.LastOpened = General.MakeDateStringYMDHHMMSS(DateTime.Now, false);
				_link.AddToToolbar = 1;

				ManageLinks.RegisterLastUse(_link.LinkId);
			}
			return _link;
		} // end of MakeLinkFromUrlFile
		public static Link MakeLinkFromLnkFile(string p_path)
		{
			Link _Link = new Link();
			try
			{
				// The title is the shortcut's file name with an initial capital.
				_Link.Title = General.InitialCap(General.PathPart(p_path, FilePathInfoType.File));
				_Link.Description = "";
				(bool ok, ShellLinkInfo shortcut) = General.ExtractLnkInfo(p_path);
				// When ExtractLnkInfo fails, only the title has been set before GetLinkType runs
				// on the untouched paths.
				if (ok)
				{
					// A target ending in .exe or .com becomes a program with no arguments. A .msc
					// target is started through mmc.exe with the .msc path as its argument, and
					// falls back to mmc's icon. Anything else goes into Arguments with an empty
					// target. Quotes are removed, and the extension checks are case-sensitive, so
					// upper-case extensions take the last branch.
					if (shortcut.Target.EndsWith(".exe") || shortcut.Target.EndsWith(".com"))
					{
						_Link.TargetPath = shortcut.Target.Replace("\"", "");
						_Link.Arguments = "";
						_Link.LinkIcon = BitmapTools.ExtractIconFromFilePath(_Link.TargetPath);
					}
					else if (shortcut.Target.EndsWith(".msc"))      //# mmc file
					{
						_Link.TargetPath = "C:\\Windows\\System32\\mmc.exe";  //# program
						_Link.Arguments = shortcut.Target.Replace("\"", "");

						_Link.LinkIcon = BitmapTools.ExtractIconFromFilePath(_Link.Arguments);
						if (BitmapTools.BitmapIsNullOrEmpty(_Link.LinkIcon))
						{
							_Link.LinkIcon = BitmapTools.ExtractIconFromFilePath(_Link.TargetPath);
						}
					}
					else
					{
						_Link.TargetPath = "";
						_Link.Arguments = shortcut.Target.Replace("\"", "");
						_Link.LinkIcon = BitmapTools.ExtractIconFromFilePath(_Link.Arguments);
					}
				}
				// The type comes from GetLinkType on the resulting pair; for the .msc case,
				// mmc.exe with a .msc argument gives 1 when IsProgram accepts mmc.exe.
				_Link.LinkType = GetLinkType(_Link.TargetPath, _Link.Arguments);
				_Link.OpenCount = 0;
				_Link.LastOpened = General.MakeDateStringYMDHHMMSS(DateTime.Now, false);
				_Link.AddToToolbar = 1;  //# 2 means it's to be added with a FilledCircle icon
				return _Link;
			}
			catch (Exception ex)
			{
				// On an error the message is shown and the partly built link is returned.
				ExMessage.Show("Cannot make a Link", "mal1545", ex);
				return _Link;
			}
		} // end of MakeLinkFromLnkFile
		public static Link MakeLinkFromExeFile(string p_path)
		{
			// Builds a type 1 link for p_path with no arguments, the file's own icon, openCount 1
			// and the current time; nothing is written to the database.
			Link _link = new Link()
			{
				Title = General.InitialCap(General.PathPart(p_path, FilePathInfoType.File)),
				Description = "",
				LinkType = 1,
				TargetPath = p_path,
				Arguments = "",
			};
			_link.LinkIcon = BitmapTools.ExtractIconFromFilePath(_link.TargetPath);
			_link.OpenCount = 1;
			_link.LastOpened = General.MakeDateStringYMDHHMMSS(DateTime.Now, false);
			_link.AddToToolbar = 1;  // may be 2 is it to have the round dot in the image
			return _link;
		} // end of MakeLinkFromExeFile
		public static string GetWindowNameFromProgramFileName(string p_path)
		{
			try
			{
				// Starts mmc.exe with p_path, reads MainWindowTitle right after Start, shows it,
				// then closes and kills the process. An empty title becomes "Unknown title", and
				// any exception gives "???".
				string _title = "unknown title";
				var proc = new Process
				{
					StartInfo = new ProcessStartInfo()
					{
						FileName = "C:\\Windows\\System32\\mmc.exe",
						Arguments = p_path,
					}
				};
				proc.Start();
				string _procName = proc.ProcessName;
				_title = proc.MainWindowTitle;
				InfoBox.Display(_title);
				proc.CloseMainWindow();
				proc.Kill();

				if (_title == String.Empty)
				{
					_title = "Unknown title";
				}
				return _title;
			}
			catch (Exception ex)
			{
				Note.Display(ex.Message + " (mal1700)", 3000);
				return "???";
			}
		} // end of GetWindowNameFromProgramFileName

		public static Link MakeLinkFromMscFile(string p_path)
		{
			// The link runs mmc.exe with the .msc path as its argument.
			Link _link = new Link();
			_link.Title = General.InitialCap(General.PathPart(p_path, FilePathInfoType.File));
			_link.Description = "";
			_link.LinkType = 1;                       //#yes it is a program
			_link.TargetPath = "C:\\Windows\\System32\\mmc.exe";  //# but link to a program
			_link.Arguments = p_path;

			// checklink exists already
			if (GetExistingLinkId(_link.TargetPath, p_path, true) > 0)
			{
				// An existing match, looked up silently but still with its use registered, returns
				// this link with LinkId -1 and no icon.
				_link.LinkId = -1;
				return _link;
			}


			// The .msc file's own icon is tried first and mmc.exe's icon is used when that one is
			// null or empty.
			_link.LinkIcon = BitmapTools.ExtractIconFromFilePath(_link.Arguments);
			if (BitmapTools.BitmapIsNullOrEmpty(_link.LinkIcon))
			{
				_link.LinkIcon = BitmapTools.ExtractIconFromFilePath(_link.TargetPath);
			}
			_link.OpenCount = 1;
			_link.LastOpened = General.MakeDateStringYMDHHMMSS(DateTime.Now, false);
			_link.AddToToolbar = 1;  // may be 2 is it to have the round dot in the image

			return _link;
		} // end of MakeLinkFromMscFile
		#endregion Export Bookmarks

		public static string MakeFittingIconText(string p_title)
		{
			// Worked cases: under 5 characters the title is unchanged. 5 or 6 characters split
			// into pieces of 3, so "Music" gives "Mus" and "ic" on two lines. 7 to 12 split into
			// pieces of 4, at most two, so "Documents" gives "Docu" and "ment" and the final "s"
			// is dropped. 13 or more keep only the first 10 characters, as two pieces of 5.
			string _text = p_title;
			if (p_title.Length < 5)
			{
				return _text;
			}
			if (p_title.Length < 7)
			{
				_text = MakeLinesFromString(SplitStringInChops(p_title, 3));
				return _text;
			}
			if (p_title.Length < 13)
			{
				_text = MakeLinesFromString(SplitStringInChops(p_title, 4));
				return _text;
			}
			_text = MakeLinesFromString(SplitStringInChops(p_title, 5));
			return _text;
		} // end of MakeFittingIconText
		/// <summary>
		/// An extension method. The break once i is above 3 limits the output: a chop length of 3
		/// gives up to three pieces (i = 0, 3, 6), and 4 or 5 gives at most two, so longer text is
		/// cut. An empty string gives an empty list.
		/// </summary>
		public static List<string> SplitStringInChops(this string p_string, int p_chopLength)
		{
			List<string> _chops = new List<string>();
			for (int i = 0; i < p_string.Length; i += p_chopLength)  // chop into pieces
			{
				_chops.Add(p_string.Substring(i, Math.Min(p_chopLength, p_string.Length - i)));
				if (i > 3) { break; }
			}
			return _chops;
		} // end of SplitStringInChops
		public static string MakeLinesFromString(IEnumerable<string> stringChops)
		{
			// Joins the pieces with Environment.NewLine between them, so "Docu" and "ment" become
			// two lines.
			string _result = "";
			foreach (var chop in stringChops)
			{
				if (_result != string.Empty) { _result += Environment.NewLine; }
				_result += chop;
			}
			return _result;
		} // end of MakeLinesFromString

		/// <summary>
		/// make a Link based on the path found in p_path
		/// </summary>
		/// <param name="p_path"></param>
		/// <returns></returns>
		public static Link MakeLinkFromPath(string p_path)
		{
			// An empty string gives null; otherwise the path is trimmed before any check.
			if (p_path == String.Empty)
			{
				return null;
			}
			p_path = p_path.Trim();
			var _Link = new Link();
			_Link.Description = "";

			// A directory becomes type 4, titled with its last folder name. Its icon is generated
			// from text: MakeFittingIconText, then TextIconProps serialized into the link, then
			// deserialized again to draw the bitmap.
			if (General.IsExistingDirectory(p_path))
			{
				_Link.LinkType = 4;
				_Link.Title = General.InitialCap(General.PathPart(p_path, FilePathInfoType.LastDir));
				string _Text = ManageLinks.MakeFittingIconText(_Link.Title);
				_Link.TextIconProps = TextIconProps.DefaultTextIconProperties(_Text);
				_Link.TargetPath = p_path;
				_Link.Arguments = "";
				_Link.LinkIcon = MakeTextIconForm.MakeIconBitmap(TextIconProps.DeserializeTextIconProps(_Link.TextIconProps));
			}
			else
			{
				// For other paths the checks run in order and a later match overwrites an earlier
				// one. A name ending in "exe", with or without a dot, becomes type 1, and a path
				// that IsDocument accepts then becomes type 3. If none matches, the type, title
				// and paths keep a new Link's values.
				if (p_path.EndsWith("exe"))
				{
					_Link.LinkType = 1;                       //#yes it is a program
					_Link.Title = General.InitialCap(General.PathPart(p_path, FilePathInfoType.Drive_Dir_File));
					_Link.LinkIcon = General.GetImageFromFile(p_path);
					_Link.TargetPath = p_path;  						//# link to a program file
					_Link.Arguments = "";
				}

				if (General.IsDocument(p_path))
				{
					_Link.LinkType = 3;
					_Link.Title = General.InitialCap(General.PathPart(p_path, FilePathInfoType.File));
					_Link.LinkIcon = Properties.Resources.documentClassique48;
					_Link.TargetPath = p_path;
					_Link.Arguments = "";
				}
				if (General.IsExistingDirectory(p_path))
				{
					_Link.LinkType = 4;
					_Link.Title = General.InitialCap(General.PathPart(p_path, FilePathInfoType.File));
					_Link.LinkIcon = Properties.Resources.documentClassique48;
					_Link.TargetPath = p_path;
					_Link.Arguments = "";
				}
			}
			// The same initial use data as the other builders: one open, the current time and
			// toolbar value 1.
			_Link.OpenCount = 1;
			_Link.LastOpened = General.MakeDateStringYMDHHMMSS(DateTime.Now, false);
			_Link.AddToToolbar = 1;  // may be 2 is it to have the round dot in the image
			return _Link;
		} // end of MakeLinkFromPath
		#endregion Export and Import Bookmarks
		#region Utilities
		public static int GetLinkType(string p_target, string p_arguments)
		{
			// -1 means the type could not be decided; both values empty returns it at once.
			int _linkType = -1;
			try
			{
				if ((p_target == null || p_target == String.Empty) &&
					(p_arguments == null || p_arguments == String.Empty))
				{
					return _linkType;
				}

				// For a program target with arguments, the tests run in this order: URL gives 2,
				// ".msc" anywhere in the arguments gives 1, an existing directory gives 4, a
				// document gives 3, and anything else gives 1. So when IsProgram accepts a browser
				// and LooksLikeUrl accepts its argument, the link is a web page.
				if (p_target != String.Empty && p_arguments != String.Empty && General.IsProgram(p_target))
				{
					if (WebTools.LooksLikeUrl(p_arguments))
					{
						return 2;
					}
					if (p_arguments.Contains(".msc"))
					{
						return 1;
					}
					if (General.IsExistingDirectory(p_arguments))
					{
						return 4;
					}
					if (General.IsDocument(p_arguments))
					{
						return 3;
					}
					return 1;
				}
				else if (p_target != String.Empty)
				{
					// A target that is present but not accepted as a program with arguments is
					// judged on its own, and its arguments are ignored: program, then URL, then
					// document, then directory, else -1. Here the document test comes before the
					// directory test.
					if (General.IsProgram(p_target))
					{
						return 1;
					}
					else if (WebTools.LooksLikeUrl(p_target))
					{
						return 2;
					}
					else if (General.IsDocument(p_target))
					{
						return 3;
					}
					else if (General.IsExistingDirectory(p_target))
					{
						return 4;
					}
					return -1;
				}
				else if (p_arguments != String.Empty)
				{
					// With only arguments the tests are URL, directory and document; anything else
					// falls through to -1.
					if (WebTools.LooksLikeUrl(p_arguments))
					{
						return 2;
					}
					else if (General.IsExistingDirectory(p_arguments))
					{
						return 4;
					}
					else if (General.IsDocument(p_arguments))
					{
						return 3;
					}
				}
			}
			catch (Exception ex)
			{
				ExMessage.Show("Link type could not be established", "mal1556", ex);
				return _linkType;
			}
			return _linkType;
		} // end of GetLinkType
		#endregion Utilities

		#region Get Links In Text
		/// <summary>
		/// decode all the Links in  plain text (mostly individual URIs
		/// </summary>
		/// <param name="p_text"></param>
		/// <returns></returns>
		public static List<string> GetLinksInText(string p_text)
		{
			// Returns every match in order of appearance, duplicates included, and an empty list
			// when there are none.
			var _links = new List<string>();
			foreach (Match m in linkParser.Matches(p_text))
			{
				_links.Add(m.Value);
			}
			return _links;
		}


		#endregion Get Links In Text


		#endregion Methods
	}
	#endregion ManageLinks
}
