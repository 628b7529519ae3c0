/*
 * Holds the display text, numeric id and checked state of one list entry. ToString returns the
 * text, so a list control shows it, and CompareTo orders entries by text alone.
 */
using System;

namespace QuaneLio;

public class CheckedListBoxItem : IComparable<CheckedListBoxItem>
{
    public bool Checked { get; set; }
    public string ItemText { get; set; }
    public int ItemId { get; set; }

    public CheckedListBoxItem()
    {
        // Starts the text as empty rather than null, so ToString and CompareTo have a string to
        // use.
        ItemText = "";
    }

    public CheckedListBoxItem(string p_itemText, int p_itemId)
    {
        ItemText = p_itemText;
        ItemId = p_itemId;
    }

    public CheckedListBoxItem(string p_itemText, int p_itemId, bool p_itemIsChecked)
    {
        ItemText = p_itemText;
        ItemId = p_itemId;
        Checked = p_itemIsChecked;
    }

    public override string ToString()
    {
        return ItemText;
    }

    public int CompareTo(CheckedListBoxItem s) {
        // Uses culture-sensitive string comparison. The id and checked state play no part in the
        // order, and s must not be null.
        return string.Compare(ItemText, s.ItemText); 
    }
}
