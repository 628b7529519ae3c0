using System.Globalization;
using System.IO;
using System.Text;

namespace EldaVia;

internal static class General
{
    private static readonly char[] PathSeparators = { '\\', '/' };
    private static readonly string[] ProgramExtensions = { "exe", "com", "bat", "cmd" };
    private static readonly string[] ImageExtensions = { "bmp", "gif", "jpg", "jpeg", "png", "ico", "tif", "tiff" };

    #region paths and files

    ///-------------------------------------------------------------------
    /// <summary>
    /// One part of a path (see FilePathInfoType). Windows paths ("C:\dir\file.ext") and
    /// paths with forward slashes are both taken.
    /// </summary>
    /// <param name="p_path">a file or directory path</param>
    /// <param name="p_part">the part wanted</param>
    /// <returns>the part, "" when the path has none</returns>
    ///-------------------------------------------------------------------
    public static string PathPart(string p_path, FilePathInfoType p_part)
    {
        string _drive = "";
        string _rest = p_path;
        if (p_path.Length >= 2 && p_path[1] == ':')
        {
            _drive = p_path.Substring(0, 2);
            _rest = p_path.Substring(2);
        }
        int _lastSeparator = _rest.LastIndexOfAny(PathSeparators);
        string _dirs = _rest.Substring(0, _lastSeparator + 1);      // with the closing separator
        string _fileExt = _rest.Substring(_lastSeparator + 1);
        int _dot = _fileExt.LastIndexOf('.');
        string _file = _dot > 0 ? _fileExt.Substring(0, _dot) : _fileExt;
        string _ext = _dot > 0 ? _fileExt.Substring(_dot + 1) : "";

        switch (p_part)
        {
            case FilePathInfoType.Drive:
                return _drive;
            case FilePathInfoType.Dirs:
                return _dirs;
            case FilePathInfoType.File:
                return _file;
            case FilePathInfoType.Ext:
                return _ext;
            case FilePathInfoType.LastDir:
                // a path naming a directory has that directory as its last one
                string _dirPath = (_fileExt == "" || Directory.Exists(p_path)) ? _rest : _dirs;
                _dirPath = _dirPath.TrimEnd(PathSeparators);
                return _dirPath.Substring(_dirPath.LastIndexOfAny(PathSeparators) + 1);
            case FilePathInfoType.Drive_Dir:
                return _drive + _dirs;
            case FilePathInfoType.Drive_Dir_File:
                return _drive + _dirs + _file;
            case FilePathInfoType.Dir_File_Ext:
                return _dirs + _fileExt;
            case FilePathInfoType.File_Ext:
                return _fileExt;
            default:
                return p_path;
        }
    } // end of PathPart

    public static bool IsExistingDirectory(string p_path)
    {
        return Directory.Exists(p_path);
    } // end of IsExistingDirectory

    ///-------------------------------------------------------------------
    /// <summary>
    /// True when the path (arguments after it are left out) names a file that is
    /// started directly rather than opened by the shell: .exe, .com, .bat, .cmd
    /// </summary>
    ///-------------------------------------------------------------------
    public static bool IsProgram(string p_path)
    {
        string _ext = PathPart(GetProgPathWithoutArguments(p_path), FilePathInfoType.Ext);
        return ProgramExtensions.Contains(_ext, StringComparer.OrdinalIgnoreCase);
    } // end of IsProgram

    ///-------------------------------------------------------------------
    /// <summary>
    /// True when the path names an existing file that is no program, one that the
    /// shell opens with its program.
    /// </summary>
    ///-------------------------------------------------------------------
    public static bool IsDocument(string p_path)
    {
        return File.Exists(p_path) && !IsProgram(p_path);
    } // end of IsDocument

    public static long fileSize(string p_path)
    {
        return File.Exists(p_path) ? new FileInfo(p_path).Length : 0;
    } // end of fileSize

