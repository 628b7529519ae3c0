/*
 * Lists twelve named text styles, numbered 0 to 11 in the order written.
 */
using System.Windows.Forms;

namespace QuaneLio
{
    public enum RichTextboxStylesForPhoton
    {
        /// <summary>
        /// Value 0, so an unset field of this enum type holds Bodytext.
        /// </summary>
        Bodytext,
        Heading1,
        Heading2,
        Heading3,
        Label,
        Big,
        Photo1Header,
        Photo2Header,
        Photo1Info,
        Photo2Info,
        InfoHeader,
        Attention
    }
}
