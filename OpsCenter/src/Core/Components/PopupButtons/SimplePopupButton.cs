/*
 * Gives BasePopupButton a text label, a tooltip and separate brushes for hover and active states.
 * The properties are plain dependency-property wrappers, so values can come from bindings or
 * styles, and the look comes from the default style found through the key set in the static
 * constructor.
 */
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Core.Components.PopupButtons
{
	public class SimplePopupButton : BasePopupButton
	{
		#region Properties

		/// <summary>
		/// Button text gets displayed inside the button
		/// </summary>
		public static readonly DependencyProperty ButtonTextProperty;
		/// <summary>
		/// The wrappers only call GetValue and SetValue; bindings and styles set the property
		/// without going through these accessors, so logic added to a setter would not run for
		/// them.
		/// </summary>
		public string ButtonText
		{
			get
			{
				return (string)GetValue(ButtonTextProperty);
			}
			set
			{
				SetValue(ButtonTextProperty, value);
			}
		}

		public static readonly DependencyProperty HoverBackgroundProperty;
		/// <summary>
		/// The property is registered with type Brush, so SetValue rejects a value of any other
		/// type and the cast in the getter holds.
		/// </summary>
		public Brush HoverBackground
		{
			get
			{
				return (Brush)GetValue(HoverBackgroundProperty);
			}
			set
			{
				SetValue(HoverBackgroundProperty, value);
			}
		}

		public static readonly DependencyProperty HoverForegroundProperty;
		public Brush HoverForeground
		{
			get
			{
				return (Brush)GetValue(HoverForegroundProperty);
			}
			set
			{
				SetValue(HoverForegroundProperty, value);
			}
		}

		public static readonly DependencyProperty HoverBorderBrushProperty;
		public Brush HoverBorderBrush
		{
			get
			{
				return (Brush)GetValue(HoverBorderBrushProperty);
			}
			set
			{
				SetValue(HoverBorderBrushProperty, value);
			}
		}

		public static readonly DependencyProperty ActiveBackgroundProperty;
		public Brush ActiveBackground
		{
			get
			{
				return (Brush)GetValue(ActiveBackgroundProperty);
			}
			set
			{
				SetValue(ActiveBackgroundProperty, value);
			}
		}

		public static readonly DependencyProperty ActiveForegroundProperty;
		public Brush ActiveForeground
		{
			get
			{
				return (Brush)GetValue(ActiveForegroundProperty);
			}
			set
			{
				SetValue(ActiveForegroundProperty, value);
			}
		}

		public static readonly DependencyProperty ActiveBorderBrushProperty;
		public Brush ActiveBorderBrush
		{
			get
			{
				return (Brush)GetValue(ActiveBorderBrushProperty);
			}
			set
			{
				SetValue(ActiveBorderBrushProperty, value);
			}
		}

		/// <summary>
		/// This can be used to show longer text only when hovering over the button
		/// </summary>
		public static readonly DependencyProperty ButtonTooltipProperty;
		/// <summary>
		/// Typed as object so the tooltip can hold text or any other content.
		/// </summary>
		public object ButtonTooltip
		{
			get
			{
				return GetValue(ButtonTooltipProperty);
			}
			set
			{
				SetValue(ButtonTooltipProperty, value);
			}
		}

		#endregion

		/// <summary>
		/// The static constructor runs before the type is first used, so every property is
		/// registered before any instance reads it.
		/// </summary>
		static SimplePopupButton()
		{
			ButtonTextProperty = DependencyProperty.Register("ButtonText", typeof(string), typeof(BasePopupButton));
			// Each brush defaults to Brushes.White, a frozen shared brush, so a new button has
			// white hover and active brushes until a style, binding or setter replaces them.
			HoverBackgroundProperty = DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
			HoverForegroundProperty = DependencyProperty.Register("HoverForeground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
			HoverBorderBrushProperty = DependencyProperty.Register("HoverBorderBrush", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
			ActiveBackgroundProperty = DependencyProperty.Register("ActiveBackground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
			ActiveForegroundProperty = DependencyProperty.Register("ActiveForeground", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
			ActiveBorderBrushProperty = DependencyProperty.Register("ActiveBorderBrush", typeof(Brush), typeof(SimplePopupButton), new FrameworkPropertyMetadata(Brushes.White));
			ButtonTooltipProperty = DependencyProperty.Register("ButtonTooltip", typeof(object), typeof(BasePopupButton));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SimplePopupButton), new FrameworkPropertyMetadata(typeof(SimplePopupButton)));
		}
	}
}
