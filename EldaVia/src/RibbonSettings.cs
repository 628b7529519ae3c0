/*
 * Loads, creates and saves link-bar settings that are stored one row per link style in the
 * ribbonSettings table, and keeps each style's values in its own nested static class. The outer
 * class's static fields act as a shared staging area. ReadRibbonSettingsFromDb fills them from the
 * row for a style, and FillRibbonSettings then copies them into the nested class for styles 1 to
 * 4. UpdateRibbonSettingsInDb copies the other way, from the nested class into the staging fields,
 * before writing them back. A missing row is inserted by MakeRibbonSettingsRecordIfNotExists and
 * then read again.
 */
using QuaneLio;
using System;
using System.Drawing;
using System.Text;

namespace EldaVia
{
    internal class RibbonSettings
    {
        #region internal static variables
        /// <summary>
        /// Staging copy of one style's settings, shared by every method here; it holds the values
        /// of whichever style was most recently read or updated, not of any fixed style.
        /// </summary>
        internal static int RibbonLinkStyle;
        internal static bool ShowRibbon;
        internal static bool VerticalRibbon;
        internal static int MaxLinksInRibbon;
        internal static bool ShowLinkTitles;
        internal static int LinkFontSize;
        internal static int LinkIconSize;
        internal static bool KeepRibbonOnTop;
        internal static int SortBy;
        internal static Color RibbonBackColor;

        #endregion


        /// <summary>
        /// Reads the row for p_style into the staging fields and, on success, copies them into the
        /// matching nested class. Returns false if the read throws or if a missing row could not be
        /// created.
        /// </summary>
        public static bool ReadRibbonSettingsFromDb(int p_style)
        {
            bool retVal = false;

            try
            {
                // The command is bound to the shared main connection before that connection is
                // opened; the command and the reader are disposed when the try block is left.
                using var cmd = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
                DbManage.OpenMainConnection("rib32");
                // p_style is an int, so the concatenated SQL holds only a number, for example
                // "ribbonLinkStyle = 2".
                cmd.CommandText = "SELECT * FROM ribbonSettings WHERE ribbonLinkStyle = " + p_style.ToString() + ";";
                using var dr = cmd.ExecuteReader();

                // HasRows is false when no row for this style exists yet, which sends control to
                // the insert branch.
                if (dr.HasRows)
                {
                    // If several rows share the style, each one overwrites the fields and the last
                    // row read wins.
                    while (dr.Read())
                    {
                        RibbonLinkStyle = dr.GetInt32("ribbonLinkStyle");
                        ShowRibbon = dr.GetBoolean("showRibbon");
                        VerticalRibbon = dr.GetBoolean("VerticalRibbon");
                        MaxLinksInRibbon = dr.GetInt32("maxLinks");
                        ShowLinkTitles = dr.GetBoolean("showLinkTitle");
                        LinkFontSize = dr.GetInt32("linkFontSize");
                        LinkIconSize = dr.GetInt32("linkIconSize");
                        KeepRibbonOnTop = dr.GetBoolean("keepRibbonOnTop");
                        SortBy = dr.GetInt32("sortBy");
                        RibbonBackColor = General.makeColorFromHTML(dr.GetString("ribbonBackColor"), Color.Blue);
                    }
                    retVal = true;
                }
                else
                {
                    // The reader is closed before the insert and the re-read, which both use the
                    // same main connection.
                    dr.Close();
                    if (MakeRibbonSettingsRecordIfNotExists(p_style))
                    {
                        // After a successful insert the method calls itself again. That nested
                        // call finds the new row, fills the nested class and closes the
                        // connection, and the outer call's fill then repeats with the same values.
                        retVal = ReadRibbonSettingsFromDb(p_style);
                    }
                    else
                        retVal = false;
                }
            }
            catch (Exception ex)
            {
                // Reports any error here, including exceptions from the insert other than the two
                // types it catches itself, and yields false.
                InfoBox.Display("Cannot read program settings\n" + ex.ToString(), "set128", ex.ToString());
                retVal = false;
            }
            finally
            {
                // Runs on every path, including after the nested call, which has already closed
                // the connection once.
                DbManage.CloseMainConnection(p_cleanup: true, "ris59");
            }

            // The fill happens only on success and after the connection is closed, so a failed
            // read leaves the nested class with its earlier or default values.
            if (retVal) FillRibbonSettings(p_style);

            return retVal;
        }

