/*
 * Expander with its own default style, looked up by its type, plus two image properties for the
 * header: one for the collapsed state and one for the expanded state. Which image shows is left
 * entirely to the style; the class only stores the two images.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components
{
    public class SeExpander : Expander
    {
        public static readonly DependencyProperty CollapsedHeaderImageProperty;
        public static readonly DependencyProperty ExpandedHeaderImageProperty;

        /// <summary>
        /// The static constructor runs once before the type is first used, so the style key
        /// override and both registrations happen only a single time.
        /// </summary>
        static SeExpander()
        {
            // Associate the custom control with the control type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SeExpander), new FrameworkPropertyMetadata(typeof(SeExpander)));

            // Default metadata leaves the image null until one is set.
            CollapsedHeaderImageProperty = DependencyProperty.Register(
                "CollapsedHeaderImage",
                typeof(ImageSource),
                typeof(SeExpander),
                new FrameworkPropertyMetadata());

            ExpandedHeaderImageProperty = DependencyProperty.Register(
                "ExpandedHeaderImage",
                typeof(ImageSource),
                typeof(SeExpander),
                new FrameworkPropertyMetadata());
        }

        public ImageSource CollapsedHeaderImage
        {
            get
            {
                return (ImageSource)GetValue(CollapsedHeaderImageProperty);
            }
            set
            {
                SetValue(CollapsedHeaderImageProperty, value);
            }
        }

        public ImageSource ExpandedHeaderImage
        {
            get
            {
                return (ImageSource)GetValue(ExpandedHeaderImageProperty);
            }
            set
            {
                SetValue(ExpandedHeaderImageProperty, value);
            }
        }
    }
}
