using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Expander that carries one header image for the collapsed state and another for the expanded
    /// state.
    /// </summary>
    public class SeExpander : Expander
    {
        public static readonly DependencyProperty CollapsedHeaderImageProperty;
        public static readonly DependencyProperty ExpandedHeaderImageProperty;

        /// <summary>
        /// Overriding the default style key makes the style keyed to SeExpander, not Expander's,
        /// supply the template.
        /// </summary>
        static SeExpander()
        {
            // Associate the custom control with the control type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SeExpander), new FrameworkPropertyMetadata(typeof(SeExpander)));

            // Neither image has a default value, so both are null until set.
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

        // The filter-pane members that filter views set on the expander.
        public static readonly DependencyProperty DynamicSizeProperty =
            DependencyProperty.Register(nameof(DynamicSize), typeof(bool), typeof(SeExpander), new FrameworkPropertyMetadata(false));

        /// <summary>Whether the expander sizes itself to its content up to its MaxHeight.</summary>
        public bool DynamicSize
        {
            get => (bool)GetValue(DynamicSizeProperty);
            set => SetValue(DynamicSizeProperty, value);
        }

        public static readonly DependencyProperty IsFilterEnabledProperty =
            DependencyProperty.Register(nameof(IsFilterEnabled), typeof(bool), typeof(SeExpander), new FrameworkPropertyMetadata(false));

        /// <summary>Whether a filter is applied, so that the header shows the clear command.</summary>
        public bool IsFilterEnabled
        {
            get => (bool)GetValue(IsFilterEnabledProperty);
            set => SetValue(IsFilterEnabledProperty, value);
        }

        public static readonly DependencyProperty LoadingTextProperty =
            DependencyProperty.Register(nameof(LoadingText), typeof(string), typeof(SeExpander), new FrameworkPropertyMetadata(null));

        /// <summary>The text shown while the filter is being applied.</summary>
        public string LoadingText
        {
            get => (string)GetValue(LoadingTextProperty);
            set => SetValue(LoadingTextProperty, value);
        }

        public static readonly DependencyProperty ClearFilterTextProperty =
            DependencyProperty.Register(nameof(ClearFilterText), typeof(string), typeof(SeExpander), new FrameworkPropertyMetadata(null));

        /// <summary>The text of the clear-filter command.</summary>
        public string ClearFilterText
        {
            get => (string)GetValue(ClearFilterTextProperty);
            set => SetValue(ClearFilterTextProperty, value);
        }

        public static readonly DependencyProperty ClearFilterCommandProperty =
            DependencyProperty.Register(nameof(ClearFilterCommand), typeof(ICommand), typeof(SeExpander), new FrameworkPropertyMetadata(null));

        /// <summary>Clears the filter.</summary>
        public ICommand ClearFilterCommand
        {
            get => (ICommand)GetValue(ClearFilterCommandProperty);
            set => SetValue(ClearFilterCommandProperty, value);
        }

        public static readonly DependencyProperty FilterOrHintTextProperty =
            DependencyProperty.Register(nameof(FilterOrHintText), typeof(string), typeof(SeExpander), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>The filter text the header edits.</summary>
        public string FilterOrHintText
        {
            get => (string)GetValue(FilterOrHintTextProperty);
            set => SetValue(FilterOrHintTextProperty, value);
        }

        public static readonly DependencyProperty FilterOrHintTextWatermarkProperty =
            DependencyProperty.Register(nameof(FilterOrHintTextWatermark), typeof(string), typeof(SeExpander), new FrameworkPropertyMetadata(null));

        /// <summary>The hint shown while the filter text is empty.</summary>
        public string FilterOrHintTextWatermark
        {
            get => (string)GetValue(FilterOrHintTextWatermarkProperty);
            set => SetValue(FilterOrHintTextWatermarkProperty, value);
        }
    }
}