    ///-------------------------------------------------------------------
    /// <summary>
    /// Checks a folder, and makes it when asked to.
    /// </summary>
    /// <param name="p_path">the folder</param>
    /// <param name="p_create">make the folder when it does not exist</param>
    /// <param name="p_silent">tell nothing when it cannot be made</param>
    /// <returns>True when the folder exists (now)</returns>
    ///-------------------------------------------------------------------
    public static bool FolderExists(string p_path, bool p_create, bool p_silent)
    {
        if (Directory.Exists(p_path))
        {
            return true;
        }
        if (!p_create)
        {
            return false;
        }
        try
        {
            Directory.CreateDirectory(p_path);
            return true;
        }
        catch (Exception ex)
        {
            if (!p_silent)
            {
                ExMessage.Show("Cannot create folder " + p_path, "gen112", ex);
            }
            return false;
        }
    } // end of FolderExists

    ///-------------------------------------------------------------------
    /// <summary>
    /// Copies (or moves) a file from one folder to another.
    /// </summary>
    /// <param name="p_fileName">name of the file in both folders</param>
    /// <param name="p_fromDir">source folder</param>
    /// <param name="p_toDir">target folder</param>
    /// <param name="p_overwrite">replace a file already in the target folder</param>
    /// <param name="p_createDir">make the target folder when it does not exist</param>
    /// <param name="p_move">remove the source file after copying</param>
    /// <returns>0 on success; 1: no source file, 2: target file exists, 3: no target folder</returns>
    ///-------------------------------------------------------------------
    public static int CopyFile(string p_fileName, string p_fromDir, string p_toDir, bool p_overwrite, bool p_createDir, bool p_move)
    {
        string _source = Path.Combine(p_fromDir, p_fileName);
        string _target = Path.Combine(p_toDir, p_fileName);
        if (!File.Exists(_source))
        {
            return 1;
        }
        if (File.Exists(_target) && !p_overwrite)
        {
            return 2;
        }
        if (!FolderExists(p_toDir, p_createDir, true))
        {
            return 3;
        }
        File.Copy(_source, _target, p_overwrite);
        if (p_move)
        {
            File.Delete(_source);
        }
        return 0;
    } // end of CopyFile

    ///-------------------------------------------------------------------
    /// <summary>
    /// The path itself when no file has it, else the path with " (2)", " (3)" ...
    /// after the file name, the first that no file has.
    /// </summary>
    ///-------------------------------------------------------------------
    public static string NonExistentFilename(string p_path)
    {
        string _result = p_path;
        string _start = PathPart(p_path, FilePathInfoType.Drive_Dir_File);
        string _ext = PathPart(p_path, FilePathInfoType.Ext);
        for (int i = 2; File.Exists(_result); i++)
        {
            _result = _start + " (" + i.ToString() + ")" + (_ext == "" ? "" : "." + _ext);
        }
        return _result;
    } // end of NonExistentFilename

    public static string NonExistentDesktopShortcutPath(string p_title, string p_extension)
    {
        string _desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        return NonExistentFilename(Path.Combine(_desktopDir, p_title + "." + p_extension));
    } // end of NonExistentDesktopShortcutPath

    #endregion paths and files

    #region programs and shortcuts

    ///-------------------------------------------------------------------
    /// <summary>
    /// Splits a target like "\"C:\prog files\x.exe\" -a b" or "x.exe -a" into the
    /// program path and its arguments.
    /// </summary>
    ///-------------------------------------------------------------------
    private static (string path, string arguments) SplitProgTarget(string p_target)
    {
        string _target = p_target.Trim();
        if (_target.StartsWith("\""))
        {
            int _closingQuote = _target.IndexOf('"', 1);
            if (_closingQuote < 0)
            {
                return (_target.Trim('"'), "");
            }
            return (_target.Substring(1, _closingQuote - 1), _target.Substring(_closingQuote + 1).Trim());
        }
        if (File.Exists(_target) || Directory.Exists(_target))
        {
            return (_target, "");     // a path with blanks in it, no arguments
        }
        int _end = -1;
        foreach (string _ext in ProgramExtensions)
        {
            int _pos = _target.IndexOf("." + _ext + " ", StringComparison.OrdinalIgnoreCase);
            if (_pos >= 0 && (_end < 0 || _pos + _ext.Length + 1 < _end))
            {
                _end = _pos + _ext.Length + 1;
            }
        }
        if (_end < 0)
        {
            return (_target, "");
        }
        return (_target.Substring(0, _end), _target.Substring(_end).Trim());
    } // end of SplitProgTarget

