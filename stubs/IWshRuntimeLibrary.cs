// Stand-in for IWshRuntimeLibrary, the Windows Script Host Object Model (COM): the WshShell object's
// CreateShortcut and the IWshShortcut it returns. The shortcut is read from and written to a Shell Link
// (.lnk) file: the 76-byte header (link flags at offset 20), then the StringData strings. The target is
// kept in the relative-path string; no LinkTargetIDList or LinkInfo is written.
using System.Text;

namespace IWshRuntimeLibrary;

/// <summary>
/// The Windows Script Host shell object
/// </summary>
public class WshShell
{
    /// <summary>
    /// The shortcut at p_pathLink: read from the file when it exists, written by Save()
    /// </summary>
    public IWshShortcut CreateShortcut(string p_pathLink)
    {
        return new WshShortcut(p_pathLink, true);
    }
}

/// <summary>
/// A shell shortcut (.lnk file)
/// </summary>
public interface IWshShortcut
{
    string Description { get; set; }
    string TargetPath { get; set; }
    string Arguments { get; set; }
    string WorkingDirectory { get; set; }

    /// <summary>
    /// "filename,index"
    /// </summary>
    string IconLocation { get; set; }

    void Save();
}

internal class WshShortcut : IWshShortcut
{
    // Shell Link header
    private const int HeaderSize = 0x4C;
    private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

    // LinkFlags
    private const int HasLinkTargetIDList = 0x1;
    private const int HasLinkInfo = 0x2;
    private const int HasName = 0x4;
    private const int HasRelativePath = 0x8;
    private const int HasWorkingDir = 0x10;
    private const int HasArguments = 0x20;
    private const int HasIconLocation = 0x40;
    private const int IsUnicode = 0x80;

    private const int FlagsOffset = 20;
    private const int IconIndexOffset = 56;
    private const int ShowCommandOffset = 60;
    private const int SwShowNormal = 1;

    private readonly string _path;

    // the header as read (or a new one); Save() keeps all of it but the flag bits it writes and the icon index
    private readonly byte[] _header = new byte[HeaderSize];

    public string Description { get; set; } = "";
    public string TargetPath { get; set; } = "";
    public string Arguments { get; set; } = "";
    public string WorkingDirectory { get; set; } = "";
    public string IconLocation { get; set; } = ",0";

    internal WshShortcut(string p_path, bool p_readExisting)
    {
        _path = p_path;

        if (p_readExisting && File.Exists(p_path))
        {
            Read();
        }
        else
        {
            BitConverter.GetBytes(HeaderSize).CopyTo(_header, 0);
            LinkClsid.ToByteArray().CopyTo(_header, 4);
            BitConverter.GetBytes(SwShowNormal).CopyTo(_header, ShowCommandOffset);
        }
    }

    private void Read()
    {
        using var reader = new BinaryReader(File.OpenRead(_path));

        reader.Read(_header, 0, HeaderSize);
        byte[] clsid = new byte[16];
        Array.Copy(_header, 4, clsid, 0, 16);
        if (BitConverter.ToInt32(_header, 0) != HeaderSize || new Guid(clsid) != LinkClsid)
        {
            throw new InvalidDataException("Not a shell link file: " + _path);
        }

        int flags = BitConverter.ToInt32(_header, FlagsOffset);
        int iconIndex = BitConverter.ToInt32(_header, IconIndexOffset);
        string localBasePath = null;

        if ((flags & HasLinkTargetIDList) != 0)
        {
            int idListSize = reader.ReadUInt16();
            reader.BaseStream.Seek(idListSize, SeekOrigin.Current);
        }

        if ((flags & HasLinkInfo) != 0)
        {
            localBasePath = ReadLinkInfoPath(reader);
        }

        bool unicode = (flags & IsUnicode) != 0;
        string name = (flags & HasName) != 0 ? ReadString(reader, unicode) : "";
        string relativePath = (flags & HasRelativePath) != 0 ? ReadString(reader, unicode) : "";
        string workingDir = (flags & HasWorkingDir) != 0 ? ReadString(reader, unicode) : "";
        string arguments = (flags & HasArguments) != 0 ? ReadString(reader, unicode) : "";
        string iconPath = (flags & HasIconLocation) != 0 ? ReadString(reader, unicode) : "";

        Description = name;
        TargetPath = localBasePath ?? relativePath;
        WorkingDirectory = workingDir;
        Arguments = arguments;
        IconLocation = iconPath + "," + iconIndex;
    }

