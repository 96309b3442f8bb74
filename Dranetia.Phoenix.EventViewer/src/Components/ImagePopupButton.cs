/*
 * Adds three image dependency properties to a popup button, for the normal, hover and disabled
 * looks, each defaulting to null. The CLR properties only wrap GetValue and SetValue, so bindings,
 * styles and templates all go through the registered dependency properties.
 */
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.EventViewer.Components
{
    public class ImagePopupButton : BasePopupButton
    {
        public static readonly DependencyProperty NormalImageProperty;
        public static readonly DependencyProperty HoverImageProperty;
        public static readonly DependencyProperty DisabledImageProperty;

        /// <summary>
        /// All registrations happen once, when the type is initialized. Overriding DefaultStyleKey
        /// makes WPF look up the default style keyed on ImagePopupButton rather than on
        /// BasePopupButton, so a template for this type can show the images.
        /// </summary>
        static ImagePopupButton()
        {
            NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImagePopupButton), new FrameworkPropertyMetadata(null));
            HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ImagePopupButton), new FrameworkPropertyMetadata(null));
            DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(ImagePopupButton), new FrameworkPropertyMetadata(null));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImagePopupButton), new FrameworkPropertyMetadata(typeof(ImagePopupButton)));
        }

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }

        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }
    }
}
