using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A text box that shows a grey hint while it is empty.
    /// </summary>
    public class HintTextBox : TextBox
    {
        public static readonly DependencyProperty HintProperty =
            DependencyProperty.Register(nameof(Hint), typeof(string), typeof(HintTextBox),
                new PropertyMetadata(null, (d, e) => ((HintTextBox)d).UpdateHint()));

        private Brush _background;

        public HintTextBox()
        {
            Loaded += (s, e) => UpdateHint();
        }

        public string Hint
        {
            get { return (string)GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            UpdateHint();
        }

        private void UpdateHint()
        {
            var showHint = string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Hint);
            if (showHint)
            {
                _background = _background ?? Background;
                var hint = new TextBlock { Text = Hint, Foreground = Brushes.Gray, Margin = new Thickness(2, 0, 0, 0), FontStyle = FontStyles.Italic };
                Background = new VisualBrush(hint) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Center };
            }
            else if (_background != null)
            {
                Background = _background;
                _background = null;
            }
        }
    }
}
