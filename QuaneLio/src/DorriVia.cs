/*
 * A checked list box that paints checked rows in their own foreground and background colors.
 * OnDrawItem picks either the checked colors or the control's normal colors for each row. It then
 * passes a rebuilt DrawItemEventArgs to the base drawing, and any exception is shown through
 * InfoBox.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using System.ComponentModel;

namespace QuaneLio;

public class DorriVia : CheckedListBox
{
    private Color backColor;
    private Color foreColor;

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Background color when the item is checked")]
    [Category("Appearance")]
    public Color CheckedBackColor
    {
        get;
        set;
    }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Forecolor when the item is checked")]
    [Category("Appearance")]
    public Color CheckedForeColor
    {
        get;
        set;
    }

    public DorriVia()
    {
        // A single click toggles the check box instead of first only selecting the row.
        CheckOnClick = true;
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {    
        try
        {
            // The bounds test keeps GetItemChecked from being called with an index of -1 or past
            // the end.
            if (e.Index >= 0 && e.Index < Items.Count && GetItemChecked(e.Index))
            {
                foreColor = CheckedForeColor;
                backColor = CheckedBackColor;
            }
            else
            {
                foreColor = ForeColor;
                backColor = BackColor;
            }
                
            // Keeps the original graphics, font, bounds, index and state, and replaces only the
            // two colors.
            DrawItemEventArgs newArgs = new DrawItemEventArgs(e.Graphics,e.Font,e.Bounds,e.Index,e.State,foreColor,backColor);
            base.OnDrawItem(newArgs);
        }
        catch (Exception ex)
        {
            InfoBox.Display(ex.ToString());
        }
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        ControlAdded += DorriVia_ControlAdded;
        ResumeLayout(false);
    }

    private void DorriVia_ControlAdded(object sender, ControlEventArgs e)
    {
        // Sounds a 700 Hz tone for 500 ms.
        Console.Beep(700,500);
    }
}
