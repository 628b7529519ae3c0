/*
 * Holds a tag's id and name, an old and a new boolean value and a selection flag, with a
 * case-insensitive name comparison.
 */
using QuaneLio;
using SkiaSharp;

namespace EldaVia;

public class Tag
{
    public Tag()
    {
    }

    public Tag(Tag p_tag)
    {
        TagId = p_tag.TagId;
        TagName = p_tag.TagName;
        OldValue = p_tag.OldValue;
        NewValue = p_tag.NewValue;
        Selected = p_tag.Selected;
    }

    public Tag(int p_tagId, string p_tagName)
    {
        TagId = p_tagId;
        TagName = p_tagName;
        OldValue = false;
        NewValue = false;
        Selected = false;
    }
    public Tag(int p_tagId, string p_tagName, bool p_oldValue, bool p_newValue)
    {
        TagId = p_tagId;
        TagName = p_tagName;
        OldValue = p_oldValue;
        NewValue = p_newValue;
        Selected = false;
    }
    public Tag(int p_tagId, string p_tagName, bool p_oldValue, bool p_newValue, bool p_selected)
    {
        TagId = p_tagId;
        TagName = p_tagName;
        OldValue = p_oldValue;
        NewValue = p_newValue;
        Selected = p_selected;
    }

    public int TagId { get; set; }
    public string TagName
    {
        get; set;
    }

    /// <summary>
    /// Lower-cased on every read, so it follows later TagName changes and needs TagName to be
    /// non-null.
    /// </summary>
    public string LowerTagName { get => TagName.ToLower(); }

    public bool OldValue
    {
        get; set;
    } = false;

    public bool NewValue
    {
        get; set;
    } = false;

    public bool Selected
    {
        get; set;
    } = false;

    /// <summary>
    /// Orders by lower-cased name, so "Beta" sorts after "alpha"; a null x sorts first even against
    /// a null y, and a null y alone sorts last.
    /// </summary>
    public int CompareTo(Tag x, Tag y)
    {
        if(x == null) return -1;
        if(y == null) return 1;
        return x.TagName.ToLower().CompareTo(y.TagName.ToLower());
    }
}
