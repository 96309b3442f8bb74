/*
 * Declares four ImageSource dependency properties on a Button subclass, each with a CLR wrapper,
 * so a style or template can bind to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components.Buttons
{
    /// <summary>
    /// Button with separate images for the normal, hover, pressed and disabled states. This class
    /// only holds the images and has no logic choosing among them by state.
    /// </summary>
    public class HoverImageButton : Button
    {
        /// <summary>
        /// Each image is null until set.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = 
            DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(HoverImageButton), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The metadata sets no option flags, so a change does not by itself invalidate the
        /// button's layout or rendering; only elements bound to the property react.
        /// </summary>
        public static readonly DependencyProperty HoverImageProperty =
            DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(HoverImageButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(HoverImageButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PressedImageProperty = 
            DependencyProperty.Register("PressedImage", typeof(ImageSource), typeof(HoverImageButton), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// XAML, styles and bindings set the dependency property directly without calling these
        /// wrappers, so logic added to a setter here would be skipped in those cases.
        /// </summary>
        public ImageSource NormalImage
        {
            // The property is registered with type ImageSource, so GetValue gives null or an
            // ImageSource and the cast cannot fail.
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

        public ImageSource PressedImage
        {
            get { return (ImageSource)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }
    }
}
