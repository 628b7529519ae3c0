namespace QuaneLio
{
    internal class ListItem
    {
        #region Properties
        public bool ItemChecked { get; set; }
        public string ItemText { get; set; }
        public int ItemId { get; set; }
        public object ItemTag { get; set; }

        #endregion
        internal ListItem(bool p_checked, string p_text, int p_id, object p_tag)
        {
            ItemChecked = p_checked;
            ItemText = p_text;
            ItemId = p_id;
            ItemTag = p_tag;
        }

    }
}
