/*
 * Exercises the search window's tag handling against the shared database. Each test makes links
 * whose titles carry a fresh GUID token and filters the window to that token, so links from other
 * tests stay out of the results. It then tags, checks, merges, removes, deletes or renames tags
 * and asserts on the shown links, the tag list and what the database reads back. Where a test
 * checks tags, it unchecks them before closing the window.
 */
using static EldaVia.Tests.SearchTests;

namespace EldaVia.Tests;

public class TagTests
{
    /// <summary>Three links whose titles hold the token, shown alone in the search window</summary>
    private static (SearchForm, Link, Link, Link) FormWithThreeLinks(string p_token)
    {
        // The three titles differ only in their first letter, and each path is made unique by the
        // letter and the token.
        Link a = AddLink(3, "A " + p_token, "/tmp/a" + p_token, ""), b = AddLink(3, "B " + p_token, "/tmp/b" + p_token, "");
        Link c = AddLink(3, "C " + p_token, "/tmp/c" + p_token, "");
        SearchForm form = OpenForm();
        form.txbFilter.Text = p_token;
        return (form, a, b, c);
    }

    /// <summary>Check or uncheck the tag in the search window's tag list, as a click does</summary>
    private static void Check(SearchForm p_form, Tag p_tag, bool p_checked) =>
        p_form.lstTags.SetItemChecked(p_form.lstTags.Items.Cast<CheckedListBoxItem>().ToList().FindIndex(i => i.ItemId == p_tag.TagId), p_checked);

    [Fact]
    public void Tagging_two_links_and_checking_that_tag_shows_those_two()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        Link namesake = AddLink(3, "A " + token, "/tmp/a2" + token, "");   // shares a's title, stays untagged
        (SearchForm form, Link a, Link b, Link c) = FormWithThreeLinks(token);

        Tag tag = form.NewTag("tag " + token);
        Check(form, tag, true);
        // TagLinks returns how many links got the tag: two here, since c is not passed.
        Assert.Equal(2, form.TagLinks([a, b]));
        Assert.Equal(new[] { a.Title, b.Title }, Titles(form.ShownLinks(), token));
        // The checked state is stored with the tag, so reading the tags back from the database
        // shows it as Selected.
        Assert.True(ManageTags.ReadTagsFromDatabaseToList(false).Single(t => t.TagId == tag.TagId).Selected);

