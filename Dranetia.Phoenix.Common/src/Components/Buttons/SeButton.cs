/*
 * Gives a Button ten extra Brush dependency properties that describe how it looks when hovered,
 * pressed, disabled or focused. Each property is registered once as a static field and paired with
 * a CLR wrapper that only calls GetValue or SetValue. The button itself never reads these brushes.
 * A style or template binds to them, for example in triggers on IsMouseOver, IsPressed or
 * IsEnabled. No state is shared between the properties, and they can be set in any order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components.Buttons
{
    /// <summary>
    /// A button exposing brushes for the hover, pressed, disabled and focused states, for use by
    /// its template.
    /// </summary>
    public class SeButton : Button
    {
        /// <summary>
        /// Every state brush defaults to Transparent, so a state left unset draws nothing rather
        /// than falling back to Background or Foreground.
        /// </summary>
        public static readonly DependencyProperty HoverBackgroundProperty =
            DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// XAML and bindings set this value through the property system directly, so any logic
        /// added to this setter would not run for them.
        /// </summary>
        public Brush HoverBackground
        {
            // The cast holds because the property is registered with type Brush, so SetValue
            // rejects values of any other type.
            get { return (Brush) GetValue(HoverBackgroundProperty); }
            set { SetValue(HoverBackgroundProperty, value); }
        }

        /// <summary>
        /// The string "HoverBorderBrush" must stay identical to the wrapper's name, or XAML will
        /// not resolve the property.
        /// </summary>
        public static readonly DependencyProperty HoverBorderBrushProperty =
            DependencyProperty.Register("HoverBorderBrush", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        public Brush HoverBorderBrush
        {
            get { return (Brush) GetValue(HoverBorderBrushProperty); }
            set { SetValue(HoverBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty PressedBackgroundProperty =
            DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// Like the other state brushes, this one is only a value store; a trigger in the template
        /// has to swap it in for Background while pressed.
        /// </summary>
        public Brush PressedBackground
        {
            get { return (Brush) GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        public static readonly DependencyProperty PressedBorderBrushProperty =
            DependencyProperty.Register("PressedBorderBrush", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        public Brush PressedBorderBrush
        {
            get { return (Brush) GetValue(PressedBorderBrushProperty); }
            set { SetValue(PressedBorderBrushProperty, value); }
        }

        /// <summary>
        /// Both disabled brushes apply only when IsEnabled is false and the template reacts to
        /// that.
        /// </summary>
        public static readonly DependencyProperty DisabledBackgroundProperty =
            DependencyProperty.Register("DisabledBackground", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        public Brush DisabledBackground
        {
            get { return (Brush)GetValue(DisabledBackgroundProperty); }
            set { SetValue(DisabledBackgroundProperty, value); }
        }

        public static readonly DependencyProperty DisabledBorderBrushProperty =
            DependencyProperty.Register("DisabledBorderBrush", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        public Brush DisabledBorderBrush
        {
            get { return (Brush)GetValue(DisabledBorderBrushProperty); }
            set { SetValue(DisabledBorderBrushProperty, value); }
        }

        /// <summary>
        /// A Transparent default here makes disabled text invisible unless the brush is set.
        /// </summary>
        public static readonly DependencyProperty DisabledForegroundProperty =
            DependencyProperty.Register("DisabledForeground", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        public Brush DisabledForeground
        {
            get { return (Brush)GetValue(DisabledForegroundProperty); }
            set { SetValue(DisabledForegroundProperty, value); }
        }

        /// <summary>
        /// Only a border brush exists for the focused state; the background stays as it is.
        /// </summary>
        public static readonly DependencyProperty FocusedBorderBrushProperty =
            DependencyProperty.Register("FocusedBorderBrush", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// Changing this brush needs no re-layout, so the metadata sets no layout flags.
        /// </summary>
        public Brush FocusedBorderBrush
        {
            get { return (Brush)GetValue(FocusedBorderBrushProperty); }
            set { SetValue(FocusedBorderBrushProperty, value); }
        }

        /// <summary>
        /// With the Transparent default, hovering hides the button's text unless this brush is set,
        /// just as DisabledForeground does for disabled text.
        /// </summary>
        public static readonly DependencyProperty HoverForegroundProperty =
            DependencyProperty.Register("HoverForeground", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// Kept separate from Foreground, so the normal text colour comes back once the hover state
        /// ends.
        /// </summary>
        public Brush HoverForeground
        {
            get { return (Brush)GetValue(HoverForegroundProperty); }
            set { SetValue(HoverForegroundProperty, value); }
        }

        public static readonly DependencyProperty PressedForegroundProperty =
            DependencyProperty.Register("PressedForeground", typeof(Brush), typeof(SeButton),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// A template reading this brush while pressed shows no text under the Transparent default.
        /// </summary>
        public Brush PressedForeground
        {
            get { return (Brush)GetValue(PressedForegroundProperty); }
            set { SetValue(PressedForegroundProperty, value); }
        }
    }
}
