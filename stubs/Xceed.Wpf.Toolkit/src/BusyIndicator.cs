// Stand-in for the Xceed toolkit's BusyIndicator: its content, covered by a panel showing BusyContent while IsBusy.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty BusyContentProperty =
            DependencyProperty.Register(nameof(BusyContent), typeof(object), typeof(BusyIndicator), new PropertyMetadata("Please wait..."));

        public BusyIndicator()
        {
            Template = BuildTemplate();
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public object BusyContent
        {
            get => GetValue(BusyContentProperty);
            set => SetValue(BusyContentProperty, value);
        }

        private static ControlTemplate BuildTemplate()
        {
            var grid = new FrameworkElementFactory(typeof(Grid));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(IsEnabledProperty, new Binding(nameof(IsBusy))
                { RelativeSource = RelativeSource.TemplatedParent, Converter = new InverseConverter() });
            var cover = new FrameworkElementFactory(typeof(Border));
            cover.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)));
            cover.SetBinding(VisibilityProperty, new Binding(nameof(IsBusy))
                { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            var message = new FrameworkElementFactory(typeof(ContentPresenter));
            message.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            message.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            message.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(BusyContent)) { RelativeSource = RelativeSource.TemplatedParent });
            cover.AppendChild(message);
            grid.AppendChild(content);
            grid.AppendChild(cover);
            return new ControlTemplate(typeof(BusyIndicator)) { VisualTree = grid };
        }

        private sealed class InverseConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
        }
    }
}
