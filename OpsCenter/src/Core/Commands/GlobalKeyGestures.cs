using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Core.Commands
{
    /// <summary>
    /// The application's key gestures as their receivers read them. A window's GlobalKeybindingCommand is bound to
    /// <see cref="All"/> and hands each press on as a GlobalKeybindingCommandMessage (Prime hands on Return, Alt+Return
    /// and Home itself); the tab view binds the selected tab's own commands to the tab's gestures. The keys that
    /// TopWindowKeyUpDownHelper hands on as they go down and up (PageUp/PageDown, +/-, Ctrl(+Shift)+F/I, Alt) are not
    /// bound: a binding would take the key before the helper; the tab's shortcut set receives them.
    /// </summary>
    public static class GlobalKeyGestures
    {
        /// <summary>PTZ on the selected cell (the tab's ActivateCommand).</summary>
        public static readonly KeyGesture ActivatePtz = new KeyGesture(Key.Return);

        /// <summary>Digital PTZ on the selected cell (the tab's ActivateAltCommand).</summary>
        public static readonly KeyGesture ActivateDigitalPtz = new KeyGesture(Key.Return, ModifierKeys.Alt);

        /// <summary>The selected cell's PTZ camera to its home position (the tab's HomeCommand).</summary>
        public static readonly KeyGesture PtzHome = new KeyGesture(Key.Home);

        /// <summary>Out of the call-up dialog, PTZ or the maximized cell (the tab's EscapeCommand, on the tab view only).</summary>
        public static readonly KeyGesture Escape = new KeyGesture(Key.Escape);

        /// <summary>
        /// Every gesture that a GlobalKeybindingCommandMessage's receivers act on: the tab's PTZ keys, new tab, next and
        /// previous tab (TabContainerViewModel) and full-screen tab mode (TabWindowViewModel).
        /// </summary>
        public static readonly InputGesture[] All =
        {
            ActivatePtz,
            ActivateDigitalPtz,
            PtzHome,
            new KeyGesture(Key.T, ModifierKeys.Control),
            new KeyGesture(Key.Tab, ModifierKeys.Control),
            new KeyGesture(Key.Tab, ModifierKeys.Control | ModifierKeys.Shift),
            new KeyGesture(Key.E, ModifierKeys.Control | ModifierKeys.Shift),
        };
    }
}
