/*
 * Manages one SQLite database file whose path comes from Program. It creates the file and its
 * tables, checks for tables and columns and adds missing columns, writes per-user settings rows,
 * counts rows, compacts the file, and copies rows in from another database file. Most methods
 * share two static connections built from one connection string and open and close them around
 * their own work. Settings updates only change something once MakeSettingsRecordIfNotExists has
 * inserted that user's row, because they are plain UPDATEs keyed on userId. The short codes such
 * as "dbm233" passed as p_codePos only label the place a failure message came from.
 */
using QuaneLio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using static EldaVia.BasketForm;

namespace EldaVia
{
    /// <summary>
    /// Every member is static except SetForeignKeysOn, which needs an instance to be called.
    /// </summary>
    internal class DbManage
    {
        public static string exeDir = Program.StartupFolder;
        public static string dbFile = Program.DatabaseFile;
        /// <summary>
        /// Built once when the type is first initialized, so a later change to Program.DatabaseFile
        /// does not reach this string or the two connections made from it; Version=3 selects the
        /// SQLite 3 file format.
        /// </summary>
        public static string dbConnString = "Data Source=" + Program.DatabaseFile + ";Version=3;";

        /// <summary>
        /// Both connections are created here but not opened; the methods below open them on demand
        /// and close them again, and GetIdentity and ResetRowid use the lookup one so their queries
        /// do not depend on the main connection's state.
        /// </summary>
        public static SQLiteConnection cnMainConnection = new SQLiteConnection(dbConnString);
        public static SQLiteConnection cnLookupConnection = new SQLiteConnection(dbConnString);
        /// <summary>
        /// Shared by every TableExists call and AllTablesExist, so it holds only the command made
        /// by the most recent of those calls.
        /// </summary>
        private static SQLiteCommand lookupCommand;

