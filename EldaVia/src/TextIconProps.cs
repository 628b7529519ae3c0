/*
 * Describes how a text icon is drawn and converts those settings to and from one '%'-separated
 * string of ten fields. Serialization writes the fields in a fixed order that deserialization
 * reads back by position, so both must change together. A null or empty string yields preset
 * values, and strings too short to parse keep the defaults.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EldaVia;

public class TextIconProps
{
    public IconStyles Style
    {
        get; set;
    } = IconStyles.Square;
    public int CornerRadius
    {
        get; set;
    } = 5;
    public Color BackgroundColor { get; set; } = Color.Blue;
    public Color BorderColor { get; set; } = Color.DarkBlue;
    public Color TextColor { get; set; } = Color.White;
    public Font TextFont { get; set; } = new(FontFamily.GenericSansSerif, RibbonSettings.LinkIconSize / 4);
    public decimal TextFontSize { get => (decimal)TextFont.Size; set => TextFont = new(TextFont.FontFamily, (float)value, TextFont.Style); }
    public string IconText { get; set; } = GetDefaultText();
    public int TextOffsetX { get; set; }
    public int TextOffsetY { get; set; }
    public int BorderWidth { get; set; } = 0;

    /// <summary>
    /// Uses the title of the link being edited, or empty text when there is none.
    /// </summary>
    public static string GetDefaultText() { return EditLink.CurrentLinkTitle != null ? EditLink.CurrentLinkTitle : ""; }

    public static TextIconProps DeserializeTextIconProps(string p_dbString)
    {
        TextIconProps result = new();
        if (string.IsNullOrEmpty(p_dbString))
        {
            result.BackgroundColor = Color.Blue;
            result.BorderColor = Color.Yellow;
            result.BorderWidth = 0;
            result.CornerRadius = 5;
            result.IconText = GetDefaultText();
            result.Style = IconStyles.Square;
            result.TextColor = Color.White;
            result.TextFont = new Font(FontFamily.GenericSansSerif, 14f);
            result.TextOffsetX = 0;
            result.TextOffsetY = 0;
        }
        // An empty string splits into one field, so it stops at the length check and keeps the
        // presets above.
        if (p_dbString != null)
        {
            var properties = p_dbString.Split('%');
            // Strings with fewer than eight fields, such as "1%2", leave every property at its
            // default; a non-numeric number field makes Convert.ToInt16 throw to the caller.
            if (properties.Length >= 8)   // we have more than the default props so parse them and set them
            {
                result.Style = (IconStyles)Convert.ToInt16(properties[0]);
                result.CornerRadius = Convert.ToInt16(properties[1]);
                result.BackgroundColor = General.makeColorFromHTML(properties[2], Color.Blue);
                result.TextColor = General.makeColorFromHTML(properties[3], Color.White);
                result.TextFont = MakeFontFromString(properties[4]);
                result.IconText = properties[5];
                result.TextOffsetX = Convert.ToInt16(properties[6]);
                result.TextOffsetY = Convert.ToInt16(properties[7]);
                // Only ten-field strings carry a border; eight-field strings keep the default
                // border colour and width.
                if (properties.Length >= 10)
                {
                    result.BorderColor = General.makeColorFromHTML(properties[8], Color.Blue);
                    result.BorderWidth = Convert.ToInt16(properties[9]);
                }
            }
        };
        return result;
    }

    public static string SerializeTextIconProps(TextIconProps p_props)
    {
        var result = "";
        result +=
            Convert.ToInt16(p_props.Style).ToString() + "%" +
            (p_props.CornerRadius).ToString() + "%" +
            General.makeHtmlFromColor(p_props.BackgroundColor, false) + "%" +
            General.makeHtmlFromColor(p_props.TextColor, false) + "%" +
            General.FontToString(p_props.TextFont) + "%" +
            p_props.IconText.Replace("%", "") + "%" +
            p_props.TextOffsetX.ToString() + "%" +
            p_props.TextOffsetY.ToString() + "%" +
            General.makeHtmlFromColor(p_props.BorderColor, false) + "%" +
            p_props.BorderWidth.ToString();
        return result;
    }

    /// <summary>
    /// Parses "name:size:style"; "Microsoft Sans Serif:18.00:0" gives an 18-point style-0 font, and
    /// "18,00" becomes "18.00" before the invariant-culture parse.
    /// </summary>
    public static Font MakeFontFromString(string p_string)
    {
        var parts = p_string.Split(':');
        return new Font(parts[0], float.Parse(parts[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture), (FontStyle)int.Parse(parts[2]));
    }
    public static string DefaultTextIconProperties(string p_iconProps)
    {
        // For "Home" this yields a blue square icon with white 18-point text and a zero-width
        // yellow border.
        return "0%5%#0000FF%#FFFFFF%Microsoft Sans Serif:18.00:0%" + p_iconProps.Replace("%", "") + "%0%0%#FFFF00%0";
    }
}
