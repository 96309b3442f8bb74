using Dranetia.Phoenix.Common;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The clock that the windows show when the user prefers the time in the window. The preferences switch it on
    /// and off; only that switch is called.
    /// </summary>
    public class LiveClock : NotifyPropertyChangedBase
    {
        private bool _isEnabled;

        public static LiveClock Instance { get; } = new LiveClock();

        public bool IsEnabled
        {
            get => _isEnabled;
            set => Set(ref _isEnabled, value);
        }
    }
}
