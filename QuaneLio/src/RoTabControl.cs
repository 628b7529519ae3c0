using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneLio;

[Browsable(true)]
[EditorBrowsable(EditorBrowsableState.Always)]
public class RoTabControl : TabControl
{

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Back color of the label")]
    [Category("Appearance")]
    public Color LabelBackColor { get; set; } = Color.White;
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Back color of the selected label")]
    [Category("Appearance")]
    public Color LabelBackColorSelected { get; set; } = Color.White;
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Text color for the selected label")]
    [Category("Appearance")]
    public Color LabelForeColor { get; set; } = Color.Black;

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("List of tablabel colors")]
    [Category("Appearance")]
    public List<Color> TabLabelBackgroundColors { get; set; } = [];


    Brush labelBackgroundBrush;
    Rectangle labelRect;
    Rectangle imageRect;
    Rectangle textRect;
    SizeF labelTextSize;

    int labelImageHspace;
    int labelImageVspace;
    int labelImageSquareSize;
    public RoTabControl()
    {
        SizeMode = TabSizeMode.Fixed; // Tab sizes don't adjust to labels
        DrawMode = TabDrawMode.OwnerDrawFixed; // The labels are drawn by tabPage_DrawItem
        DrawItem += tabPage_DrawItem; // Draw control + image
    }

    string currentText = "";

    public void tabPage_DrawItem(object sender, DrawItemEventArgs e)
    {
        while (TabLabelBackgroundColors.Count <= e.Index)
        {
            TabLabelBackgroundColors.Add(LabelBackColor);
        }

        try
        {
            // Is this tabpage selected ?
            if (SelectedIndex == e.Index)
            {
                labelBackgroundBrush =
                    new SolidBrush(LabelBackColorSelected);
            }
            else
            {
                labelBackgroundBrush =
                new SolidBrush(TabLabelBackgroundColors[e.Index]);
            }
            labelRect = new Rectangle(
            e.Bounds.X + 2,
            e.Bounds.Y + 2,
            e.Bounds.Width - 4,
            e.Bounds.Height - 4);
            e.Graphics.FillRectangle(labelBackgroundBrush, labelRect);
            labelBackgroundBrush.Dispose();

            // Show name and image
            bool hasText = TabPages[e.Index].Text != string.Empty;
            bool hasImage = TabPages[e.Index].ImageIndex > -1;

            if (hasText)
            {
                currentText = TabPages[e.Index].Text;
                labelTextSize = TextRenderer.MeasureText(currentText, e.Font);

                // Center the text, leave space for image below
                if (hasImage)
                {
                    textRect = new Rectangle(
                        labelRect.X + ((labelRect.Width - (int)labelTextSize.Width) / 2),
                        (labelRect.Y + labelRect.Height) - (int)labelTextSize.Height,
                        (int)labelTextSize.Width,
                        (int)labelTextSize.Height);
                }
                else
                {
                    // center the x and y
                    textRect = new Rectangle(
                        labelRect.X + ((labelRect.Width - (int)labelTextSize.Width) / 2),
                        labelRect.Y + ((labelRect.Height - (int)labelTextSize.Height) / 2),
                        (int)labelTextSize.Width, (int)labelTextSize.Height);
                }
                // calculate the maximum size of a square for the image to fit in
                labelImageHspace = e.Bounds.Width;
                labelImageVspace = labelRect.Height - textRect.Height;
                labelImageSquareSize = Math.Min(
                    labelImageHspace,
                    labelImageVspace);
                // center the image horizontal and on the empty space vertical
                imageRect = new Rectangle(
                    labelRect.X + (labelRect.Width - labelImageSquareSize) / 2,
                    labelRect.Y + (textRect.Y - labelRect.Y - labelImageSquareSize) / 2,
                    labelImageSquareSize,
                    labelImageSquareSize);
            }
            else if (hasImage)
            {
                // no text, use entire rectangle
                labelImageHspace = e.Bounds.Width;
                labelImageVspace = e.Bounds.Height;
                labelImageSquareSize = Math.Min(
                    labelImageHspace,
                    labelImageVspace);
                imageRect = new Rectangle(
                    labelRect.X + (labelRect.Width - labelImageSquareSize) / 2,
                    labelRect.Y,
                    labelImageSquareSize,
                    labelImageSquareSize);
            }
            if (hasImage)
            {
                using Bitmap listImage = (Bitmap)ImageList.Images[TabPages[e.Index].ImageIndex];
                using Bitmap imageOverlay = ScaleBitmapToRectProportionally(
                    listImage,
                    labelImageSquareSize - 2,
                    labelImageSquareSize - 2);
                e.Graphics.DrawImage(
                imageOverlay,
                imageRect);
            }
            if (hasText)
            {
                TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.NoPadding;
                TextRenderer.DrawText(
                    dc: e.Graphics,
                    text: currentText,
                    font: e.Font,
                    bounds: textRect,
                    foreColor: this.LabelForeColor,
                    flags: flags);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }

    }

    private Bitmap ScaleBitmapToRectProportionally(Bitmap? p_originalBitmap, int p_width, int p_height)
    {
        // No bitmap: return an empty one of the requested size
        if (p_originalBitmap == null)
        {
            Bitmap bm = new(p_width, p_height);
            return bm;
        }

        int l_width;
        int l_height;

        // Calculate the coefficient between height and width of the original
        // BitMap :
        decimal ratioOriginalHW = (decimal)p_originalBitmap.Width / p_originalBitmap.Height;

        // Calculate the coefficient between Width and height of the rectangle
        decimal ratiotailleImageHW = (decimal)p_width / p_height;

        // If the coefficient of the original BitMap is bigger than
        //the coefficient of the rectangle :
        if (ratioOriginalHW > ratiotailleImageHW)
        {
            //So the new BitMap will have the width of the rectangle
            l_width = p_width;
            // And its height will be calcualted to conserve the coefficient to its
            // original BitMap
            // After the simplification :
            l_height = (int)(p_width / ratioOriginalHW);
        }
        else
        {
            // If not, the new BitMap will have the height of the rectangle
            l_height = p_height;
            // And its width will be calculated to conserve the coefficient to
            // its original BitMap
            // After the simplification :
            l_width = (int)(p_height * ratioOriginalHW);
        }


        // Return the new BitMap :
        return new Bitmap(p_originalBitmap, new Size(l_width, l_height));
    }
}
