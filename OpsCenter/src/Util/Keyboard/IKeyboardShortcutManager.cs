using System.Collections.Generic;
using NHotkey;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using WpfUsbHidLibrary.Devices.GSeriesKeyboard;

namespace Dranetia.Phoenix.UI.Util.Keyboard
{
    using Dranetia.Phoenix.Common.Logging;
    using System;
    using System.Windows.Input;
    using Keyboard.Messages;

    /// <summary>
    /// Registers global hot keys and custom tab and workspace shortcuts through NHotkey. It is
    /// disposable so that registered hot keys can be released.
    /// </summary>
    public interface IKeyboardShortcutManager: IDisposable
    {
        /// <summary>
        /// A collection of IPhxKeyboardShortcut.
        /// </summary>
        IList<IPhxKeyboardShortcut> BasicShortcuts { get; set; }

        /// <summary>
        /// A collection of IPhxKeyboardShortcut.
        /// </summary>
        IList<IPhxKeyboardShortcut> CustomShortcuts { get; set; }

        /// <summary>
        /// Get a list of keyboard shortcuts used for workspaces and tabs( both default and custom ).
        /// </summary>
        /// <returns></returns>
        IList<string> GetKeyboardShortcutsForTabsAndWorkspaces();

        /// <summary>
        /// Get only basic keyboard shortcuts used for workspaces and tabs.
        /// </summary>
        /// <returns></returns>
        IList<IPhxKeyboardShortcut> GetBasicKeyboardShortcutsForTabsAndWorkspaces();

        /// <summary>
        /// Get only custom keyboard shortcuts used for workspaces and tabs.
        /// </summary>
        /// <returns></returns>
        IList<IPhxKeyboardShortcut> GetCustomKeyboardShortcutsForTabsAndWorkspaces();

        /// <summary>
        /// Returns true if the key combination is already registered and used.
        /// </summary>
        /// <param name="keyboardShortcutDisplayString">The key combination, e.g. Alt + Shift + 1</param>
        /// <returns>True if used</returns>
        bool IsUsed(string keyboardShortcutDisplayString);

        /// <summary>
        /// Registers keys specified in the 'BasicShortcuts' collection as global Phx hot keys.
        /// </summary>
        void RegisterGlobalKeys();

        /// <summary>
        /// Removes all global key used by Phx.
        /// </summary>
        void RemoveGlobalKeys();

        /// <summary>
        /// Removes current global keys and registers new ones.
        /// </summary>
        void RefreshGlobalKeys();

        /// <summary>
        /// Registers a key as a global key that can used when the applicaion is not focused, however, the windows process is still running.
        /// </summary>
        /// <param name="shortcut">Shortcut key to register</param>
        /// <param name="handler">Handler to fire</param>
        void RegisterGlobalKey(IPhxKeyboardShortcut shortcut, EventHandler<HotkeyEventArgs> handler);
      
        /// <summary>
        /// Removes a Global hot key.
        /// </summary>
        /// <param name="shortcut">the shortcut to remove</param>
        void RemoveGlobalKey(IPhxKeyboardShortcut shortcut);

        /// <summary>
        /// Removes a Global hot key.
        /// </summary>
        /// <param name="keyboardShortcutDisplayString">The shortcut key to remove, e.g. Alt + Shift + 1 </param>
        void RemoveGlobalKey(string keyboardShortcutDisplayString);

        /// <summary>
        /// Returns the requested PhxKeyboardShortcut or null if not found.
        /// </summary>
        /// <param name="keyboardShortcutDisplayString">The keyboard shortcut to look up.</param>
        /// <returns>Null, if the requested keyboard shortcut is not found.</returns>
        IPhxKeyboardShortcut GetKeyboardShortcut(string keyboardShortcutDisplayString);

        /// <summary>
        /// Returns the shortcuts that work across the whole application.
        /// </summary>
        IList<IPhxKeyboardShortcut> GetAppGlobalKeyboardShortcuts();

        /// <summary>
        /// Loads the given shortcut number into a G-series keyboard's G keys.
        /// </summary>
        void LoadShortcut(int shortcutNumber, GSeriesInputDeviceBase keyboardWithGKeys);

        /// <summary>
        /// True when a G-series keyboard is in use.
        /// </summary>
        bool IsGKeyboardEnabled();

        /// <summary>
        /// The highest G key the attached keyboard provides.
        /// </summary>
        GKeys MaxKeyboardGkeys { get; set; }

    }
}
