/*
 * Supplies a base color and two companion colors for a spinner and raises PropertyChanged on each
 * change so bindings follow. Setting BaseColor to a new value notifies first and then recomputes
 * the companions. CalculateColors sets them to fixed LightGray and Gray whatever the base color
 * is.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components
{
    public class ProgressSpinnerModel : INotifyPropertyChanged
    {
        private const float COLOR2_MULTIPLIER = 0.49803922f;
        private const float COLOR3_MULTIPLIER = 0.19607843f;

        private Color _baseColor = Colors.White;
        private Color _color2;
        private Color _color3;

        public ProgressSpinnerModel()
        {
            // The companion colors are filled in at construction, so they are set before any
            // BaseColor is assigned.
            CalculateColors();
        }

        public Color BaseColor
        {
            get { return _baseColor; }
            set
            {
                // Assigning an equal color raises nothing and recomputes nothing.
                if (_baseColor != value)
                {
                    _baseColor = value;
                    OnPropertyChanged("BaseColor");
                    CalculateColors();
                }
            }
        }

        private void CalculateColors()
        {
            Color2 = Colors.LightGray;
            Color3 = Colors.Gray;
        }

        public Color Color2
        {
            get { return _color2; }
            // These setters notify on every assignment, even when the value is unchanged.
            private set
            {
                _color2 = value;
                OnPropertyChanged("Color2");
            }
        }

        public Color Color3
        {
            get { return _color3; }
            private set
            {
                _color3 = value;
                OnPropertyChanged("Color3");
            }
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
