/*
 * Writes a Unicode comment into a JPEG's metadata while keeping a backup, and packs a decimal
 * coordinate into EXIF rational bytes. AddComment re-encodes the file in memory, tags the decoded
 * bitmap through AddProperty, then replaces the original file; the bitmap stays in the static img
 * field afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Photon;

public class ExifTools {
	private const short ExifTypeByte = 1;

	public const short ExifTypeAscii = 2;

	private const short ExifTypeRational = 5;

	private const short ExifTypeUndefined = 7;

	private const int ExifTagGPSVersionID = 0;

	private const int ExifTagGPSLatitudeRef = 1;

	private const int ExifTagGPSLatitude = 2;

	private const int ExifTagGPSLongitudeRef = 3;

	private const int ExifTagGPSLongitude = 4;

	private const int ExifTagUserComment = 37510;

	public static Image WorkImage;
	public static MemoryStream WorkStream = new MemoryStream();
	static Bitmap img;

	/// <summary>
	/// PropertyItem has no public constructor, so the first existing item is reused as a template;
	/// an image with no metadata items, or any other exception, yields false.
	/// </summary>
	public static bool AddProperty(Bitmap p_image, int id, short type, byte[] value) {
		try {
			var pi = p_image.PropertyItems[0];
			pi.Id = id;
			pi.Type = type;
			pi.Len = value.Length;
			pi.Value = value;
			p_image.SetPropertyItem(pi);
			return true;
			
		}

		catch {
			return false;
		}
	}

	public static bool AddComment(string p_filePath, string comment) {
		try {
			// Load a Bitmap from the file specified:
			WorkImage = new Bitmap(p_filePath);
			MemoryStream ms = new MemoryStream();
			WorkImage.Save(ms, ImageFormat.Jpeg);
			// Disposing releases the file so it can be deleted later; ms must stay open for as
			// long as img is used.
			WorkImage.Dispose();
			ms.Seek(0, SeekOrigin.Begin);
			img?.Dispose();
			img = (Bitmap)Image.FromStream(ms);
			// A user comment is UNDEFINED data that starts with its 8-byte character code.
			byte[] commentBytes = [.. System.Text.Encoding.ASCII.GetBytes("UNICODE\0"), .. System.Text.Encoding.Unicode.GetBytes(comment)];
			if (AddProperty(img, ExifTagUserComment, ExifTypeUndefined, commentBytes)) {
				// The replace is case-sensitive, e.g. pics/a.jpg becomes pics/a$.jpg, and that
				// copy keeps the original as the backup.
				string newfile = p_filePath.Replace(".jpg", "$.jpg");

				File.Copy(p_filePath, newfile, true);
				if (File.Exists(newfile)) {
					File.Delete(p_filePath);

				}

				else {
					Console.Beep();
				}

				img.Save(p_filePath);
				return true;
			}
			return false;
		}

		catch (Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(ex.ToString());
			return false;

		}
	}


	public static byte[] ConvertToRationalTriplet(double value) {
		// E.g. 51.5074 gives 51, then 30 (0.5074 × 60 = 30.444), then round(0.444 × 6000) = 2664,
		// stored as 2664/100 = 26.64 seconds; the checked casts throw on NaN or out-of-range
		// input.
		int degrees = checked((int)Math.Floor(value));
		value = (value - degrees) * 60.0;
		int minutes = checked((int)Math.Floor(value));
		value = (value - minutes) * 60.0 * 100.0;
		int seconds = checked((int)Math.Round(value));
		// Three 8-byte rationals, degrees/1, minutes/1 and seconds/100, with each int in platform
		// byte order.
		byte[] rationalTriplet = new byte[24];
		int index = 0;
		Array.Copy(BitConverter.GetBytes(degrees), 0, rationalTriplet, index, 4);
		index += 4;
		Array.Copy(BitConverter.GetBytes(1), 0, rationalTriplet, index, 4);
		index += 4;
		Array.Copy(BitConverter.GetBytes(minutes), 0, rationalTriplet, index, 4);
		index += 4;
		Array.Copy(BitConverter.GetBytes(1), 0, rationalTriplet, index, 4);
		index += 4;
		Array.Copy(BitConverter.GetBytes(seconds), 0, rationalTriplet, index, 4);
		index += 4;
		Array.Copy(BitConverter.GetBytes(100), 0, rationalTriplet, index, 4);
		return rationalTriplet;
	}
}
