using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// Where one monitor sits on a monitor wall's layout, in pixels, and whether it is selected in the editor.
    /// </summary>
    public class MonitorPositionModel : SeObservableObject
    {
        public const int DefaultWidth = 160;
        public const int DefaultHeight = 90;

        private int _left;
        private int _top;
        private int _width = DefaultWidth;
        private int _height = DefaultHeight;
        private bool _isSelected;

        public MonitorPositionModel(MonitorModel monitor)
        {
            Monitor = monitor;
        }

        public MonitorModel Monitor { get; }

        public string MonitorId => Monitor?.Id;

        public int Left { get => _left; set => Set(ref _left, value); }

        public int Top { get => _top; set => Set(ref _top, value); }

        public int Width { get => _width; set => Set(ref _width, value); }

        public int Height { get => _height; set => Set(ref _height, value); }

        public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }
    }
}
