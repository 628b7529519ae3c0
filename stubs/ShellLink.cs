// Stand-in for the shell's link object (COM class ShellLink, CLSID 00021401-0000-0000-C000-000000000046):
// it keeps what the IShellLink setters give it and IPersistFile.Save writes the .lnk file through the
// Windows Script Host stand-in (stubs/IWshRuntimeLibrary.cs).
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using IWshRuntimeLibrary;

namespace EldaVia;

internal class ShellLink : IShellLink, IPersistFile
{
    private static readonly Guid ClsidShellLink = new Guid("00021401-0000-0000-C000-000000000046");

    private string _path = "";
    private string _description = "";
    private string _workingDirectory = "";
    private string _arguments = "";
    private string _iconPath = "";
    private int _iconIndex;
    private short _hotkey;
    private int _showCmd = 1;
    private string _curFile;

    #region IShellLink
    public void GetPath(StringBuilder pszFile, int cchMaxPath, out nint pfd, int fFlags)
    {
        pfd = 0;
        Copy(_path, pszFile, cchMaxPath);
    }

    // no item ID lists here: the target is kept as a path
    public void GetIDList(out nint ppidl) => ppidl = 0;
    public void SetIDList(nint pidl) { }

    public void GetDescription(StringBuilder pszName, int cchMaxName) => Copy(_description, pszName, cchMaxName);
    public void SetDescription(string pszName) => _description = pszName ?? "";

    public void GetWorkingDirectory(StringBuilder pszDir, int cchMaxPath) => Copy(_workingDirectory, pszDir, cchMaxPath);
    public void SetWorkingDirectory(string pszDir) => _workingDirectory = pszDir ?? "";

    public void GetArguments(StringBuilder pszArgs, int cchMaxPath) => Copy(_arguments, pszArgs, cchMaxPath);
    public void SetArguments(string pszArgs) => _arguments = pszArgs ?? "";

    public void GetHotkey(out short pwHotkey) => pwHotkey = _hotkey;
    public void SetHotkey(short wHotkey) => _hotkey = wHotkey;

    public void GetShowCmd(out int piShowCmd) => piShowCmd = _showCmd;
    public void SetShowCmd(int iShowCmd) => _showCmd = iShowCmd;

    public void GetIconLocation(StringBuilder pszIconPath, int cchIconPath, out int piIcon)
    {
        piIcon = _iconIndex;
        Copy(_iconPath, pszIconPath, cchIconPath);
    }

    public void SetIconLocation(string pszIconPath, int iIcon)
    {
        _iconPath = pszIconPath ?? "";
        _iconIndex = iIcon;
    }

    // the target itself is written as the relative path
    public void SetRelativePath(string pszPathRel, int dwReserved) { }

    // the target is a plain path: nothing to resolve
    public void Resolve(nint hwnd, int fFlags) { }

    public void SetPath(string pszFile) => _path = pszFile ?? "";

    private static void Copy(string p_value, StringBuilder p_buffer, int p_max)
    {
        p_buffer.Clear();
        p_buffer.Append(p_value.Length < p_max ? p_value : p_value.Substring(0, Math.Max(0, p_max - 1)));
    }
    #endregion

    #region IPersistFile
    public void GetClassID(out Guid pClassID) => pClassID = ClsidShellLink;

    // S_OK: the object may hold changes not yet saved
    public int IsDirty() => 0;

    public void Load(string pszFileName, int dwMode)
    {
        IWshShortcut l_shortcut = new WshShell().CreateShortcut(pszFileName);
        _path = l_shortcut.TargetPath;
        _description = l_shortcut.Description;
        _workingDirectory = l_shortcut.WorkingDirectory;
        _arguments = l_shortcut.Arguments;
        int comma = l_shortcut.IconLocation.LastIndexOf(',');
        _iconPath = l_shortcut.IconLocation.Substring(0, comma);
        _iconIndex = int.Parse(l_shortcut.IconLocation.Substring(comma + 1));
        _curFile = pszFileName;
    }

    public void Save(string pszFileName, bool fRemember)
    {
        // a new shortcut holding this object's values alone, not merged with a file already there
        IWshShortcut l_shortcut = new WshShortcut(pszFileName, false);
        l_shortcut.TargetPath = _path;
        l_shortcut.Description = _description;
        l_shortcut.WorkingDirectory = _workingDirectory;
        l_shortcut.Arguments = _arguments;
        l_shortcut.IconLocation = _iconPath + "," + _iconIndex;
        l_shortcut.Save();
        if (fRemember)
        {
            _curFile = pszFileName;
        }
    }

    public void SaveCompleted(string pszFileName) { }

    public void GetCurFile(out string ppszFileName) => ppszFileName = _curFile;
    #endregion
}
