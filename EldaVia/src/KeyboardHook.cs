using System.Windows.Forms;
using System.Runtime.InteropServices;

// see https://stackoverflow.com/questions/42512629/c-sharp-registerhotkey-does-not-work-win10

// FIXES the windows.forms - missing keypress functionality

namespace EldaVia
{
    public class KeyboardHook : IDisposable
    {
        private Window _window = new Window();

        public KeyboardHook()
        {
            // register the event of the inner native window.
            _window.KeyPressed += delegate (object? sender, KeyPressedEventArgs args)
            {
                if (KeyPressed != null)
                    KeyPressed(this, args);
            };
        }

        /// <summary>
        /// Registers a hot key in the system.
        /// </summary>
        public bool RegisterHotKeys(IntPtr p_windowHandle, HotkeyModifierKeys p_modifier, char p_key, int p_id, bool p_onOff)
        {
            KeyboardPointer keyboardPointer = new KeyboardPointer(System.Globalization.CultureInfo.CurrentCulture);
            Keys key = keyboardPointer.GetKey(p_key, out Keys modifier);
            UnregisterHotKey(_window.Handle, p_id); // deregister hotkey, if it is set
            if ((modifier & Keys.Shift) != 0) p_modifier |= HotkeyModifierKeys.Shift;   // the layout needs it for the character
            if ((modifier & Keys.Control) != 0) p_modifier |= HotkeyModifierKeys.Control;
            if ((modifier & Keys.Alt) != 0) p_modifier |= HotkeyModifierKeys.Alt;
            _currentId = Math.Max(_currentId, p_id);

            if (p_onOff) return RegisterHotKey(_window.Handle, p_id, (uint)p_modifier, (uint)(key & Keys.KeyCode));
            else _ = UnregisterHotKey(_window.Handle, 0);
            return true;
        }

        /// <summary>
        /// Represents the window that is used internally to get the messages.
        /// </summary>
        private class Window : NativeWindow, IDisposable
        {
            private static int WM_HOTKEY = 0x0312;

            public Window()
            {
                // create the handle for the window.
                this.CreateHandle(new CreateParams());
            }

            /// <summary>
            /// Overridden to get the notifications.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);
                // check if we got a hot key pressed.
                if (m.Msg == WM_HOTKEY)
                {
                    // get the keys.
                    var key = (Keys)(((int)m.LParam >> 16) & 0xFFFF);
                    var modifier = (HotkeyModifierKeys)((uint)m.LParam & 0xFFFF);

                    // invoke the event to notify the parent.
                    if (KeyPressed != null)
                        KeyPressed(this, new KeyPressedEventArgs(modifier, key));
                }
            }

            public event EventHandler<KeyPressedEventArgs> KeyPressed;

            #region IDisposable Members

            public void Dispose()
            {
                this.DestroyHandle();
            }

            #endregion
        }


        int _currentId;

        // NEEDS A WINDOW (e.g. p_windowHandle = Handle) TO FUNCTION
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        /// <summary>
        /// Unregisters the hot key with the specified id.
        /// </summary>
        /// <param name="id">The id of the hot key.</param>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        #region IDisposable Members

        public void Dispose()
        {
            // unregister all the registered hot keys.
            for (int i = _currentId; i > 0; i--)
            {
                UnregisterHotKey(_window.Handle, i);
            }

            // dispose the inner native window.
            _window.Dispose();
        }

        #endregion


        /// <summary>
        /// Describes a key
        /// </summary>
        /// <param name="key">The key to describe</param>
        /// <returns>A string describing what the key does</returns>
        private static string DescribeKey(Keys key)
        {
            var builder = new System.Text.StringBuilder();

            if ((key & Keys.Shift) != 0)
                builder.Append("Shift: ");
            if ((key & Keys.Control) != 0)
                builder.Append("Control: ");
            if ((key & Keys.Alt) != 0)
                builder.Append("Alt: ");

            return builder.Append(key & Keys.KeyCode).ToString();
        }

        /// <summary>
        /// Occurs when the hot key is pressed.
        /// </summary>
        public event EventHandler<KeyPressedEventArgs> KeyPressed;
    }

    /// <summary>
    /// Event arguments for the event that is fired after the hot key has been pressed.
    /// </summary>
    public class KeyPressedEventArgs : EventArgs
    {
        //https://docs.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-registerhotkey
        private HotkeyModifierKeys _modifier;
        private Keys _key;

        internal KeyPressedEventArgs(HotkeyModifierKeys modifier, Keys key)
        {
            _modifier = modifier;
            _key = key;
        }

        /// <summary>
        /// Gets the modifier of the hot key that has been pressed.
        /// </summary>
        /// 
        public HotkeyModifierKeys Modifier
        {
            get { return _modifier; }
        }

        /// <summary>
        /// Gets the key of the hot key that has been pressed.
        /// </summary>
        public Keys Key
        {
            get { return _key; }
        }
    }
    public class KeyboardPointer : IDisposable
    {
        //not supports any utf-16 (unicode) character
        //https://docs.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-vkkeyscanexw
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = false)]
        static extern short VkKeyScanEx(char ch, IntPtr dwhkl);

        //https://docs.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-unloadkeyboardlayout
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool UnloadKeyboardLayout(IntPtr hkl);

        //https://docs.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-loadkeyboardlayoutw
        //dll changes the input language for the current thread and the specified keyboard layout.
        //not unloads the DLL.
        [DllImport("user32.dll", SetLastError = true, ExactSpelling = false)]
        static extern IntPtr LoadKeyboardLayout(string pwszKLID, uint Flags);

        private readonly IntPtr pointer;
        public KeyboardPointer(int klid)
        {
            pointer = LoadKeyboardLayout(klid.ToString("X8"), 1); // KLF_ACTIVATE
        }
        public KeyboardPointer(System.Globalization.CultureInfo culture) : this(culture.KeyboardLayoutId)
        {

        }

        #region Dispose Pattern
        public void Dispose()
        {
            UnloadKeyboardLayout(pointer);
            GC.SuppressFinalize(this);
        }
        ~KeyboardPointer()
        {
            UnloadKeyboardLayout(pointer);
        }
        #endregion

        public System.Windows.Forms.Keys GetKey(char character, out System.Windows.Forms.Keys key)
        {
            short vk = VkKeyScanEx(character, pointer);
            if (vk == -1)
            {
                key = System.Windows.Forms.Keys.None;
                return System.Windows.Forms.Keys.None;
            }
            key = (System.Windows.Forms.Keys)(((vk & 0xFF00) << 8) | (vk & 0xFF));
            return key;
        }
    }
}