    /// <summary>
    /// The local path that a LinkInfo structure holds (base path + common path suffix), or null
    /// </summary>
    private static string ReadLinkInfoPath(BinaryReader p_reader)
    {
        int size = p_reader.ReadInt32();
        byte[] info = new byte[size];
        BitConverter.GetBytes(size).CopyTo(info, 0);
        p_reader.Read(info, 4, size - 4);

        int infoHeaderSize = BitConverter.ToInt32(info, 4);
        int infoFlags = BitConverter.ToInt32(info, 8);
        if ((infoFlags & 1) == 0) // VolumeIDAndLocalBasePath
        {
            return null;
        }

        int basePathOffset = BitConverter.ToInt32(info, 16);
        int suffixOffset = BitConverter.ToInt32(info, 24);
        if (infoHeaderSize >= 0x24)
        {
            int basePathOffsetUnicode = BitConverter.ToInt32(info, 28);
            int suffixOffsetUnicode = BitConverter.ToInt32(info, 32);
            if (basePathOffsetUnicode != 0)
            {
                return ZeroTerminated(info, basePathOffsetUnicode, true) + (suffixOffsetUnicode != 0 ? ZeroTerminated(info, suffixOffsetUnicode, true) : "");
            }
        }
        return ZeroTerminated(info, basePathOffset, false) + ZeroTerminated(info, suffixOffset, false);
    }

    private static string ZeroTerminated(byte[] p_data, int p_offset, bool p_unicode)
    {
        int end = p_offset;
        if (p_unicode)
        {
            while (end + 1 < p_data.Length && (p_data[end] != 0 || p_data[end + 1] != 0)) end += 2;
            return Encoding.Unicode.GetString(p_data, p_offset, end - p_offset);
        }
        while (end < p_data.Length && p_data[end] != 0) end++;
        return Encoding.Default.GetString(p_data, p_offset, end - p_offset);
    }

    private static string ReadString(BinaryReader p_reader, bool p_unicode)
    {
        int count = p_reader.ReadUInt16();
        if (p_unicode)
        {
            return Encoding.Unicode.GetString(p_reader.ReadBytes(count * 2));
        }
        return Encoding.Default.GetString(p_reader.ReadBytes(count));
    }

    public void Save()
    {
        // "filename,index"
        string iconPath = IconLocation ?? "";
        int iconIndex = 0;
        int comma = iconPath.LastIndexOf(',');
        if (comma >= 0 && int.TryParse(iconPath.Substring(comma + 1), out int index))
        {
            iconIndex = index;
            iconPath = iconPath.Substring(0, comma);
        }

        int flags = BitConverter.ToInt32(_header, FlagsOffset);
        flags &= ~(HasLinkTargetIDList | HasLinkInfo | HasName | HasRelativePath | HasWorkingDir | HasArguments | HasIconLocation);
        flags |= IsUnicode;
        if (!string.IsNullOrEmpty(Description)) flags |= HasName;
        if (!string.IsNullOrEmpty(TargetPath)) flags |= HasRelativePath;
        if (!string.IsNullOrEmpty(WorkingDirectory)) flags |= HasWorkingDir;
        if (!string.IsNullOrEmpty(Arguments)) flags |= HasArguments;
        if (iconPath != "") flags |= HasIconLocation;

        BitConverter.GetBytes(flags).CopyTo(_header, FlagsOffset);
        BitConverter.GetBytes(iconIndex).CopyTo(_header, IconIndexOffset);

        using var writer = new BinaryWriter(File.Create(_path));
        writer.Write(_header);

        // StringData, in the order the format gives
        if ((flags & HasName) != 0) WriteString(writer, Description);
        if ((flags & HasRelativePath) != 0) WriteString(writer, TargetPath);
        if ((flags & HasWorkingDir) != 0) WriteString(writer, WorkingDirectory);
        if ((flags & HasArguments) != 0) WriteString(writer, Arguments);
        if ((flags & HasIconLocation) != 0) WriteString(writer, iconPath);

        // ExtraData: the terminal block alone
        writer.Write(0);
    }

    private static void WriteString(BinaryWriter p_writer, string p_text)
    {
        p_writer.Write((ushort)p_text.Length);
        p_writer.Write(Encoding.Unicode.GetBytes(p_text));
    }
}
