/*
 * Shows a message and title in a modal InfoWindow with the given alignment, returning once closed.
 */
using QuaneLio;
using System.Drawing;
using Point = System.Drawing.Point;

namespace EldaVia;
internal class ShowInfo
{
    public static void Display(string p_message, string p_title, StringAlignment p_align)
    {
        new InfoWindow(p_message,p_title,p_align).ShowDialog();
    }
}
