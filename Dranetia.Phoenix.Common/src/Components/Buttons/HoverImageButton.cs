using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components.Buttons
{
    /// <summary>
    /// The product's image button (its look, with the hover image, comes from the theme's style).
    /// </summary>
    public class HoverImageButton : Button
    {
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register(nameof(NormalImage), typeof(ImageSource), typeof(HoverImageButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty HoverImageProperty =
            DependencyProperty.Register(nameof(HoverImage), typeof(ImageSource), typeof(HoverImageButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.Register(nameof(PressedImage), typeof(ImageSource), typeof(HoverImageButton), new FrameworkPropertyMetadata(null));

        /// <summary>The image shown at rest.</summary>
        public ImageSource NormalImage
        {
            get => (ImageSource)GetValue(NormalImageProperty);
            set => SetValue(NormalImageProperty, value);
        }

        /// <summary>The image shown while the mouse is over the button.</summary>
        public ImageSource HoverImage
        {
            get => (ImageSource)GetValue(HoverImageProperty);
            set => SetValue(HoverImageProperty, value);
        }

        /// <summary>The image shown while the button is pressed.</summary>
        public ImageSource PressedImage
        {
            get => (ImageSource)GetValue(PressedImageProperty);
            set => SetValue(PressedImageProperty, value);
        }
    }
}
