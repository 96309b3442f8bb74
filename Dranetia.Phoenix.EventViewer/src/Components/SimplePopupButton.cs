/*
 * Adds styling properties to a popup button: a text, plus background, foreground and border
 * brushes for a hover state and for an active state, for a control template to bind to. The static
 * constructor registers them and sets the default style key, so WPF looks up a theme style keyed
 * on this type.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dranetia.Phoenix.EventViewer.Components
{
    public class SimplePopupButton : BasePopupButton
    {
        #region Dependency Properties

        /// <summary>
        /// Assigned once in the static constructor, which runs before any instance exists, so the
        /// wrappers below never see them unset.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty;
        public static readonly DependencyProperty HoverBackgroundProperty;
        public static readonly DependencyProperty HoverForegroundProperty;
        public static readonly DependencyProperty HoverBorderBrushProperty;
        public static readonly DependencyProperty ActiveBackgroundProperty;
        public static readonly DependencyProperty ActiveForegroundProperty;
        public static readonly DependencyProperty ActiveBorderBrushProperty;

        #endregion

        #region Constructors

        // Dependency property constructor
        static SimplePopupButton()
        {
            ButtonTextProperty = DependencyProperty.Register("ButtonText", typeof(string), typeof(BasePopupButton));
            HoverBackgroundProperty = DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
            HoverForegroundProperty = DependencyProperty.Register("HoverForeground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
            HoverBorderBrushProperty = DependencyProperty.Register("HoverBorderBrush", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
            ActiveBackgroundProperty = DependencyProperty.Register("ActiveBackground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
            ActiveForegroundProperty = DependencyProperty.Register("ActiveForeground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
            ActiveBorderBrushProperty = DependencyProperty.Register("ActiveBorderBrush", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
            // Without this override the type would pick up its base class's default style instead
            // of one keyed on SimplePopupButton.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SimplePopupButton), new FrameworkPropertyMetadata(typeof(SimplePopupButton)));
        }

        #endregion

        #region CLR Properties

        /// <summary>
        /// These wrappers only forward to GetValue and SetValue; XAML, bindings and styles set the
        /// dependency properties directly, so logic added to a setter would not run for them.
        /// </summary>
        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// By default all six brush properties return the same frozen Brushes.White instance, so a
        /// caller cannot change the default in place and must assign a new brush.
        /// </summary>
        public Brush HoverBackground
        {
            get { return (Brush)GetValue(HoverBackgroundProperty); }
            set { SetValue(HoverBackgroundProperty, value); }
        }

        public Brush HoverForeground
        {
            get { return (Brush)GetValue(HoverForegroundProperty); }
            set { SetValue(HoverForegroundProperty, value); }
        }

        public Brush HoverBorderBrush
        {
            get { return (Brush)GetValue(HoverBorderBrushProperty); }
            set { SetValue(HoverBorderBrushProperty, value); }
        }

        /// <summary>
        /// The active-state brushes are separate from the hover ones; nothing in this class selects
        /// between the two sets.
        /// </summary>
        public Brush ActiveBackground
        {
            get { return (Brush)GetValue(ActiveBackgroundProperty); }
            set { SetValue(ActiveBackgroundProperty, value); }
        }

        public Brush ActiveForeground
        {
            get { return (Brush)GetValue(ActiveForegroundProperty); }
            set { SetValue(ActiveForegroundProperty, value); }
        }

        public Brush ActiveBorderBrush
        {
            get { return (Brush)GetValue(ActiveBorderBrushProperty); }
            set { SetValue(ActiveBorderBrushProperty, value); }
        }

        #endregion
    }
}
