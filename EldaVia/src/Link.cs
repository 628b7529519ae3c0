/*
 * Holds the data for one launchable entry as a WinForms UserControl: its target path and
 * arguments, icon, browser choice, open statistics, flags, and a LinkType that marks it as a
 * program or web link, a directory or a parent directory. Instances are built empty for the
 * designer, copied from another Link, or filled from stored values through the long constructor.
 * LinkPlusTags extends it with the list of tags attached to the entry.
 */
using System.ComponentModel;

namespace EldaVia
{
    public class Link : UserControl
    {
        #region PROPERTIES
        public ToolTip toolTipLink;
        #endregion

        public bool Selected { get; set; } = false;
        public bool Reachable { get; set; } = false;
        public int LinkId { get; set; }
        public int TagId { get; set; }
        public string Title { get; set; }
        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public Bitmap LinkIcon { get; set; }
        /// <summary>
        /// Each read allocates a new Bitmap that the caller then owns: a 48x48 LinkIcon gives a
        /// scaled 16x16 copy, and a null LinkIcon gives a blank 16x16 image.
        /// </summary>
        public Bitmap LinkIcon16 { get => LinkIcon == null ? new Bitmap(16, 16) : new Bitmap(LinkIcon, 16, 16); }
        public Bitmap LinkIcon24 { get => LinkIcon == null ? new Bitmap(24, 24) : new Bitmap(LinkIcon, 24, 24); }
        public Bitmap LinkIcon32 { get => LinkIcon == null ? new Bitmap(32, 32) : new Bitmap(LinkIcon, 32, 32); }
        public string Description { get; set; }
        public string TextIconProps { get; set; }
        public int BrowserId { get; set; } //  -1: not defined, 0: default, 1: Edge, 2: google chrome, 3: Firefox, 4: Opera
        public int OpenCount { get; set; } = 0;
        public string LastOpened { get; set; }
        public string LastEdited { get; set; }
        public string AddDateTime { get; set; }
        public bool Favourite { get; set; } = false;
        public bool RunAsAdmin { get; set; } = false;
        public bool NeedsInternet { get; set; } = false;
        public int AddToToolbar { get; set; } = 0;
        public int LinkType { get; set; } = 0; // > 0: Program or web link, 0: Dir, -1: Parent dir

        #region CONSTRUCTORS
        public Link() { toolTipLink = new ToolTip(); } // for designer

        /// <summary>
        /// On null input it returns before anything is set, so toolTipLink stays null and every
        /// property keeps its default. Selected and Reachable are not copied and start false.
        /// LinkIcon is copied by reference, so both Links share one Bitmap.
        /// </summary>
        public Link(Link p_link)
        {
            if (p_link == null) return;
            toolTipLink = new ToolTip();
            LinkId = p_link.LinkId;
            TagId = p_link.TagId;
            Title = p_link.Title;
            TargetPath = p_link.TargetPath;
            Arguments = p_link.Arguments;
            LinkIcon = p_link.LinkIcon;
            Description = p_link.Description;
            BrowserId = p_link.BrowserId;
            OpenCount = p_link.OpenCount;
            LastOpened = p_link.LastOpened;
            LastEdited = p_link.LastEdited;
            AddDateTime = p_link.AddDateTime;
            TextIconProps = p_link.TextIconProps;
            Favourite = p_link.Favourite;
            RunAsAdmin = p_link.RunAsAdmin;
            NeedsInternet = p_link.NeedsInternet;
            AddToToolbar = p_link.AddToToolbar;
            LinkType = p_link.LinkType;
        }

        /// <summary>
        /// TagId is always reset to 0, and LinkType is not a parameter, so it keeps its default of
        /// 0, which its own comment maps to a directory.
        /// </summary>
        public Link(int p_linkId, string p_title, string p_description, string p_targetPath, string p_arguments, Bitmap? p_icon,
            int p_browserId, int p_openCount, string p_lastOpened, string p_lastEdited, string p_addDateTime, string p_textIconProps,
            bool p_favourite, bool p_runAsAdmin, bool p_needsInternet, int p_addToToolbar)
        {
            LinkId = p_linkId;
            TagId = 0;
            Title = p_title;
            TargetPath = p_targetPath;
            Arguments = p_arguments;
            LinkIcon = p_icon;
            Description = p_description;
            BrowserId = p_browserId;
            OpenCount = p_openCount;
            LastOpened = p_lastOpened;
            LastEdited = p_lastEdited;
            AddDateTime = p_addDateTime;
            TextIconProps = p_textIconProps;
            Favourite = p_favourite;
            RunAsAdmin = p_runAsAdmin;
            NeedsInternet = p_needsInternet;
            AddToToolbar = p_addToToolbar;
        }
        #endregion
        /// <summary>
        /// Puts the tooltip in the components container with a 300 ms automatic delay and gives the
        /// control a fixed single border at 148x148.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTipLink = new ToolTip(components);
            SuspendLayout();
            // toolTipLink
            toolTipLink.AutomaticDelay = 300;
            BorderStyle = BorderStyle.FixedSingle;
            Name = "Link";
            Size = new Size(148, 148);
        }

        private IContainer components;
    }
    public class LinkPlusTags : Link
    {
        public List<Tag> LinkTags = new List<Tag>();

        public LinkPlusTags() : base() { }

        /// <summary>
        /// The implicit base() call still creates the tooltip. The caller's list is stored as is,
        /// not copied, so later changes to it show up in LinkTags.
        /// </summary>
        public LinkPlusTags(List<Tag> p_tagsList)
        {
            LinkTags = p_tagsList;
        }
    }
}
