using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Util.Keyboard
{
    /// <summary>
    /// A basic keyboard shortcut implementation that wraps a KeyGesture
    /// </summary>
    public class BasicKeyboardShortcut : IPhxKeyboardShortcut
    {
        public KeyGesture Gesture { get; set; }

        public BasicKeyboardShortcut(KeyGesture gesture)
        {
            this.Gesture = gesture;
        }

        /// <summary>
        /// This method returns a user friendly representation of the key gesture
        /// </summary>
        /// <returns></returns>
        public string DisplayString { get { return this.Gesture.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentCulture); } }
    }
}
