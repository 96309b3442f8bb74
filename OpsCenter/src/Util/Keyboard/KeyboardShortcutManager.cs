using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.UI.Util.Keyboard.Messages;
using GalaSoft.MvvmLight.Messaging;
using NHotkey;
using NHotkey.Wpf;
using WpfUsbHidLibrary.Devices.GSeriesKeyboard;

namespace Dranetia.Phoenix.UI.Util.Keyboard
{
    /// <summary>
    /// The shortcuts that tabs and workspaces can be given (Alt + Shift + 1 to 0, then any custom ones), registered with
    /// Windows as global hot keys through NHotkey. A pressed global key goes out as an <see cref="ApplicationGlobalKeyMessage"/>
    /// unless it was registered with a handler of its own; a G key of a G-series keyboard presses the shortcut of its number.
    /// </summary>
    public class KeyboardShortcutManager : IKeyboardShortcutManager
    {
        private static readonly Key[] NumberKeys = { Key.D1, Key.D2, Key.D3, Key.D4, Key.D5, Key.D6, Key.D7, Key.D8, Key.D9, Key.D0 };

        private readonly IMessenger _messenger;
        private readonly Dictionary<string, KeyValuePair<IPhxKeyboardShortcut, EventHandler<HotkeyEventArgs>>> _globalKeys =
            new Dictionary<string, KeyValuePair<IPhxKeyboardShortcut, EventHandler<HotkeyEventArgs>>>();

        public KeyboardShortcutManager(IMessenger messenger)
        {
            _messenger = messenger;
            BasicShortcuts = NumberKeys.Select(key => (IPhxKeyboardShortcut)new BasicKeyboardShortcut(new KeyGesture(key, ModifierKeys.Alt | ModifierKeys.Shift))).ToList();
            CustomShortcuts = new List<IPhxKeyboardShortcut>();
        }

        public IList<IPhxKeyboardShortcut> BasicShortcuts { get; set; }

        public IList<IPhxKeyboardShortcut> CustomShortcuts { get; set; }

        public GKeys MaxKeyboardGkeys { get; set; }

        public IList<string> GetKeyboardShortcutsForTabsAndWorkspaces()
        {
            return GetBasicKeyboardShortcutsForTabsAndWorkspaces().Concat(GetCustomKeyboardShortcutsForTabsAndWorkspaces())
                .Select(shortcut => shortcut.DisplayString).ToList();
        }

        public IList<IPhxKeyboardShortcut> GetBasicKeyboardShortcutsForTabsAndWorkspaces() => BasicShortcuts?.ToList() ?? new List<IPhxKeyboardShortcut>();

        public IList<IPhxKeyboardShortcut> GetCustomKeyboardShortcutsForTabsAndWorkspaces() => CustomShortcuts?.ToList() ?? new List<IPhxKeyboardShortcut>();

        public bool IsUsed(string keyboardShortcutDisplayString)
        {
            return keyboardShortcutDisplayString != null && _globalKeys.ContainsKey(keyboardShortcutDisplayString);
        }

        public void RegisterGlobalKeys()
        {
            foreach (var shortcut in GetBasicKeyboardShortcutsForTabsAndWorkspaces())
            {
                RegisterGlobalKey(shortcut, null);
            }
        }

        public void RemoveGlobalKeys()
        {
            foreach (var displayString in _globalKeys.Keys.ToList())
            {
                RemoveGlobalKey(displayString);
            }
        }

        public void RefreshGlobalKeys()
        {
            RemoveGlobalKeys();
            RegisterGlobalKeys();
        }

        /// <summary>Registers the shortcut's key; a null handler sends the key press out as a message.</summary>
        public void RegisterGlobalKey(IPhxKeyboardShortcut shortcut, EventHandler<HotkeyEventArgs> handler)
        {
            var gesture = (shortcut as BasicKeyboardShortcut)?.Gesture;
            if (gesture == null)
            {
                Log.Warn($"Shortcut {shortcut?.DisplayString} has no key gesture and cannot be registered.");
                return;
            }

            handler = handler ?? ((sender, args) => _messenger.Send(new ApplicationGlobalKeyMessage(args)));
            try
            {
                HotkeyManager.Current.AddOrReplace(shortcut.DisplayString, gesture.Key, gesture.Modifiers, handler);
                _globalKeys[shortcut.DisplayString] = new KeyValuePair<IPhxKeyboardShortcut, EventHandler<HotkeyEventArgs>>(shortcut, handler);
            }
            catch (Exception e)
            {
                // Another program may hold the key already.
                Log.WarnException(e);
            }
        }

        public void RemoveGlobalKey(IPhxKeyboardShortcut shortcut)
        {
            RemoveGlobalKey(shortcut?.DisplayString);
        }

        public void RemoveGlobalKey(string keyboardShortcutDisplayString)
        {
            if (keyboardShortcutDisplayString == null || !_globalKeys.Remove(keyboardShortcutDisplayString))
            {
                return;
            }

            HotkeyManager.Current.Remove(keyboardShortcutDisplayString);
        }

        public IPhxKeyboardShortcut GetKeyboardShortcut(string keyboardShortcutDisplayString)
        {
            return GetBasicKeyboardShortcutsForTabsAndWorkspaces().Concat(GetCustomKeyboardShortcutsForTabsAndWorkspaces())
                .FirstOrDefault(shortcut => shortcut.DisplayString == keyboardShortcutDisplayString);
        }

        public IList<IPhxKeyboardShortcut> GetAppGlobalKeyboardShortcuts()
        {
            return _globalKeys.Values.Select(entry => entry.Key).ToList();
        }

        /// <summary>Presses the shortcut of the number (1 is the first), as its hot key would.</summary>
        public void LoadShortcut(int shortcutNumber, GSeriesInputDeviceBase keyboardWithGKeys)
        {
            var shortcuts = GetBasicKeyboardShortcutsForTabsAndWorkspaces();
            if (shortcutNumber < 1 || shortcutNumber > shortcuts.Count)
            {
                return;
            }

            var displayString = shortcuts[shortcutNumber - 1].DisplayString;
            if (_globalKeys.TryGetValue(displayString, out var entry))
            {
                entry.Value(keyboardWithGKeys, new HotkeyEventArgs(displayString));
            }
        }

        public bool IsGKeyboardEnabled() => MaxKeyboardGkeys != GKeys.None;

        public void Dispose()
        {
            RemoveGlobalKeys();
        }
    }
}
