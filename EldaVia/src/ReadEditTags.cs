/*
 * Reads tags and link–tag pairs from the SQLite database and stores each tag's selected flag.
 * ReadTagsFromDatabaseToList loads all tags or only those not used by any link, ordered by name
 * without regard to case, and stores the result in the static TagsList as well as returning it.
 * ReadTagIdsOfLink lists the tag ids linked to one link. UpdateTagSelectedState writes a single
 * tag's flag over its own connection. The small helper types hold a tag–link id pair, compare tags
 * by name, and attach a list of links to a tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using QuaneLio;

namespace EldaVia;

/// <summary>
/// Pairs one tag id with one link id.
/// </summary>
public class tagsXlinkz
{
    #region Properties
    public int tagId { get; set; }
    public int linkId { get; set; }
    #endregion
    // Constructor
    public tagsXlinkz() { }
    public tagsXlinkz(int p_tagId, int p_linkId) { tagId = p_tagId; linkId = p_linkId; }

}   // End of class tagsXlinkz
class ManageTags
{
    static public List<Tag> TagsList { get; set; } = [];
    #region Read Tags Methods
    /// <summary>
    /// With p_onlyUnused true, only tags whose id does not appear in linkzXtags are read. Every tag
    /// gets OldValue and NewValue set to false, and Selected comes straight from the selected
    /// column. On an error the tags built so far are stored and returned.
    /// </summary>
    public static List<Tag>? ReadTagsFromDatabaseToList(bool p_onlyUnused)
    {
        Tag tag = new();
        List<Tag> tagsList = [];

        SQLiteCommand cmdTags = new(DbManage.cnMainConnection)
        {
            CommandText = p_onlyUnused ? "SELECT * FROM tags t WHERE t.tagId NOT IN (SELECT tagId FROM linkzXtags WHERE tagId = t.tagId) ORDER BY tagName COLLATE NOCASE" : "SELECT * FROM tags ORDER BY tagName COLLATE NOCASE",
        };

        SQLiteDataAdapter adTags = new(cmdTags);
        DataTable tableTags = new("tags");

        try
        {
            DbManage.OpenMainConnection("mat39");
            using (cmdTags)
            {
                adTags.Fill(tableTags);
                foreach (DataRow rTag in tableTags.Rows)
                {
                    tag = new Tag
                    {
                        TagId = Convert.ToInt32(rTag["tagId"]),
                        TagName = rTag["tagName"].ToString(),
                        OldValue = false,
                        NewValue = false,
                        Selected = (bool)rTag["selected"]
                    };
                    tagsList.Add(tag);
                }
            }
        }
        catch (Exception ex)
        {
            InfoBox.Display(ex.ToString(), "mat621");
        }
        finally
        {
            DbManage.CloseMainConnection(false, "mat59");
        }
        // Assigns TagsList and returns the same list instance.
        return TagsList = tagsList;
    }   // End of method ReadTagsFromDatabaseToList

    /// <summary>
    /// Returns the ids of all tags linked to p_linkId, or an empty list when there are none or the
    /// query fails.
    /// </summary>
    internal static List<int> ReadTagIdsOfLink(int p_linkId)
    {
        List<int> tagIdList = [];
        try
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Open) { DbManage.cnMainConnection.Open(); }

            SQLiteCommand cmdTags = new()
            {
                Connection = DbManage.cnMainConnection,
                CommandText = "SELECT tagId FROM linkzXtags WHERE linkId == " + p_linkId.ToString() + ";"
            };
            DataTable dt = new("");
            SQLiteDataAdapter ad = new(cmdTags);
            ad.Fill(dt);
            int value;
            foreach (DataRow row in dt.Rows)
            {
                value = Convert.ToInt32(row["tagId"]);
                tagIdList.Add(value);
            }
        }
        catch (Exception ex)
        {
            InfoBox.Display(ex.ToString());
        }
        finally
        {
            if (DbManage.cnMainConnection.State != ConnectionState.Closed) { DbManage.cnMainConnection.Close(); }
        }
        return tagIdList;
    }
    #endregion

    #region Write methods
    /// <summary>
    /// Uses its own connection built from DbManage.dbConnString rather than the shared main
    /// connection; the using declarations dispose both the command and the connection when the
    /// method ends.
    /// </summary>
    public static void UpdateTagSelectedState(int p_tagId, bool p_select)
    {
        using SQLiteConnection cn = new(DbManage.dbConnString);
        using SQLiteCommand cmdUpdateTag = new("UPDATE tags SET selected = " + General.BoolToSqliteBoolean(p_select).ToString() + " WHERE tagId =" + p_tagId.ToString(), cn);

        try
        {
            DbManage.OpenConnection(cn, "mat94");
            cmdUpdateTag.ExecuteNonQuery();
            // Sits inside try, so it is skipped when the update throws; the using declaration
            // still disposes the connection.
            DbManage.CloseConnection(cn, false, "mat96");
        }
        catch (Exception ex)
        {
            InfoBox.Display(ex.ToString(), "Could not clear selected tags (mat109)");
        }
    }
    #endregion
}

#region Classes
public class CaseInsensitiveTagComparer : IComparer<Tag>
{
    /// <summary>
    /// Both tags must be non-null. Names are compared ignoring case with the invariant culture, so
    /// "apple" sorts before "Banana".
    /// </summary>
    public int Compare(Tag? x, Tag? y)
    {
        return string.Compare(x!.TagName, y!.TagName, StringComparison.InvariantCultureIgnoreCase);
    }
}
// Class to add links to Tag class
public class TagPlusLinks : Tag
{
    public List<Link> TagLinks = [];

    public TagPlusLinks() { }

    /// <summary>
    /// Stores the given list itself rather than a copy, so later changes to it show in TagLinks.
    /// </summary>
    public TagPlusLinks(List<Link> p_linksList) { TagLinks = p_linksList; }
}
#endregion Classes