        /// <summary>
        /// Copies the staging fields into the nested class for p_style. RibbonLinkStyle is set to
        /// the style number itself rather than taken from the staging field, and any style other
        /// than 1 to 4 falls to default and changes nothing.
        /// </summary>
        public static void FillRibbonSettings(int p_style)
        {
            switch (p_style)
            {
                case 1:
                    RibbonSettingsPrograms.RibbonLinkStyle = 1;
                    RibbonSettingsPrograms.ShowRibbon = ShowRibbon;
                    RibbonSettingsPrograms.VerticalRibbon = VerticalRibbon;
                    RibbonSettingsPrograms.MaxLinksInRibbon = MaxLinksInRibbon;
                    RibbonSettingsPrograms.ShowLinkTitles = ShowLinkTitles;
                    RibbonSettingsPrograms.LinkIconSize = LinkIconSize;
                    RibbonSettingsPrograms.KeepRibbonOnTop = KeepRibbonOnTop;
                    RibbonSettingsPrograms.RibbonBackColor = RibbonBackColor;
                    RibbonSettingsPrograms.LinkFontSize = LinkFontSize;
                    RibbonSettingsPrograms.SortBy = SortBy;
                    break;
                case 2:
                    RibbonSettingsWebPages.RibbonLinkStyle = 2;
                    RibbonSettingsWebPages.ShowRibbon = ShowRibbon;
                    RibbonSettingsWebPages.VerticalRibbon = VerticalRibbon;
                    RibbonSettingsWebPages.MaxLinksInRibbon = MaxLinksInRibbon;
                    RibbonSettingsWebPages.ShowLinkTitles = ShowLinkTitles;
                    RibbonSettingsWebPages.LinkIconSize = LinkIconSize;
                    RibbonSettingsWebPages.KeepRibbonOnTop = KeepRibbonOnTop;
                    RibbonSettingsWebPages.RibbonBackColor = RibbonBackColor;
                    RibbonSettingsWebPages.LinkFontSize = LinkFontSize;
                    RibbonSettingsWebPages.SortBy = SortBy;
                    break;
                case 3:
                    RibbonSettingsDocuments.RibbonLinkStyle = 3;
                    RibbonSettingsDocuments.ShowRibbon = ShowRibbon;
                    RibbonSettingsDocuments.VerticalRibbon = VerticalRibbon;
                    RibbonSettingsDocuments.MaxLinksInRibbon = MaxLinksInRibbon;
                    RibbonSettingsDocuments.ShowLinkTitles = ShowLinkTitles;
                    RibbonSettingsDocuments.LinkIconSize = LinkIconSize;
                    RibbonSettingsDocuments.KeepRibbonOnTop = KeepRibbonOnTop;
                    RibbonSettingsDocuments.RibbonBackColor = RibbonBackColor;
                    RibbonSettingsDocuments.LinkFontSize = LinkFontSize;
                    RibbonSettingsDocuments.SortBy = SortBy;
                    break;
                case 4:
                    RibbonSettingsFolders.RibbonLinkStyle = 4;
                    RibbonSettingsFolders.ShowRibbon = ShowRibbon;
                    RibbonSettingsFolders.VerticalRibbon = VerticalRibbon;
                    RibbonSettingsFolders.MaxLinksInRibbon = MaxLinksInRibbon;
                    RibbonSettingsFolders.ShowLinkTitles = ShowLinkTitles;
                    RibbonSettingsFolders.LinkIconSize = LinkIconSize;
                    RibbonSettingsFolders.KeepRibbonOnTop = KeepRibbonOnTop;
                    RibbonSettingsFolders.RibbonBackColor = RibbonBackColor;
                    RibbonSettingsFolders.LinkFontSize = LinkFontSize;
                    RibbonSettingsFolders.SortBy = SortBy;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Make options record in database if not exists
        /// </summary>
        public static bool MakeRibbonSettingsRecordIfNotExists(int p_style)
        {
            // Inserts unconditionally, without checking for an existing row;
            // ReadRibbonSettingsFromDb calls it only after its SELECT has found none. Returns true
            // unless one of the two caught exception types is raised.
            bool retVal = true;

            try
            {
                using System.Data.SQLite.SQLiteCommand cmd = new(DbManage.cnMainConnection);
                DbManage.OpenMainConnection("rib80");
                // Only ribbonLinkStyle is given, so every other column of the new row takes the
                // table's own default.
                cmd.CommandText = "INSERT INTO ribbonSettings (ribbonLinkStyle) VALUES (" + p_style.ToString() + ");";
                cmd.ExecuteNonQuery();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                InfoBox.Display("Id not found", ex.Source + ": set158");
                retVal = false;
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                // SQLite errors, such as the table rejecting the insert, show a short red note and
                // return false instead of throwing.
                Note.Display(ex.Message + "  set190", 3000, Note.ColorRed);
                retVal = false;
            }
            finally
            {
                // Exception types other than the two caught above still pass through this cleanup
                // and then propagate to the caller; in ReadRibbonSettingsFromDb the caller reports
                // them and returns false.
                DbManage.CloseMainConnection(p_cleanup: true, "set261");
            }
            return retVal;
        }

        /// <summary>
        /// Update Ribbon Settings in Db
        /// </summary>
        /// <param name="p_style">RibbonLinkStyle</param>
        public static bool UpdateRibbonSettingsInDb(int p_style)
        {

            // The four checks copy the chosen nested class into the staging fields, the reverse of
            // FillRibbonSettings. For a style outside 1 to 4 no check matches, and the staging
            // fields keep whatever they last held. Those leftover values are then written to any
            // row that has that style number.
            if (p_style == 1)
            {
                RibbonLinkStyle = RibbonSettingsPrograms.RibbonLinkStyle;
                ShowRibbon = RibbonSettingsPrograms.ShowRibbon;
                VerticalRibbon = RibbonSettingsPrograms.VerticalRibbon;
                MaxLinksInRibbon = RibbonSettingsPrograms.MaxLinksInRibbon;
                ShowLinkTitles = RibbonSettingsPrograms.ShowLinkTitles;
                LinkFontSize = RibbonSettingsPrograms.LinkFontSize;
                LinkIconSize = RibbonSettingsPrograms.LinkIconSize;
                KeepRibbonOnTop = RibbonSettingsPrograms.KeepRibbonOnTop;
                RibbonBackColor = RibbonSettingsPrograms.RibbonBackColor;
                SortBy = RibbonSettingsPrograms.SortBy;
            }

            if (p_style == 2)
            {
                RibbonLinkStyle = RibbonSettingsWebPages.RibbonLinkStyle;
                ShowRibbon = RibbonSettingsWebPages.ShowRibbon;
                VerticalRibbon = RibbonSettingsWebPages.VerticalRibbon;
                MaxLinksInRibbon = RibbonSettingsWebPages.MaxLinksInRibbon;
                ShowLinkTitles = RibbonSettingsWebPages.ShowLinkTitles;
                LinkFontSize = RibbonSettingsWebPages.LinkFontSize;
                LinkIconSize = RibbonSettingsWebPages.LinkIconSize;
                KeepRibbonOnTop = RibbonSettingsWebPages.KeepRibbonOnTop;
                RibbonBackColor = RibbonSettingsWebPages.RibbonBackColor;
                SortBy = RibbonSettingsWebPages.SortBy;
            }
            if (p_style == 3)
            {
                RibbonLinkStyle = RibbonSettingsDocuments.RibbonLinkStyle;
                ShowRibbon = RibbonSettingsDocuments.ShowRibbon;
                VerticalRibbon = RibbonSettingsDocuments.VerticalRibbon;
                MaxLinksInRibbon = RibbonSettingsDocuments.MaxLinksInRibbon;
                ShowLinkTitles = RibbonSettingsDocuments.ShowLinkTitles;
                LinkFontSize = RibbonSettingsDocuments.LinkFontSize;
                LinkIconSize = RibbonSettingsDocuments.LinkIconSize;
                KeepRibbonOnTop = RibbonSettingsDocuments.KeepRibbonOnTop;
                RibbonBackColor = RibbonSettingsDocuments.RibbonBackColor;
                SortBy = RibbonSettingsDocuments.SortBy;
            }

            if (p_style == 4)
            {
                RibbonLinkStyle = RibbonSettingsFolders.RibbonLinkStyle;
                ShowRibbon = RibbonSettingsFolders.ShowRibbon;
                VerticalRibbon = RibbonSettingsFolders.VerticalRibbon;
                MaxLinksInRibbon = RibbonSettingsFolders.MaxLinksInRibbon;
                ShowLinkTitles = RibbonSettingsFolders.ShowLinkTitles;
                LinkFontSize = RibbonSettingsFolders.LinkFontSize;
                LinkIconSize = RibbonSettingsFolders.LinkIconSize;
                KeepRibbonOnTop = RibbonSettingsFolders.KeepRibbonOnTop;
                RibbonBackColor = RibbonSettingsFolders.RibbonBackColor;
                SortBy = RibbonSettingsFolders.SortBy;
            }


            bool retVal = false;

            try
            {
                // Unlike the other methods, this one opens and closes the main connection directly
                // rather than through DbManage, and only when the connection's state calls for it.
                var cmd = new System.Data.SQLite.SQLiteCommand(DbManage.cnMainConnection);
                // The color is stored as text, and the next read turns that text back into a Color
                // with makeColorFromHTML.
                string sRibbonBackColor = General.makeHtmlFromColor(RibbonBackColor, false);
                cmd.Parameters.AddWithValue("@showRibbon", ShowRibbon);
                cmd.Parameters.AddWithValue("@VerticalRibbon", VerticalRibbon);
                cmd.Parameters.AddWithValue("@maxLinks", MaxLinksInRibbon);
                cmd.Parameters.AddWithValue("@showLinkTitle", ShowLinkTitles);
                cmd.Parameters.AddWithValue("@linkFontSize", LinkFontSize);
                cmd.Parameters.AddWithValue("@linkIconSize", LinkIconSize);
                cmd.Parameters.AddWithValue("@sortBy", SortBy);
                cmd.Parameters.AddWithValue("@keepRibbonOnTop", KeepRibbonOnTop);
                cmd.Parameters.AddWithValue("@ribbonBackColor", sRibbonBackColor);
                // Parameters are added before the connection is opened; they are sent only when
                // the command runs.
                if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Open)
                {
                    DbManage.cnMainConnection.Open();
                }
                // All settings are passed as parameters; only the integer style is concatenated
                // into the WHERE clause. RibbonLinkStyle itself is not written, so the row's key
                // never changes. If no row has this style, nothing is updated and the method still
                // returns true.
                cmd.CommandText = "UPDATE ribbonSettings SET showRibbon = @showRibbon, VerticalRibbon = @VerticalRibbon, maxLinks = @maxLinks, showLinkTitle = @showLinkTitle, linkFontSize = @linkFontSize, linkIconSize = @linkIconSize, sortBy = @sortBy, keepRibbonOnTop = @keepRibbonOnTop, ribbonBackColor = @ribbonBackColor  WHERE ribbonLinkStyle = " + p_style.ToString() + ";";
                cmd.ExecuteNonQuery();
                retVal = true;
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                // SQLite errors and all other exceptions are shown with different messages, and
                // both yield false.
                ExMessage.Show("Cannot update the links bar settings", "rib193", ex);
                retVal = false;
            }
            catch (Exception ex)
            {
                ExMessage.Show("Cannot update the program settings", "set208", ex);
                retVal = false;
            }
            finally
            {
                // The connection is closed on every path unless it is already closed.
                if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Closed)
                { DbManage.cnMainConnection.Close(); }
            }

            return retVal;

        }


