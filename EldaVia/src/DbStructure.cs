/*
 * Brings the tables of an SQLite database up to the column set the program expects, then stores
 * the new build string. UpdateDbStructure opens the shared DbManage.cnMainConnection and runs
 * UpdateTableColumns for six tables, each with a list from one of the Get…ColumnsDefinitions
 * methods. It then closes the connection, calls the vacuum and writes currentBuild.
 * UpdateTableColumns relies on that connection already being open, because it begins a transaction
 * on it. GetOldAppBuild reads the stored build back, and DbColumn carries the table, column and
 * raw DDL text for each column.
 */
using QuaneLio;
using System.Data.SQLite;

namespace EldaVia
{
    class DbStructure
    {
        /// <summary>
        /// Returns true only when all six table updates and the final UpdateSettingValue call
        /// return true. Any exception shows its text and returns false. The finally block also runs
        /// in that case, so CloseMainConnection is called again.
        /// </summary>
        internal static bool UpdateDbStructure(string p_newAppBuild)
        {

            bool success = false;

            try
            {
                DbManage.OpenMainConnection("dbs28");
                bool columnsAdded = UpdateTableColumns("settings", GetRequiredSettingsColumnsDefinitions("settings"));
                // The compound &= does not short-circuit, so every later table is still processed
                // after one fails; only the combined result records the failure.
                columnsAdded &= UpdateTableColumns("ribbonSettings", GetRequiredRibbonSettingsColumnsDefinitions("ribbonSettings"));
                columnsAdded &= UpdateTableColumns("linkz", GetRequiredLinkzColumnsDefinitions("linkz"));
                columnsAdded &= UpdateTableColumns("tags", GetRequiredTagsColumnsDefinitions("tags"));
                columnsAdded &= UpdateTableColumns("browsers", GetRequiredBrowsersColumnsDefinitions("browsers"));
                columnsAdded &= UpdateTableColumns("itemMetrics", GetRequiredItemMetricsColumnsDefinitions("itemMetrics"));
                DbManage.CloseMainConnection(true, "dbs29");

                // Vacuum database
                DbManage.VacuumDb(false);

                // The && short-circuits, so if any table update returned false, the new build is
                // never written and currentBuild keeps its previous value.
                success = columnsAdded && DbManage.UpdateSettingValue("currentBuild", p_newAppBuild, 0);

            }
            catch (Exception ex)
            {
                InfoBox.Display(ex.ToString(), "dbs38");
                DbManage.CloseMainConnection(true, "dbs40");
                return false;

            }

            finally
            {
                DbManage.CloseMainConnection(true, "dbs43");
            }

            return success;

        }
        /// <summary>
        /// Begins one transaction on the open main connection and passes each column to
        /// DbManage.CheckColumnExistsOrAdd. The result is false if an exception other than a
        /// duplicate-column one occurs, or if beginning or committing the transaction throws.
        /// </summary>
        public static bool UpdateTableColumns(string p_table, List<DbColumn> p_columnList)
        {

            bool success = true;
            SQLiteCommand command = new(DbManage.cnMainConnection);

            try
            {

                SQLiteTransaction scope = DbManage.cnMainConnection.BeginTransaction();


                foreach (DbColumn column in p_columnList)
                {

                    try
                    {
                        DbManage.CheckColumnExistsOrAdd(column, true);
                    }

                    catch (Exception ex)
                    {
                        // The exception text is shown before it is classified, so the user sees a
                        // box even for a duplicate column that is then skipped.
                        InfoBox.Display(ex.ToString(), "dbs68");
                        // The match is on message text. For example, if the column "title" is
                        // already present and the add throws "duplicate column name: title", the
                        // loop moves on to the next column and success stays true.
                        if (ex.Message.Contains("duplicate column name")) { success = true; continue; }
                        // Any other error undoes the columns already added to this table in the
                        // transaction and stops the loop.
                        scope.Rollback();
                        success = false;
                        break;
                    }

                }

                scope.Commit();

            }

            catch (Exception)
            {
                // Catches failures from BeginTransaction or Commit, which sit outside the
                // per-column handler.
                success = false;
            }

            return success;

        }
        /// <summary>
        /// Each Get…ColumnsDefinitions method builds a fresh list on every call, stamping
        /// p_tableName on every entry. The DDL strings are column-definition SQL text, passed on
        /// unchanged.
        /// </summary>
        public static List<DbColumn> GetRequiredLinkzColumnsDefinitions(string p_tableName)
        {
            // lastOpened and lastEdited default to fixed timestamps in the 'yyyy-MM-dd HH:mm:ss'
            // text form that the other date columns here also use.
            return new List<DbColumn>
            {
                new DbColumn(p_tableName, "linkType", "INT NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "linkId", "INTEGER CONSTRAINTid PRIMARY KEY ON CONFLICT IGNORE AUTOINCREMENT NOT NULL UNIQUE DEFAULT 1"),
                new DbColumn(p_tableName, "linkId2", "INTEGER NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "title", "VARCHAR NOT NULL DEFAULT '' COLLATE NOCASE"),
                new DbColumn(p_tableName, "targetPath", "VARCHAR NOT NULL DEFAULT '' COLLATE NOCASE"),
                new DbColumn(p_tableName, "arguments", "VARCHAR NOT NULL DEFAULT '' COLLATE NOCASE"),
                new DbColumn(p_tableName, "textIconProps", "VARCHAR DEFAULT ''"),
                new DbColumn(p_tableName, "linkIcon", "BLOB"),
                new DbColumn(p_tableName, "description", "VARCHAR NOT NULL DEFAULT '' COLLATE NOCASE"),
                new DbColumn(p_tableName, "browserId", "INT NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "addDateTime", "VARCHAR NOT NULL DEFAULT ''"),
                new DbColumn(p_tableName, "openCount", "INT NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "lastOpened", "VARCHAR DEFAULT '2024-01-01 00:00:00'"),
                new DbColumn(p_tableName, "lastEdited", "VARCHAR DEFAULT '2024-01-01 00:00:00'"),
                new DbColumn(p_tableName, "runAsAdmin", "BOOLEAN NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "needsInternet", "BOOLEAN NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "favourite", "BOOLEAN NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "addToToolbar", "INT DEFAULT 1")

            };
        }
        /// <summary>
        /// currentBuild defaults to '2000-01-01 00:00:00', the same string GetOldAppBuild falls
        /// back to, so a missing and a default build read the same.
        /// </summary>
        public static List<DbColumn> GetRequiredSettingsColumnsDefinitions(string p_tableName)
        {
            return new List<DbColumn>
            {

                new DbColumn(p_tableName, "userId", "INTEGER NOT NULL UNIQUE ON CONFLICT FAIL DEFAULT 0"),
                new DbColumn(p_tableName, "firstStart", "BOOLEAN DEFAULT 1"),
                new DbColumn(p_tableName, "startAtLogin", "BOOLEAN NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "topmost", "BOOLEAN NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "checkInternetState", "BOOLEAN DEFAULT 1"),
                new DbColumn(p_tableName, "showInternetState", "BOOLEAN DEFAULT 1"),
                new DbColumn(p_tableName, "linkListOrder", "INT NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "linkListSortDirection", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "showTips", "BOOLEAN NOT NULL DEFAULT 1"),
                new DbColumn(p_tableName, "basketSize", "INT NOT NULL DEFAULT 48"),
                new DbColumn(p_tableName, "editAddedLink", "BOOLEAN NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "lastIconDir", "VARCHAR DEFAULT ''"),
                new DbColumn(p_tableName, "lastImportDir", "VARCHAR DEFAULT ''"),
                new DbColumn(p_tableName, "textIconProps", "VARCHAR DEFAULT ''"),
                new DbColumn(p_tableName, "currentBuild", "varchar NOT NULL DEFAULT '2000-01-01 00:00:00'"),
                new DbColumn(p_tableName, "dgvWidthTitle", "INT DEFAULT 150"),
                new DbColumn(p_tableName, "dgvWidthDescription", "INT DEFAULT 150"),
                new DbColumn(p_tableName, "dgvWidthUrl", "INT DEFAULT 150"),
                new DbColumn(p_tableName, "dgvWidthOpenCount", "INT DEFAULT 50"),
                new DbColumn(p_tableName, "dgvWidthLastOpened", "INT DEFAULT 120"),
                new DbColumn(p_tableName, "dgvWidthAddDateTime", "INT DEFAULT 120"),
                new DbColumn(p_tableName, "sounds", "BOOLEAN DEFAULT 1"),
                new DbColumn(p_tableName, "advancedSearchList", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "keepSearchOpen", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "favouritesFirst", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "keepSearchFilter", "INT DEFAULT 0"),
                new DbColumn(p_tableName, "searchTagsAny", "INT DEFAULT 0"),
                new DbColumn(p_tableName, "searchFilter", " VARCHAR DEFAULT ''"),
                new DbColumn(p_tableName, "searchPageId", "INT DEFAULT 0"),
                new DbColumn(p_tableName, "backupDir", "VARCHAR DEFAULT ''"),
                new DbColumn(p_tableName, "backupWarning", "INT DEFAULT 0"),
                new DbColumn(p_tableName, "lastBackup", "VARCHAR DEFAULT ''"),
                new DbColumn(p_tableName, "tagRequired", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "autoClearTextFilter", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "scanDesktop", "BOOLEAN DEFAULT 1"),
                new DbColumn(p_tableName, "silentAdd", "BOOLEAN DEFAULT 1")
            };
        }
        public static List<DbColumn> GetRequiredRibbonSettingsColumnsDefinitions(string p_tableName)
        {
            // Several DDL strings here start with a space. They are kept as written, so whatever
            // builds the SQL must tolerate leading whitespace.
            return new List<DbColumn>
            {

                new DbColumn(p_tableName, "ribbonLinkStyle", "INT DEFAULT 1"),
                new DbColumn(p_tableName, "showRibbon", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "verticalRibbon", "BOOLEAN DEFAULT 0"),
                new DbColumn(p_tableName, "maxLinks", "INT DEFAULT 15"),
                new DbColumn(p_tableName, "showLinkTitle", "BOOLEAN DEFAULT 1"),
                new DbColumn(p_tableName, "linkFontSize", "INT DEFAULT 10"),
                new DbColumn(p_tableName, "linkIconSize", "INT DEFAULT 32"),
                new DbColumn(p_tableName, "keepRibbonOnTop", " BOOLEAN DEFAULT 1"),
                new DbColumn(p_tableName, "sortBy", " INT DEFAULT 0"),
                new DbColumn(p_tableName, "ribbonBackColor", " CHAR(9) DEFAULT '#445566'")
            };
        }
        /// <summary>
        /// Because filePath is UNIQUE ON CONFLICT IGNORE, inserting a second browser with an
        /// existing path is dropped silently instead of raising an error.
        /// </summary>
        public static List<DbColumn> GetRequiredBrowsersColumnsDefinitions(string p_tableName)
        {
            return new List<DbColumn>
            {
                new DbColumn(p_tableName, "browserId", "INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE ON CONFLICT IGNORE DEFAULT 1"),
                new DbColumn(p_tableName, "browserName", "VARCHAR NOT NULL DEFAULT ''"),
                new DbColumn(p_tableName, "filePath", "VARCHAR NOT NULL UNIQUE ON CONFLICT IGNORE DEFAULT ''")
            };
        }
        /// <summary>
        /// tagName is unique under NOCASE collation with ON CONFLICT IGNORE. For example, after
        /// "Work" exists, inserting "work" is silently discarded.
        /// </summary>
        public static List<DbColumn> GetRequiredTagsColumnsDefinitions(string p_tableName)
        {
            return new List<DbColumn>
            {
                new DbColumn(p_tableName, "tagId", "INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL ON CONFLICT IGNORE UNIQUE"),
                new DbColumn(p_tableName, "tagId2", "INTEGER NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "tagName", "VARCHAR NOT NULL UNIQUE ON CONFLICT IGNORE COLLATE NOCASE"),
                new DbColumn(p_tableName, "selected", "BOOLEAN DEFAULT 0")
            };
        }
        /// <summary>
        /// Window or control geometry defaults are left 20, top 200, width 100 and height 100, with
        /// name unique per row.
        /// </summary>
        public static List<DbColumn> GetRequiredItemMetricsColumnsDefinitions(string p_tableName)
        {
            return new List<DbColumn>
            {
                new DbColumn(p_tableName, "name", "VARCHAR NOT NULL UNIQUE DEFAULT ''"),
                new DbColumn(p_tableName, "left", "INT NOT NULL DEFAULT 20"),
                new DbColumn(p_tableName, "top", "INT NOT NULL DEFAULT 200"),
                new DbColumn(p_tableName, "width", "INT NOT NULL DEFAULT 100"),
                new DbColumn(p_tableName, "height", "INT NOT NULL DEFAULT 100"),
                new DbColumn(p_tableName, "topmost", "BOOL NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "inTaskbar", "BOOL NOT NULL DEFAULT 0"),
                new DbColumn(p_tableName, "gridProps", "VARCHAR NOT NULL DEFAULT ''")
            };
        }
        /// <summary>
        /// Returns the build string stored for userId 0, or '2000-01-01 00:00:00' when none can be
        /// read. The connection is closed in every path.
        /// </summary>
        internal static string GetOldAppBuild()
        {

            string oldAppBuild = "";

            try
            {

                // The command is created before the connection is opened. If OpenMainConnection
                // returns false, the query is skipped and oldAppBuild stays empty.
                SQLiteCommand cmd = new(DbManage.cnMainConnection) { CommandText = "SELECT currentBuild FROM settings WHERE userId = 0;" };

                if (DbManage.OpenMainConnection("dbs123"))
                {
                    // When no row has userId = 0, ExecuteScalar returns null and the cast yields
                    // null. A stored NULL comes back as DBNull, which makes this cast throw, so
                    // the catch branch supplies the default.
                    oldAppBuild = (string)cmd.ExecuteScalar();
                }
                cmd.Dispose();

                // Empty or null both map to the default; for example, a missing settings row ends
                // here as '2000-01-01 00:00:00'.
                if (string.IsNullOrEmpty(oldAppBuild)) oldAppBuild = "2000-01-01 00:00:00";

            }

            catch (Exception ex)
            {
                ExMessage.Show("Cannot read program build", "dbs132", ex);
                oldAppBuild = "2000-01-01 00:00:00";
            }

            finally { DbManage.CloseMainConnection(true, "dbs139"); }

            return oldAppBuild;

        }
        /// <summary>
        /// These static fields are set once, when the class is first used, from Program's values at
        /// that moment. For example, a DatabaseFile of "links.db" gives "Data
        /// Source=links.db;Version=3;".
        /// </summary>
        public static string exeDir = Program.StartupFolder;
        public static string dbFile = Program.DatabaseFile;
        public static string dbConnString = "Data Source=" + Program.DatabaseFile + ";Version=3;";
    }
    /// <summary>
    /// DbColumn is a plain holder describing one column to ensure. The constructor copies the three
    /// strings without validation, so null or empty values pass through.
    /// </summary>
    public class DbColumn
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string DdlString { get; set; }
        public DbColumn(string p_tableName, string p_columnName, string p_DdlString)
        {
            TableName = p_tableName;
            ColumnName = p_columnName;
            DdlString = p_DdlString;
        }
    }

}