    public static string GetProgPathWithoutArguments(string p_target)
    {
        return SplitProgTarget(p_target).path;
    } // end of GetProgPathWithoutArguments

    public static string GetProgArguments(string p_target)
    {
        return SplitProgTarget(p_target).arguments;
    } // end of GetProgArguments

    ///-------------------------------------------------------------------
    /// <summary>
    /// Writes an Internet shortcut (.url) file for a web link.
    /// </summary>
    /// <param name="p_path">path of the .url file</param>
    /// <param name="p_link">the web link; its address is in Arguments</param>
    /// <param name="p_overwrite">replace a file already at p_path</param>
    /// <returns>True when the file was written</returns>
    ///-------------------------------------------------------------------
    public static bool CreateUrlShortcutFile(string p_path, Link p_link, bool p_overwrite)
    {
        if (File.Exists(p_path) && !p_overwrite)
        {
            return false;
        }
        File.WriteAllText(p_path, "[InternetShortcut]\r\nURL=" + p_link.Arguments + "\r\n");
        return true;
    } // end of CreateUrlShortcutFile

    ///-------------------------------------------------------------------
    /// <summary>
    /// Reads a shortcut (.lnk) file.
    /// </summary>
    /// <returns>ok is false when the shortcut cannot be read or has no target</returns>
    ///-------------------------------------------------------------------
    public static (bool, ShellLinkInfo) ExtractLnkInfo(string p_path)
    {
        var _info = new ShellLinkInfo();
        try
        {
            var _shell = new IWshRuntimeLibrary.WshShell();
            var _shortcut = (IWshRuntimeLibrary.IWshShortcut)_shell.CreateShortcut(p_path);
            _info.Target = _shortcut.TargetPath;
            _info.Arguments = _shortcut.Arguments;
            _info.WorkingDir = _shortcut.WorkingDirectory;
            _info.IconLocation = _shortcut.IconLocation;
            return (!string.IsNullOrEmpty(_info.Target), _info);
        }
        catch (Exception)
        {
            return (false, _info);
        }
    } // end of ExtractLnkInfo

