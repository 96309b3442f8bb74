using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A text block that shows UntrimmedText shortened in the middle to the width it has: SetText runs whenever
    /// the text or the width changes. The base shows the text as it is; a derived block trims it.
    /// </summary>
    public class CenterTrimmedTextBlock : TextBlock
    {
        public static readonly DependencyProperty UntrimmedTextProperty = DependencyProperty.Register(
            "UntrimmedText", typeof(string), typeof(CenterTrimmedTextBlock),
            new PropertyMetadata(null, (d, e) => ((CenterTrimmedTextBlock)d).SetText(((CenterTrimmedTextBlock)d).ActualWidth)));

        public CenterTrimmedTextBlock()
        {
            SizeChanged += (s, e) =>
            {
                if (e.WidthChanged)
                {
                    SetText(e.NewSize.Width);
                }
            };
        }

        public string UntrimmedText
        {
            get => (string)GetValue(UntrimmedTextProperty);
            set => SetValue(UntrimmedTextProperty, value);
        }

        protected virtual void SetText(double availableWidth)
        {
            Text = UntrimmedText;
        }
    }
}
