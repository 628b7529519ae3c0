using IWshRuntimeLibrary;

namespace EldaVia;

/// <summary>
/// Modifier keys for global hotkeys
/// </summary>
[Flags]
public enum HotkeyModifierKeys : uint
{
   /// <summary>
   /// The ALT key
   /// </summary>
   Alt = 0x0001,

   /// <summary>
   /// The CTRL key
   /// </summary>
   Control = 0x0002,

   /// <summary>
   /// The SHIFT key
   /// </summary>
   Shift = 0x0004,

   /// <summary>
   /// The Windows logo key
   /// </summary>
   Win = 0x0008
}