        /// <summary>
        /// Closes the main connection first and then the lookup one, and returns false as soon as
        /// either stays open after Close, leaving the lookup connection untouched if the main one
        /// failed; null or already closed connections count as success.
        /// </summary>
        public static bool CloseAllConnections()
        {
            if (cnMainConnection != null)
            {
                if (cnMainConnection.State == ConnectionState.Open)
                {
                    cnMainConnection.Close();

                    if (cnMainConnection.State != ConnectionState.Closed)
                        return false;
                }
            }

            if (cnLookupConnection != null)
            {
                if (cnLookupConnection.State == ConnectionState.Open)
                {
                    cnLookupConnection.Close();

                    if (cnLookupConnection.State != ConnectionState.Closed)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Recreates the main connection if it is null and returns true at once when it is already
        /// open. Only InvalidOperationException is caught and turned into a message and a false
        /// result; any other exception type thrown by Open reaches the caller.
        /// </summary>
        public static bool OpenMainConnection(string p_codePos)
        {
            if (cnMainConnection == null)
                cnMainConnection = new SQLiteConnection(dbConnString);

            if (cnMainConnection.State != ConnectionState.Open)
            {
                try
                {
                    cnMainConnection.Open();

                    if (cnMainConnection.State != ConnectionState.Open)
                    {
                        InfoBox.Display("DB not opened at " + p_codePos);
                        return false;
                    }

                    return true;
                }
                catch (InvalidOperationException ex)
                {
                    InfoBox.Display("Not opened at " + p_codePos +
                            "\n\n" + ex.Message);
                    return false;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// Works like OpenMainConnection but on the object passed in, so a live connection handed
        /// over by the caller is opened in place and a connection that is already open returns true
        /// without reopening.
        /// </summary>
        public static bool OpenConnection(SQLiteConnection p_connection, string p_codePos)
        {
            if (p_connection == null)
                p_connection = new SQLiteConnection(dbConnString);

            if (p_connection.State != ConnectionState.Open)
            {
                try
                {
                    p_connection.Open();

                    if (p_connection.State != ConnectionState.Open)
                    {
                        InfoBox.Display("Not open at" + p_codePos);
                        return false;
                    }
                    else
                        return true;
                }
                catch (InvalidOperationException ex)
                {
                    InfoBox.Display("Not opened at" + p_codePos +
                            "\n\n" + ex.Message);
                    return false;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// A connection that is still open after Close only produces a message and is not thrown as
        /// an error, so callers carry on as if it were closed.
        /// </summary>
        public static void CloseMainConnection(bool p_cleanup, string p_codePos)
        {
            if (cnMainConnection.State != ConnectionState.Closed)
            {
                cnMainConnection.Close();
            }

            if (cnMainConnection.State != ConnectionState.Closed)
                InfoBox.Display("Not closed at " + p_codePos);

            if (p_cleanup) //Release database file
            {
                SQLiteConnection.ClearAllPools();
                // Waiting for pending finalizers makes command and reader objects that were never
                // disposed finish now, so they let go of the file together with the cleared pools.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }

        /// <summary>
        /// Needs a non-null connection because State is read before anything else; unlike
        /// CloseMainConnection, any exception from the pool and GC cleanup is swallowed.
        /// </summary>
        public static void CloseConnection(SQLiteConnection p_connection, bool p_cleanup, string p_codePos)
        {
            if (p_connection.State != ConnectionState.Closed)
            {
                p_connection.Close();
            }

            if (p_connection.State != ConnectionState.Closed)
                InfoBox.Display("Connection not closed at " + p_codePos);


            if (p_cleanup) //Release database file
            {
                try
                {
                    SQLiteConnection.ClearAllPools();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Returns MAX(idColumn), for example 7 when the ids are 1, 4 and 7. It returns 1 when
        /// GetRowCount reports no rows, which it also does after a counting error. It returns -1
        /// when the query fails, when every id is NULL so that Convert.ToInt32 gets DBNull, or when
        /// the maximum does not fit in an int.
        /// </summary>
        public static int GetIdentity(string tableName, string idColumn)
        {
            // Need to use an own connection because this might be called while a reader was open 
            // and those two cannot write in a transaction

            int rowCount = GetRowCount(tableName);
            if (rowCount > 0)
            {
                int identity = -1;
                // Table and column names are joined into the SQL text instead of bound as
                // parameters, so they must be valid identifiers; the table name is wrapped in
                // single quotes.
                var cmdId = new SQLiteCommand("SELECT MAX(" + idColumn + ") FROM '" + tableName + "';", cnLookupConnection);

                try
                {
                    if (cnLookupConnection.State != ConnectionState.Open)
                    {
                        cnLookupConnection.Open();
                    }

                    identity = Convert.ToInt32(cmdId.ExecuteScalar());

                    cmdId.Dispose();
                    if (cnLookupConnection.State != ConnectionState.Closed)
                    {
                        cnLookupConnection.Close();
                    }

                }
                catch (Exception ex)
                {
                    InfoBox.Display(ex.Message, "Error while adding link");
                    identity = -1;
                }
                return identity;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Counts rows with a fresh connection of its own, separate from the two static ones, so an
        /// open reader or state on those connections does not affect it. Any error, including a
        /// missing table, gives 0, which callers cannot tell apart from an empty table.
        /// </summary>
        public static int GetRowCount(string p_table)
        {
            var cn = new SQLiteConnection(dbConnString);

            try
            {
                // The boolean result is not checked; if opening failed, ExecuteScalar throws on
                // the closed connection and the catch block returns 0.
                OpenConnection(cn, "dbm90");

                int rows = 0;
                var cmdCount = new SQLiteCommand(cn)
                {
                    CommandText = "SELECT COUNT(*) FROM " + p_table
                };

                rows = Convert.ToInt32(cmdCount.ExecuteScalar());
                cmdCount.Dispose();

                CloseConnection(cn, true, "dbm143");

                return rows;
            }
            catch (Exception ex)
            {
                Note.Display("Error dbm147 " + ex.Message, 3000, Note.ColorRed);
                return 0;
            }
            finally
            {
                // Runs on both paths. After a successful count the connection is already closed,
                // so CloseConnection's state check skips Close and only the pool and GC cleanup
                // run again.
                CloseConnection(cn, true, "dbm143");
            }
        }

        /// <summary>
        /// Counts rows in a table of any database file given by path, using a throwaway connection
        /// that the using block disposes after the finally block has closed it; errors give 0 as in
        /// the other overload.
        /// </summary>
        public static int GetRowCount(string p_dbPath, string p_table)
        {

            
            using (var cn = new SQLiteConnection("Data Source=" + p_dbPath + ";Version=3;Database='count'"))
            {
            
                try
                {
                    if (cn.State != ConnectionState.Open)
                    {
                        cn.Open();
                    }

                    var rows = 0;
                    var cmdCount = new SQLiteCommand(cn)
                    {
                        CommandText = "SELECT COUNT(*) FROM " + p_table
                    };

                    rows = Convert.ToInt32(cmdCount.ExecuteScalar());
                    cmdCount.Dispose();

                    cn.Close();

                    return rows;
                }

                catch (Exception ex)
                {
                    Note.Display("Error dbm147 " + ex.Message, 3000, Note.ColorRed);
                    return 0;
                }

                finally
                {
                    CloseConnection(cn, true, "dbm143");
                }

            } // end using cn
        }

        /// <summary>
        /// Creates only the data folder and an empty database file with no tables. It returns true
        /// without touching anything when the file already exists, and false with a message when
        /// the folder or the file cannot be made.
        /// </summary>
        public static bool CreateDatabase()
        {
            // We need a new db
            if (!Directory.Exists(Program.DataFolder))
                Directory.CreateDirectory(Program.DataFolder);

            // Checked again after CreateDirectory, so a folder that still does not exist ends the
            // method with false before any attempt to create the file.
            if (!Directory.Exists(Program.DataFolder))
            {
                InfoBox.Display("Cannot create the database folder");
                return false;
            }

            if (!File.Exists(Program.DatabaseFile))
            {
                try
                {
                    SQLiteConnection.CreateFile(Program.DatabaseFile);
                    return true;
                }
                catch
                {
                    InfoBox.Display("Cannot create the database", "Error creating file");
                    return false;
                }

            }
            else
                return true;
        }

        /// <summary>
        /// The returned list holds only the message about a file that could not be created, so it
        /// is empty after a normal run even when the SQL batch failed, because that failure is only
        /// shown. Every statement uses IF NOT EXISTS, so existing tables keep their data and their
        /// old columns; a column that appears here but is missing from an existing table is added
        /// only by CheckColumnExistsOrAdd.
        /// </summary>
        public static List<string> CreateAllTables()
        {
            List<string> infos = new List<string>();

            if (!File.Exists(Program.DatabaseFile))
                if (!CreateDatabase())
                {
                    infos.Add("The database file cannot be created");
                    InfoBox.Display("The database file cannot be created, Do you have the permission to create files?", "Cannot create file (Error dbm89)");
                    return infos;
                }

            string sql;

            // The UNIQUE pair with ON CONFLICT IGNORE makes a repeated link and tag pair insert
            // nothing and raise no error.
            sql = "CREATE TABLE IF NOT EXISTS [linkzXtags] (" +
                    "[linkId] INTEGER, " +
                    "[tagId] INTEGER, " +
                    "UNIQUE([linkId], [tagId]) ON CONFLICT IGNORE);";

            // tagName is unique under NOCASE with IGNORE, so after "Work" exists an insert of
            // "work" is dropped silently and both names map to the same tag.
            sql += "CREATE TABLE IF NOT EXISTS [tags] (" +
                    "[tagId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL ON CONFLICT IGNORE UNIQUE, " +
                    "[tagId2] INTEGER NOT NULL DEFAULT 0, " +
                    "[tagName] VARCHAR NOT NULL UNIQUE ON CONFLICT IGNORE COLLATE NOCASE, " +
                    "[selected] BOOLEAN DEFAULT 0);";

            // Has no key or uniqueness constraint; every column falls back to its default when a
            // row is inserted without values.
            sql += "CREATE TABLE IF NOT EXISTS [ribbonSettings]( " +
                    "[ribbonLinkStyle] INT DEFAULT 1, " +
                    "[showRibbon] BOOLEAN DEFAULT 0, " +
                    "[verticalRibbon] BOOLEAN DEFAULT 0, " +
                    "[maxLinks] INT DEFAULT 15, " +
                    "[showLinkTitle] BOOLEAN DEFAULT 1, [linkFontSize] INT DEFAULT 10, [linkIconSize] INT DEFAULT 32, " +
                    "[keepRibbonOnTop] BOOLEAN DEFAULT 0, sortBy INT DEFAULT 0, " +
                    "[ribbonBackColor] CHAR( 9 ) DEFAULT '#445566' );";

            sql += "CREATE TABLE IF NOT EXISTS [browsers] (\r\n" +
                    "  [browserId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE ON CONFLICT IGNORE DEFAULT 1, \r\n" +
                    "  [browserName] VARCHAR NOT NULL DEFAULT '', \r\n" +
                    "  [filePath] VARCHAR NOT NULL DEFAULT '');";

            // name is UNIQUE without an ON CONFLICT clause, so a second plain INSERT with an
            // existing name fails instead of being ignored.
            sql += "CREATE TABLE IF NOT EXISTS [itemMetrics] ([name] VARCHAR NOT NULL UNIQUE DEFAULT '', [left] INT NOT NULL DEFAULT 20, [top] INT NOT NULL DEFAULT 200, [width] INT NOT NULL DEFAULT 100, [height] INT NOT NULL DEFAULT 100, [topmost] BOOL NOT NULL DEFAULT 0, [inTaskbar] BOOL NOT NULL DEFAULT 0, [gridProps] VARCHAR NOT NULL DEFAULT '');";

            // The UNIQUE pair (targetPath, arguments) with IGNORE drops a link whose target and
            // arguments already exist. targetPath uses NOCASE, so targets that differ only in
            // letter case also count as duplicates. SQLite treats NULLs as distinct in UNIQUE, so
            // rows whose arguments are NULL rather than the default '' never collide.
            sql += "CREATE TABLE IF NOT EXISTS [linkz] ([linkType] INT DEFAULT 0, " +
                    "[linkId] INTEGER CONSTRAINT [id] PRIMARY KEY ON CONFLICT IGNORE AUTOINCREMENT NOT NULL UNIQUE DEFAULT 1, linkId2 INTEGER NOT NULL DEFAULT 0, " +
                    "[title] VARCHAR NOT NULL DEFAULT '' COLLATE NOCASE, " +
                    "[targetPath] VARCHAR NOT NULL DEFAULT '' COLLATE NOCASE, " +
                    "[arguments] VARCHAR DEFAULT '' COLLATE NOCASE, " +
                    "[textIconProps] VARCHAR  DEFAULT '', " +
                    "[linkIcon] BLOB, " +
                    "[description] VARCHAR NOT NULL DEFAULT '' COLLATE NOCASE, " +
                    "[browserId] INT NOT NULL DEFAULT 0, " +
                    "[addDateTime] VARCHAR NOT NULL DEFAULT '', " +
                    "[openCount] INT NOT NULL DEFAULT 0, " +
                    "[lastOpened] VARCHAR DEFAULT '2024-01-01 00:00:00', " +
                    "[lastEdited] VARCHAR DEFAULT '2024-01-01 00:00:00', " +
                    "[favourite] BOOLEAN NOT NULL DEFAULT 0, " +
                    "[runAsAdmin] BOOLEAN NOT NULL DEFAULT 0, " +
                    "[needsInternet] BOOLEAN NOT NULL DEFAULT 0, " +
                    "[addToToolbar] INT DEFAULT 1, " +
                    "CONSTRAINT [targetAndArguments] UNIQUE([targetPath], [arguments]) ON CONFLICT IGNORE);";


            // userId is UNIQUE with IGNORE, which lets MakeSettingsRecordIfNotExists use INSERT OR
            // IGNORE to create a row at most once per user.
            sql += "CREATE TABLE IF NOT EXISTS [settings] ( " +
                "[rowid] INT DEFAULT 0, " +
                "[userId] INTEGER NOT NULL UNIQUE ON CONFLICT IGNORE DEFAULT 0, " +
                "[firstStart] BOOLEAN DEFAULT 1, " +
                "[currentBuild] VARCHAR NOT NULL DEFAULT '2000-01-01 00:00:00', " +
                "[startAtLogin] BOOLEAN NOT NULL DEFAULT 1, " +
                " [topmost] BOOLEAN NOT NULL DEFAULT 0, " +
                "[checkInternetState] BOOLEAN DEFAULT 1, " +
                " [showInternetState] BOOLEAN DEFAULT 1, " +
                "[linkListOrder] INT NOT NULL UNIQUE DEFAULT 0, " +
                "[linkListSortDirection] BOOLEAN DEFAULT 0, " +
                "[showTips] BOOLEAN NOT NULL DEFAULT 1, " +
                "[basketSize] INT NOT NULL DEFAULT 48, " +
                "[editAddedLink] BOOLEAN NOT NULL DEFAULT 0, " +
                "[lastIconDir] VARCHAR DEFAULT '', " +
                "[lastImportDir] VARCHAR DEFAULT '', " +
                "[dgvWidthTitle] INT DEFAULT 150, " +
                "[dgvWidthDescription] INT DEFAULT 150, " +
                "[dgvWidthUrl] INT DEFAULT 150, " +
                " [dgvWidthOpenCount] INT DEFAULT 50, " +
                "[dgvWidthLastOpened] INT DEFAULT 120, " +
                "[dgvWidthAddDateTime] INT DEFAULT 120, " +
                "[sounds] BOOLEAN DEFAULT 1, " +
                "[keepSearchOpen] BOOLEAN DEFAULT 0, " +
                "[searchTagsAny] INT DEFAULT 0, [favouritesFirst] BOOLEAN NOT NULL DEFAULT 0, " +
                "[keepSearchFilter] INT DEFAULT 0, " +
                "[searchFilter] VARCHAR DEFAULT '', " +
                "[advancedSearchList] BOOLEAN DEFAULT 0, " +
                "[searchPageId] INT DEFAULT 0, " +
                "[backupDir] VARCHAR DEFAULT '', " +
                "[backupWarning] INT DEFAULT 0, " +
                "[lastBackup] VARCHAR DEFAULT '', " +
                "[tagRequired] BOOLEAN DEFAULT 0, " +
                "[autoClearTextFilter] BOOLEAN DEFAULT 0, " +
                "[scanDesktop] BOOLEAN DEFAULT 1, " +
                "[silentAdd] BOOLEAN DEFAULT 1);";

            // The whole batch goes to SQLite in one ExecuteNonQuery, and the statements run one
            // after another, so an error in one table definition stops the statements that follow
            // it.
            OpenMainConnection("dbm233");

            var command = new SQLiteCommand(sql, cnMainConnection);
            try
            {
                command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (Exception ex)
            {
                // The message includes the full SQL batch, so the failing definition can be found
                // from the text that is shown.
                InfoBox.Display(ex.Message + "\n\n" + sql, "dbm241");
            }
            finally
            {
                CloseMainConnection(true, "dbm244");
            }
            return infos;
        }

        /// <summary>
        /// Checks six tables and returns false on the first one missing; linkzXtags is not among
        /// them. TableExists is called with false so that all six checks reuse the main connection
        /// opened just above.
        /// </summary>
        public static bool AllTablesExist()
        {
            lookupCommand = new SQLiteCommand(cnMainConnection);
            OpenMainConnection("dbm256");

            if (!TableExists("settings", false))
                return false;
            else if (!TableExists("ribbonSettings", false))
                return false;
            else if (!TableExists("linkz", false))
                return false;
            else if (!TableExists("tags", false))
                return false;
            else if (!TableExists("browsers", false))
                return false;
            else if (!TableExists("itemMetrics", false))
                return false;


            CloseMainConnection(false, "dbm269");
            return true;
        }

        /// <summary>
        /// Inserts only userId, so every other column takes its default. The result is true both
        /// when a row was added and when one already existed and the insert was ignored, and false
        /// only when an exception was caught.
        /// </summary>
        public static bool MakeSettingsRecordIfNotExists(int p_userId)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand(cnMainConnection);
                command.Parameters.AddWithValue("@userId", p_userId);

                OpenMainConnection("dbm251");
                command.CommandText = "INSERT OR IGNORE INTO settings (userId) VALUES (@userId);";
                command.ExecuteNonQuery();
                command.Dispose();
                return true;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                InfoBox.Display("Id not found", ex.Source + ": dbm217");
            }
            catch
            {
                InfoBox.Display("Error creating settings", "dbm220");
            }
            finally
            {
                CloseMainConnection(true, "dbm266");
            }

            return false;
        }

        /// <summary>
        /// The value is sent as its ToString() text, or "" for null, and SQLite's column affinity
        /// converts it back where it can; for example UpdateSettingValue("basketSize", 64, 1) sends
        /// "64" and an INT column stores 64. The column name is joined into the SQL text, so it
        /// must be a real column of settings. The result is true even when no row has that userId.
        /// </summary>
        public static bool UpdateSettingValue(string p_columnName, object p_value, int p_userId)
        {
            var retVal = true;
            try
            {
                SQLiteCommand command = new SQLiteCommand(cnMainConnection);

                command.Parameters.AddWithValue("@value", p_value == null ? "" : p_value.ToString());
                command.Parameters.AddWithValue("@userId", p_userId);
                command.CommandText = "UPDATE settings SET " + p_columnName + " = @value WHERE userId = @userId;";

                OpenMainConnection("dbm285");
                command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (Exception ex)
            {
                ExMessage.Show("Cannot update the program settings", "dbm248", ex);
                retVal = false;
            }
            finally
            {
                CloseMainConnection(true, "dbm298");
            }

            return retVal;
        }

        /// <summary>
        /// There is no try block here, so an exception from opening or executing reaches the
        /// caller. The int userId is joined into the text and can only produce digits and a minus
        /// sign.
        /// </summary>
        public static void UpdateSyncStatus(int p_userId, int p_status)
        {
            SQLiteCommand command = new SQLiteCommand(cnMainConnection);
            command.Parameters.AddWithValue("@syncStatus", p_status);
            command.CommandText = "UPDATE settings SET syncStatus = @syncStatus WHERE userId = " + p_userId + ";";

            OpenMainConnection("dbm310");
            command.ExecuteNonQuery();
            command.Dispose();
            CloseMainConnection(true, "dbm314");
        }

        /// <summary>
        /// Returns null for null input, for anything that is not a byte[] (such as DBNull from an
        /// empty BLOB column), and for bytes that do not decode as an image.
        /// </summary>
        public static Bitmap MakeBitmapFromBlob(object p_blob)
        {
            if (p_blob is null)
                return null;

            if (p_blob.GetType() != typeof(byte[]))
                return null;

            var blob = p_blob as byte[];
            if (blob == null || blob.GetType() != typeof(byte[]))
                return null;

            try
            {
                using (MemoryStream memoryStream = new MemoryStream(blob))
                using (Bitmap streamBitmap = new Bitmap(memoryStream))
                {
                    // A Bitmap made from a stream needs that stream for as long as it lives;
                    // copying it here lets the using blocks dispose both the stream and the first
                    // bitmap before the copy is returned.
                    return new Bitmap(streamBitmap);   // a copy that doesn't need the stream
                }
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Encodes the bitmap in the given format and returns the bytes. Encoding errors and a null
        /// bitmap raise exceptions to the caller.
        /// </summary>
        public static byte[] MakeBlobFromBitmap(Bitmap p_bitmap, ImageFormat p_format)
        {
            // https://csharp.hotexamples.com/de/examples/-/MemoryStream/ToArray/php-memorystream-toarray-method-examples.html
            MemoryStream stm = new MemoryStream();
            p_bitmap.Save(stm, p_format);

            byte[] blob = new byte[stm.Length];
            stm.Position = 0;  // Move cursor back to the beginning of the stream so it can be read
            stm.Read(blob, 0, (int)stm.Length);
            // ToArray copies the whole buffer no matter where Position is, so the result is the
            // complete encoded image.
            byte[] fileContents = stm.ToArray();

            stm.Dispose(); // Release streams memory, to allow it to be re-used
            return fileContents;
        }

        /// <summary>
        /// Returns (true, text with both sizes) when VACUUM changed the file size, for example
        /// "from 1,048,576 to 819,200 B." with the current culture's group separator, and (false,
        /// "Database is OK") when the size did not change. A caught DataException leaves (false,
        /// "") and shows an empty message if p_notify is set. A SQLiteException is not a
        /// DataException, so it passes to the caller after the finally block closes the connection.
        /// </summary>
        public static (bool, string) VacuumDb(bool p_notify)
        {
            string txt = "";
            bool modified = false;
            string dbFilePath = Program.DatabaseFile;

            long lenBeforeVacuum = General.fileSize(dbFilePath);
            long lenAfterVacuum = 0;

            try
            {
                OpenMainConnection("dbm401");

                var command = new SQLiteCommand("VACUUM", cnMainConnection);
                command.ExecuteNonQuery();
                command.Dispose();

                lenAfterVacuum = General.fileSize(dbFilePath);

                if (lenAfterVacuum != lenBeforeVacuum)
                {
                    txt = "Database is OK.\n\nDatabase file size from " +
                            string.Format("{0:n0}", lenBeforeVacuum) + " to " +
                            string.Format("{0:n0}", lenAfterVacuum) + " B.";
                    modified = true;
                }
                else
                {
                    txt = "Database is OK";
                    modified = false;
                }
            }
            catch (DataException ex)
            {
                InfoBox.Display("database could not be checked: " + ex.Message);
            }
            finally
            {
                CloseMainConnection(true, "dbm425");
            }

            if (p_notify)
                InfoBox.Display(txt, "");

            return (modified, txt);
        }

        /// <summary>
        /// Leaves the borrowed connection open or closed, as it was found. A missing table or a
        /// null connection gives false.
        /// </summary>
        public static bool ColumnExists(string tableName, string columnName, SQLiteConnection p_connection)
        {
            // https://www.aspsnippets.com/Articles/C-Check-if-Table-and-Column-exists-in-SQLite-database-using-SQLiteCommand.aspx

            if (p_connection == null)
            {
                Note.Display("No database connection", 3000);
                return false;
            }

            bool columnExists = false;
            bool opened = false;

            if (!TableExists(tableName, p_connection))
            {
                columnExists = false;
                return columnExists;
            }

            SQLiteCommand cmd = new SQLiteCommand("PRAGMA table_info(" + tableName + ")", p_connection);

            if (p_connection.State != ConnectionState.Open)
            {
                opened = false;
                p_connection.Open();//Open...
            }
            else
                opened = true;

            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Field 1 of each table_info row is the column name. Equals compares it ordinally
                // and case-sensitively, so "Title" does not match a column stored as "title".
                object name = reader.GetValue(1);
                if (columnName.Equals(name))
                {
                    columnExists = true;
                    break;
                }
            }

            if (!opened)
                p_connection.Close();//and close

            return columnExists;
        }

        /// <summary>
        /// With p_handleConnection set to false, the caller must already have the main connection
        /// open, because the command is run on it without opening it. With true, the connection is
        /// opened and then closed again without the pool and GC cleanup.
        /// </summary>
        public static bool TableExists(string p_tableName, bool p_handleConnection)
        {
            string sql = @"SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @tableName;";

            if (p_handleConnection)
                OpenMainConnection("dbm233");

            lookupCommand = new SQLiteCommand(cnMainConnection);
            lookupCommand.CommandText = sql;
            lookupCommand.Parameters.AddWithValue("@tableName", p_tableName);

            // count(*) comes back as a long, which is why the value is unboxed as long. The name
            // match uses binary collation, so it is case-sensitive.
            bool found = ((long)lookupCommand.ExecuteScalar() > 0);
            lookupCommand.Dispose();

            if (p_handleConnection)
                CloseMainConnection(false, "dbm240");

            return found;
        }

        /// <summary>
        /// Runs the same lookup on any connection and restores its open or closed state afterwards;
        /// opened records whether it was already open.
        /// </summary>
        public static bool TableExists(string p_tableName, SQLiteConnection p_connection)
        {
            bool opened = false;

            string sql = @"SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @tableName;";

            lookupCommand = new SQLiteCommand(p_connection);
            lookupCommand.CommandText = sql;
            lookupCommand.Parameters.AddWithValue("@tableName", p_tableName);

            if (p_connection.State != ConnectionState.Open)
            {
                opened = false;
                p_connection.Open();//Open...
            }
            else
                opened = true;

            bool found = ((long)lookupCommand.ExecuteScalar() > 0);
            lookupCommand.Dispose();

            if (!opened)
            {
                p_connection.Close();//and close
            }

            return found;
        }

        public static void CheckColumnExistsOrAdd(DbColumn p_column, bool p_addColumn)
        {
            CheckColumnExistsOrAdd(p_column.TableName, p_column.ColumnName, p_column.DdlString, p_addColumn);
        }

        /// <summary>
        /// Both TableExists(…, false) and the count query run on the main connection without
        /// opening it, so the caller must open it first. Nothing happens when the table is missing
        /// or the column is present. For example ("linkz", "sortKey", "INT DEFAULT 0", true) on a
        /// linkz table without sortKey runs "ALTER TABLE linkz ADD COLUMN sortKey INT DEFAULT 0;".
        /// The connection is left open afterwards.
        /// </summary>
        public static void CheckColumnExistsOrAdd(string p_tableName, string p_columnName, string p_columnDefinitionString, bool p_addColumn)
        {
            int count = 0;

            if (!TableExists(p_tableName, false))
                return;

            var cmd = new SQLiteCommand("SELECT COUNT(*) AS CNTREC FROM pragma_table_info( @tableName ) WHERE name = @columnName;", cnMainConnection);
            cmd.Parameters.AddWithValue("@tableName", p_tableName);
            cmd.Parameters.AddWithValue("@columnName", p_columnName);
            count = Convert.ToInt32(cmd.ExecuteScalar());
            cmd.Dispose();

            string sql = "";
            // Non-short-circuit & on two bools gives the same result as &&, since both sides are
            // plain values.
            if (count == 0 & p_addColumn)
            {
                try
                {
                    sql = "ALTER TABLE " + p_tableName.Trim() + " ADD COLUMN " + p_columnName.Trim() + " " + p_columnDefinitionString.Trim() + ";";
                    var cmdAdd = new SQLiteCommand(sql, cnMainConnection);
                    OpenMainConnection("dbm553");
                    cmdAdd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    InfoBox.Display(sql + "\n\n" + ex.ToString(), "dbm648");
                    // Rethrows after the message, so a failed ALTER TABLE also reaches the caller.
                    throw;
                }
            }


        }

        /// <summary>
        /// Sets the table's AUTOINCREMENT counter to 0. SQLite then hands out the larger of the
        /// counter and the current max rowid, plus 1, so an emptied table starts again at 1 while a
        /// table that still has rows continues after its highest id. The result is true only when
        /// exactly one sqlite_sequence row was updated, and false when the table has no entry there
        /// or the query throws.
        /// </summary>
        public static bool ResetRowid(string p_tableName)
        {

            if (p_tableName == null || p_tableName == string.Empty)
                return false;

            try
            {
                var reseedCommand = new SQLiteCommand("UPDATE SQLITE_SEQUENCE SET SEQ = 0 WHERE NAME = @tableName", cnLookupConnection);
                reseedCommand.Parameters.AddWithValue("@tableName", p_tableName);

                if (cnLookupConnection.State != ConnectionState.Open)
                {
                    cnLookupConnection.Open();
                }

                int resultInt = reseedCommand.ExecuteNonQuery();

                if (cnLookupConnection.State != ConnectionState.Closed)
                {
                    cnLookupConnection.Close();
                }

                return (resultInt == 1);
            }
            catch
            {
                return false;
            }
        }

        public bool SetForeignKeysOn(SQLiteConnection p_connection)
        {
            bool value = false;

            using (var cmd = new SQLiteCommand("PRAGMA foreign_keys = ON;", p_connection))
            {
                cmd.ExecuteNonQuery();
            }

            using (var cmd = new SQLiteCommand("PRAGMA foreign_keys;", p_connection))
            {
                object result = cmd.ExecuteScalar();
                if (result != null)
                {
                    value = Convert.ToBoolean(result);
                }
            }

            return value;
        }

        /// <summary>
        /// Attaches the source file to the target connection as "sourcedb", copies the rows with
        /// INSERT OR IGNORE … SELECT, and detaches it again. The two column lists are matched by
        /// position. The return value is the number of rows actually inserted, so rows skipped by a
        /// target UNIQUE … ON CONFLICT IGNORE, such as duplicate targetPath and arguments in linkz,
        /// are not counted. All SQL runs on p_targetConnection, which stays open;
        /// p_sourceConnection is only opened here and closed at the end.
        /// </summary>
        public static int AppendDbTableToThisDb(SQLiteConnection p_sourceConnection, SQLiteConnection p_targetConnection, string p_sourceDbPath, string p_sourceTableName, string p_targetTableName, string p_sourceColumnList, string p_targetColumnList, string p_exceptionTxt)
        {
            if (p_sourceConnection != null)
                if (p_sourceConnection.State != ConnectionState.Open)
                    p_sourceConnection.Open();

            if (p_targetConnection != null)
                if (p_targetConnection.State != ConnectionState.Open)
                    p_targetConnection.Open();

            string sqlAttachDb = "ATTACH DATABASE @sourceDbPath as 'sourcedb'";
            // The table names and column lists are joined into the SQL text, so they must be valid
            // identifiers and expressions for the two databases.
            string sqlCopyTable = "INSERT OR IGNORE INTO " + p_targetTableName + " (" + p_targetColumnList + ") SELECT " + p_sourceColumnList + " FROM sourcedb." + p_sourceTableName + ";";
            string sqlDetachDb = "DETACH DATABASE sourcedb;";

            var cmd = new SQLiteCommand();
            cmd.Connection = p_targetConnection;
            cmd.CommandText = sqlAttachDb;
            cmd.Parameters.AddWithValue("@sourceDbPath", p_sourceDbPath);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SQLiteException ex)
            {
                ExMessage.Show("Error attaching table: " + p_exceptionTxt, "dbm755", ex);
            }
            catch (Exception ex)
            {
                ExMessage.Show("Error attaching table: " + p_exceptionTxt, "dbm759", ex);
            }


            int rowCount = 0;
            cmd.CommandText = sqlCopyTable;

            // Runs even when attaching failed; the INSERT then fails because sourcedb is unknown,
            // the error is shown, and 0 is returned.
            try
            {
                rowCount = cmd.ExecuteNonQuery();
                cmd.CommandText = sqlDetachDb;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ExMessage.Show("Error attaching database: " + p_exceptionTxt, "dbm776", ex);
            }
            finally
            {
                p_sourceConnection?.Close();
            }

            return rowCount;
        }


    } // end Class
}