        /// <summary>
        /// Values for style 1. These field initializers are the defaults used until a successful
        /// read for style 1 overwrites them, and whatever this class holds is what
        /// UpdateRibbonSettingsInDb writes for style 1.
        /// </summary>
        public static class RibbonSettingsPrograms
        {
            public static int RibbonLinkStyle = 1;
            public static bool ShowRibbon = true;
            public static bool VerticalRibbon = false;
            public static int MaxLinksInRibbon = 15;
            public static bool ShowLinkTitles = true;
            public static int LinkFontSize = 10;
            public static int LinkIconSize = 32;
            public static bool KeepRibbonOnTop = true;
            public static int SortBy = 0;
            public static Color RibbonBackColor = General.makeColorFromHTML("#FF2997FF", Color.DarkGreen);
        }

        /// <summary>
        /// Same layout as the style 1 class, for style 2; only the default color text and the
        /// second Color argument differ.
        /// </summary>
        public static class RibbonSettingsWebPages
        {
            public static int RibbonLinkStyle = 2;
            public static bool ShowRibbon = true;
            public static bool VerticalRibbon = false;
            public static int MaxLinksInRibbon = 15;
            public static bool ShowLinkTitles = true;
            public static int LinkFontSize = 10;
            public static int LinkIconSize = 32;
            public static bool KeepRibbonOnTop = true;
            public static int SortBy = 0;
            public static Color RibbonBackColor = General.makeColorFromHTML("#FF299444", Color.Blue);
        }
        /// <summary>
        /// Style 3 class; its defaults match those of style 4 field for field, except for the style
        /// number.
        /// </summary>
        public static class RibbonSettingsDocuments
        {
            public static int RibbonLinkStyle = 3;
            public static bool ShowRibbon = true;
            public static bool VerticalRibbon = false;
            public static int MaxLinksInRibbon = 15;
            public static bool ShowLinkTitles = true;
            public static int LinkFontSize = 10;
            public static int LinkIconSize = 32;
            public static bool KeepRibbonOnTop = true;
            public static int SortBy = 0;
            public static Color RibbonBackColor = General.makeColorFromHTML("#FF2997F0", Color.DarkGreen);
        }
        /// <summary>
        /// Style 4 class, filled and read by the branches for 4 in FillRibbonSettings and
        /// UpdateRibbonSettingsInDb.
        /// </summary>
        public static class RibbonSettingsFolders
        {
            public static int RibbonLinkStyle = 4;
            public static bool ShowRibbon = true;
            public static bool VerticalRibbon = false;
            public static int MaxLinksInRibbon = 15;
            public static bool ShowLinkTitles = true;
            public static int LinkFontSize = 10;
            public static int LinkIconSize = 32;
            public static bool KeepRibbonOnTop = true;
            public static int SortBy = 0;
            public static Color RibbonBackColor = General.makeColorFromHTML("#FF2997F0", Color.DarkGreen);
        }



    }
}
