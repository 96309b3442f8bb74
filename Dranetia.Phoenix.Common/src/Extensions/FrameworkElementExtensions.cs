using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class FrameworkElementExtensions
    {
        /// <summary>Binds the element's property to the path on the source, one way, through the converter when one is given.</summary>
        public static BindingExpressionBase CreateBindingForProperty(this FrameworkElement element, DependencyProperty property, string path, object source, IValueConverter converter = null)
        {
            var binding = new Binding(path) { Source = source, Mode = BindingMode.OneWay, Converter = converter };
            return element.SetBinding(property, binding);
        }

        /// <summary>Takes the element out of the panel, content control, decorator or items control that holds it.</summary>
        public static void RemoveFromParent(this FrameworkElement element)
        {
            switch (element?.Parent)
            {
                case Panel panel:
                    panel.Children.Remove(element);
                    break;
                case ContentControl contentControl when ReferenceEquals(contentControl.Content, element):
                    contentControl.Content = null;
                    break;
                case Decorator decorator when ReferenceEquals(decorator.Child, element):
                    decorator.Child = null;
                    break;
                case ItemsControl itemsControl:
                    itemsControl.Items.Remove(element);
                    break;
            }
        }
    }
}
