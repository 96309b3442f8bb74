using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components.Buttons
{
    /// <summary>Finds the normal and hover images of a button from a resource key prefix ("{prefix}Image", "{prefix}HoverImage").</summary>
    public class ImageNamePrefixHelper
    {
        private readonly FrameworkElement _element;
        private readonly string _prefix;
        private readonly bool _withPressed;

        public ImageNamePrefixHelper(FrameworkElement element, string prefix, bool withPressed)
        {
            _element = element;
            _prefix = prefix;
            _withPressed = withPressed;
        }

        public ImageSource NormalImage { get; private set; }
        public ImageSource HoverImage { get; private set; }
        public ImageSource PressedImage { get; private set; }

        public void GetImages()
        {
            NormalImage = Find(_prefix + "Image");
            HoverImage = Find(_prefix + "HoverImage") ?? NormalImage;
            if (_withPressed) PressedImage = Find(_prefix + "PressedImage") ?? HoverImage;
        }

        private ImageSource Find(string key) =>
            (_element?.TryFindResource(key) ?? Application.Current?.TryFindResource(key)) as ImageSource;
    }
}
