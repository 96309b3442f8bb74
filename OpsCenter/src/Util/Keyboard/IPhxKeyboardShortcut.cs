namespace Dranetia.Phoenix.UI.Util.Keyboard
{
    /// <summary>
    /// This class is a wrapper around NHotkeys.  It is used to overcome limitations
    /// on NHotkey, such as ability to set a more friendly display string.
    /// </summary>
    public interface IPhxKeyboardShortcut
    {
        /// <summary>
        /// The friendly string.
        /// </summary>
        string DisplayString { get; }
    }
}