        Check(form, tag, false);
        // With the tag unchecked and only untagged links asked for, the token's untagged links are
        // namesake and c, because a and b now carry the tag.
        form.chkWithoutTags.Checked = true;
        Assert.Equal(new[] { namesake.Title, c.Title }, Titles(form.ShownLinks(), token));
        form.Close();
    }

    [Fact]
    public void Checked_tags_filter_by_all_of_them_or_by_any_as_the_setting_says()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        (SearchForm form, Link a, Link b, Link c) = FormWithThreeLinks(token);
        Tag ab = form.NewTag("ab " + token), bc = form.NewTag("bc " + token);
        // ab covers a and b and bc covers b and c, so the two tags overlap only at b.
        ManageLinks.AssignTagsToLinkzInDb(ab.TagId, [a.LinkId, b.LinkId]);
        ManageLinks.AssignTagsToLinkzInDb(bc.TagId, [b.LinkId, c.LinkId]);
        bool any = form.chkTagsAny.Checked;

        form.chkTagsAny.Checked = false;
        Check(form, ab, true);
        Check(form, bc, true);
        // In all-of-them mode, b is the only link holding both checked tags.
        Assert.Equal(new[] { b.Title }, Titles(form.ShownLinks(), token));
        form.chkTagsAny.Checked = true;
        // In any mode, every one of the three links holds at least one checked tag.
        Assert.Equal(new[] { a.Title, b.Title, c.Title }, Titles(form.ShownLinks(), token));

        // The setting and the checks are put back because, as the first test shows, a tag's
        // Selected state persists in the database.
        form.chkTagsAny.Checked = any;
        Check(form, ab, false);
        Check(form, bc, false);
        form.Close();
    }

    [Fact]
    public void Merge_moves_the_links_to_the_other_tag_and_removes_the_merged_one()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        (SearchForm form, Link a, Link b, Link c) = FormWithThreeLinks(token);
        Tag from = form.NewTag("from " + token), into = form.NewTag("into " + token);
        ManageLinks.AssignTagsToLinkzInDb(from.TagId, [a.LinkId, b.LinkId]);
        ManageLinks.AssignTagsToLinkzInDb(into.TagId, [c.LinkId]);

        // c already has into, and the merge adds a and b to it; the ids are sorted before the
        // comparison.
        form.MergeTag(from, into);
        Assert.Equal(new[] { a.LinkId, b.LinkId, c.LinkId }, ManageLinks.ReadLinkIdsWithTag(into.TagId).OrderBy(id => id));
        Assert.Empty(ManageLinks.ReadLinkIdsWithTag(from.TagId));
        Assert.DoesNotContain(ManageTags.ReadTagsFromDatabaseToList(false), t => t.TagId == from.TagId);
        // The merged tag must also be gone from the window's tag list, not only from the database.
        Assert.DoesNotContain(form.lstTags.Items.Cast<CheckedListBoxItem>(), i => i.ItemId == from.TagId);
        form.Close();
    }

    [Fact]
    public void Remove_from_all_links_keeps_the_tag_and_delete_removes_the_tag_and_its_link_rows()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        (SearchForm form, Link a, Link b, Link c) = FormWithThreeLinks(token);
        Tag kept = form.NewTag("kept " + token), deleted = form.NewTag("deleted " + token);
        ManageLinks.AssignTagsToLinkzInDb(kept.TagId, [a.LinkId, b.LinkId]);
        ManageLinks.AssignTagsToLinkzInDb(deleted.TagId, [b.LinkId, c.LinkId]);

        // Removing a tag from all links empties its link rows but keeps its row in tags.
        form.RemoveTagFromAllLinks(kept);
        Assert.Empty(ManageLinks.ReadLinkIdsWithTag(kept.TagId));
        Assert.Contains(ManageTags.ReadTagsFromDatabaseToList(false), t => t.TagId == kept.TagId);

        // b holds both tags; deleting this one removes its link rows, its tags row and its list
        // item.
        form.DeleteTag(deleted);
        Assert.Empty(ManageLinks.ReadLinkIdsWithTag(deleted.TagId));
        Assert.DoesNotContain(ManageTags.ReadTagsFromDatabaseToList(false), t => t.TagId == deleted.TagId);
        Assert.DoesNotContain(form.lstTags.Items.Cast<CheckedListBoxItem>(), i => i.ItemId == deleted.TagId);
        form.Close();
    }

    [Fact]
    public void An_empty_or_duplicate_tag_name_adds_nothing_and_a_rename_to_one_changes_nothing()
    {
        AppStart.Ensure();
        string token = Guid.NewGuid().ToString("N");
        SearchForm form = OpenForm();
        Tag tag = form.NewTag("name " + token), other = form.NewTag("other " + token);
        // The count is taken after both tags exist, so none of the attempts below may change it.
        int count = DbManage.GetRowCount("tags");

        Assert.Null(form.NewTag(""));
        Assert.Null(form.NewTag("   "));
        // A name that differs only in case returns the existing tag instead of adding a row.
        Assert.Equal(tag.TagId, form.NewTag("NAME " + token).TagId);
        Assert.Equal(count, DbManage.GetRowCount("tags"));

        // An empty name and a case variant of the other tag's name are both refused, leaving the
        // first name in place.
        form.RenameTag(tag, "");
        form.RenameTag(tag, "Other " + token);
        Assert.Equal("name " + token, ManageTags.TagsList.Single(t => t.TagId == tag.TagId).TagName);
        form.RenameTag(tag, "renamed " + token);
        Assert.Equal("renamed " + token, ManageTags.TagsList.Single(t => t.TagId == tag.TagId).TagName);
        form.Close();
    }
}
