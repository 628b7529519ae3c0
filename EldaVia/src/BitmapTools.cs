using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace EldaVia;

internal static class BitmapTools
{
    #region icons from files

    ///-------------------------------------------------------------------
    /// <summary>
    /// Gets the icon that the system associates with a file.
    /// </summary>
    /// <param name="p_path">path of the file</param>
    /// <returns>The icon as a Bitmap, null when there is none</returns>
    ///-------------------------------------------------------------------
    public static Bitmap ExtractIconFromFilePath(string p_path)
    {
        try
        {
            using (Icon _icon = Icon.ExtractAssociatedIcon(p_path))
            {
                if (_icon == null)
                {
                    return null;
                }
                return _icon.ToBitmap();
            }
        }
        catch
        {
            return null;   // no file, a folder, or no icon to be had
        }
    } // end of ExtractIconFromFilePath

    ///-------------------------------------------------------------------
    /// <summary>
    /// True when there is no bitmap or when none of its pixels shows.
    /// </summary>
    ///-------------------------------------------------------------------
    public static bool BitmapIsNullOrEmpty(Bitmap p_bitmap)
    {
        if (p_bitmap == null || p_bitmap.Width == 0 || p_bitmap.Height == 0)
        {
            return true;
        }

        var _rect = new Rectangle(0, 0, p_bitmap.Width, p_bitmap.Height);
        BitmapData _data = p_bitmap.LockBits(_rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        try
        {
            var _row = new byte[p_bitmap.Width * 4];
            for (int y = 0; y < p_bitmap.Height; y++)
            {
                System.Runtime.InteropServices.Marshal.Copy(_data.Scan0 + y * _data.Stride, _row, 0, _row.Length);
                for (int x = 3; x < _row.Length; x += 4)
                {
                    if (_row[x] != 0)   // alpha of a pixel that shows
                    {
                        return false;
                    }
                }
            }
        }
        finally
        {
            p_bitmap.UnlockBits(_data);
        }
        return true;
    } // end of BitmapIsNullOrEmpty

    #endregion icons from files

    #region blobs and strings

    ///-------------------------------------------------------------------
    /// <summary>
    /// Makes a Bitmap from the encoded image bytes kept in the database.
    /// </summary>
    ///-------------------------------------------------------------------
    public static Bitmap MakeBitmapFromBlob(byte[] p_blob)
    {
        using (var _stream = new MemoryStream(p_blob))
        using (Image _image = Image.FromStream(_stream))
        {
            return new Bitmap(_image);   // a copy that doesn't need the stream
        }
    } // end of MakeBitmapFromBlob

    ///-------------------------------------------------------------------
    /// <summary>
    /// Scales a bitmap to p_size x p_size and encodes it for the database.
    /// </summary>
    /// <param name="p_bitmap">the image</param>
    /// <param name="p_format">the encoding, e.g. ImageFormat.Png</param>
    /// <param name="p_size">width and height of the stored image</param>
    /// <returns>The encoded bytes, null on failure</returns>
    ///-------------------------------------------------------------------
    public static byte[] MakeBlobFromBitmap(Bitmap p_bitmap, ImageFormat p_format, int p_size)
    {
        try
        {
            using (var _sized = new Bitmap(p_size, p_size, PixelFormat.Format32bppArgb))
            {
                using (Graphics _g = Graphics.FromImage(_sized))
                {
                    _g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    _g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    _g.SmoothingMode = SmoothingMode.HighQuality;
                    _g.DrawImage(p_bitmap, new Rectangle(0, 0, p_size, p_size));
                }
                using (var _stream = new MemoryStream())
                {
                    _sized.Save(_stream, p_format);
                    return _stream.ToArray();
                }
            }
        }
        catch
        {
            return null;
        }
    } // end of MakeBlobFromBitmap

    ///-------------------------------------------------------------------
    /// <summary>
    /// Encodes a bitmap and returns the bytes as a Base64 string
    /// (without a "data:" prefix, the caller writes that).
    /// </summary>
    ///-------------------------------------------------------------------
    public static string MakeBase64StringFromBitmap(Bitmap p_bitmap, ImageFormat p_format)
    {
        using (var _stream = new MemoryStream())
        {
            p_bitmap.Save(_stream, p_format);
            return Convert.ToBase64String(_stream.ToArray());
        }
    } // end of MakeBase64StringFromBitmap

    #endregion blobs and strings
}