    ///-------------------------------------------------------------------
    /// <summary>
    /// The picture in an image file, else the icon the system shows for the file.
    /// </summary>
    ///-------------------------------------------------------------------
    public static Bitmap GetImageFromFile(string p_path)
    {
        if (ImageExtensions.Contains(PathPart(p_path, FilePathInfoType.Ext), StringComparer.OrdinalIgnoreCase))
        {
            try
            {
                using (Image _image = Image.FromFile(p_path))
                {
                    return new Bitmap(_image);    // a copy, so the file is not kept open
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        return BitmapTools.ExtractIconFromFilePath(p_path);
    } // end of GetImageFromFile

    #endregion programs and shortcuts

    #region strings

    public static string InitialCap(string p_text)
    {
        if (string.IsNullOrEmpty(p_text))
        {
            return p_text;
        }
        return char.ToUpper(p_text[0]) + p_text.Substring(1);
    } // end of InitialCap

    ///-------------------------------------------------------------------
    /// <summary>
    /// Drops the characters that icon texts cannot keep: '%' (it separates the stored
    /// text icon properties) and control characters other than line breaks.
    /// </summary>
    ///-------------------------------------------------------------------
    public static string CleanText(string p_text)
    {
        var _sb = new StringBuilder();
        foreach (char c in p_text)
        {
            if (c != '%' && (!char.IsControl(c) || c == '\r' || c == '\n'))
            {
                _sb.Append(c);
            }
        }
        return _sb.ToString();
    } // end of CleanText

    public static int BoolToSqliteBoolean(bool p_value)
    {
        return p_value ? 1 : 0;
    } // end of BoolToSqliteBoolean

    ///-------------------------------------------------------------------
    /// <summary>
    /// The date as "yyyy-MM-dd HH:mm:ss" (with ".fff" milliseconds when asked), the form
    /// the database keeps, whose strings sort and compare as the dates do.
    /// </summary>
    ///-------------------------------------------------------------------
    public static string MakeDateStringYMDHHMMSS(DateTime p_date, bool p_withMilliseconds)
    {
        return p_date.ToString(p_withMilliseconds ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    } // end of MakeDateStringYMDHHMMSS

    #endregion strings

    #region colours and fonts

    ///-------------------------------------------------------------------
    /// <summary>
    /// A colour from "#RRGGBB" or "#AARRGGBB".
    /// </summary>
    /// <param name="p_html">the colour string</param>
    /// <param name="p_defaultColor">returned when p_html is no such colour</param>
    ///-------------------------------------------------------------------
    public static Color makeColorFromHTML(string p_html, Color p_defaultColor)
    {
        string _hex = (p_html ?? "").Trim().TrimStart('#');
        if ((_hex.Length == 6 || _hex.Length == 8)
            && int.TryParse(_hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int _argb))
        {
            return _hex.Length == 6 ? Color.FromArgb(255, Color.FromArgb(_argb)) : Color.FromArgb(_argb);
        }
        return p_defaultColor;
    } // end of makeColorFromHTML

    ///-------------------------------------------------------------------
    /// <summary>
    /// "#AARRGGBB" with p_withAlpha, else "#RRGGBB"; makeColorFromHTML reads both.
    /// </summary>
    ///-------------------------------------------------------------------
    public static string makeHtmlFromColor(Color p_color, bool p_withAlpha)
    {
        string _rgb = p_color.R.ToString("X2") + p_color.G.ToString("X2") + p_color.B.ToString("X2");
        return "#" + (p_withAlpha ? p_color.A.ToString("X2") : "") + _rgb;
    } // end of makeHtmlFromColor

    ///-------------------------------------------------------------------
    /// <summary>
    /// The font as "name:size:style" (e.g. "Microsoft Sans Serif:18.00:0"), as
    /// TextIconProps.MakeFontFromString reads it.
    /// </summary>
    ///-------------------------------------------------------------------
    public static string FontToString(Font p_font)
    {
        return p_font.Name + ":" + p_font.Size.ToString("0.00") + ":" + ((int)p_font.Style).ToString();
    } // end of FontToString

    #endregion colours and fonts

    #region screen

    ///-------------------------------------------------------------------
    /// <summary>
    /// The location moved so that a window of p_size there lies within the working area
    /// of the screen it is (mostly) on.
    /// </summary>
    ///-------------------------------------------------------------------
    public static Point KeepOnScreen(Point p_location, Size p_size)
    {
        Rectangle _area = Screen.GetWorkingArea(new Rectangle(p_location, p_size));
        int _x = Math.Max(_area.Left, Math.Min(p_location.X, _area.Right - p_size.Width));
        int _y = Math.Max(_area.Top, Math.Min(p_location.Y, _area.Bottom - p_size.Height));
        return new Point(_x, _y);
    } // end of KeepOnScreen

    public static Point CursorPos(int p_dx, int p_dy)
    {
        Point _cursor = Cursor.Position;
        return new Point(_cursor.X + p_dx, _cursor.Y + p_dy);
    } // end of CursorPos

    public static Point GetScreenCenter()
    {
        Rectangle _area = Screen.PrimaryScreen.WorkingArea;
        return new Point(_area.Left + _area.Width / 2, _area.Top + _area.Height / 2);
    } // end of GetScreenCenter

    #endregion screen
}
