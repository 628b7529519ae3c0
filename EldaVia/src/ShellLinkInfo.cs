using System.Drawing;

namespace EldaVia;

/// <summary>
/// Shell link information
/// </summary>
public struct ShellLinkInfo
{
   /// <summary>
   /// Target file of the Windows shortcut, e.g. "C:\Program Files\Windows NT\Accessories\wordpad.exe"
   /// </summary>
   public string Target;

   /// <summary>
   /// Command line arguments of the shortcut, e.g. "C:\Users\Admin\Eigene Dateien\Documents\file.rtf"
   /// </summary>
   public string Arguments;

   /// <summary>
   /// Icon location of the Windows shortcut in format "filename,index", e.g. "C:\Windows\System32\eudcedit.exe,0"
   /// </summary>
   public string IconLocation;

   /// <summary>
   /// Working directory for executing command or program
   /// </summary>
   public string WorkingDir;

   /// <summary>
   /// Icon of the shortcut
   /// </summary>
   public Bitmap Icon;
}
