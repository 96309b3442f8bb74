// Stand-in for NHotkey.Wpf's NHotkey.Wpf.HotkeyManager: registers system-wide hot keys with Windows (user32
// RegisterHotKey on a message-only window) and calls the handler of the key that Windows reports pressed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Interop;

namespace NHotkey.Wpf
{
    public class HotkeyManager
    {
        private const int WmHotkey = 0x0312;
        private static readonly Lazy<HotkeyManager> Instance = new Lazy<HotkeyManager>(() => new HotkeyManager());

        private readonly Dictionary<string, int> _idsByName = new Dictionary<string, int>();
        private readonly Dictionary<int, KeyValuePair<string, EventHandler<HotkeyEventArgs>>> _handlers =
            new Dictionary<int, KeyValuePair<string, EventHandler<HotkeyEventArgs>>>();
        private readonly HwndSource _source;
        private int _nextId;

        private HotkeyManager()
        {
            _source = new HwndSource(new HwndSourceParameters("HotkeyManager") { ParentWindow = new IntPtr(-3) });
            _source.AddHook(Hook);
        }

        public static HotkeyManager Current => Instance.Value;

        /// <summary>Registers the key combination under the name, replacing what that name had before.</summary>
        public void AddOrReplace(string name, Key key, ModifierKeys modifiers, EventHandler<HotkeyEventArgs> handler)
        {
            Remove(name);
            var id = ++_nextId;
            if (!RegisterHotKey(_source.Handle, id, (uint)modifiers, (uint)KeyInterop.VirtualKeyFromKey(key)))
                throw new Win32Exception(Marshal.GetLastWin32Error(), $"Hot key {modifiers}+{key} ({name}) could not be registered.");
            _idsByName[name] = id;
            _handlers[id] = new KeyValuePair<string, EventHandler<HotkeyEventArgs>>(name, handler);
        }

        public void Remove(string name)
        {
            if (!_idsByName.TryGetValue(name, out var id))
                return;
            UnregisterHotKey(_source.Handle, id);
            _idsByName.Remove(name);
            _handlers.Remove(id);
        }

        private IntPtr Hook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WmHotkey && _handlers.TryGetValue(wParam.ToInt32(), out var entry))
            {
                var args = new HotkeyEventArgs(entry.Key);
                entry.Value?.Invoke(this, args);
                handled = args.Handled;
            }
            return IntPtr.Zero;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint modifiers, uint virtualKey);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
