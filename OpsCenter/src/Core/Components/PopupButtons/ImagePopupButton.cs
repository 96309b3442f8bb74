/*
 * Adds three image slots for normal, hover and disabled states to BasePopupButton; the class holds
 * no logic, so which image shows when is up to its default style, found through the key set in the
 * static constructor.
 */
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Core.Components.PopupButtons
{
	public class ImagePopupButton : BasePopupButton
	{
		static ImagePopupButton()
		{
			// All three images default to null until they are set, styled or bound.
			NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImagePopupButton), new FrameworkPropertyMetadata(null));
			HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ImagePopupButton), new FrameworkPropertyMetadata(null));
			DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(ImagePopupButton), new FrameworkPropertyMetadata(null));
			// Overriding the default style key makes WPF look up a style keyed by ImagePopupButton
			// instead of the base class style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ImagePopupButton), new FrameworkPropertyMetadata(typeof(ImagePopupButton)));
		}

		public ImagePopupButton()
		{
		}

		public static readonly DependencyProperty NormalImageProperty;
		public ImageSource NormalImage
		{
			get { return (ImageSource)GetValue(NormalImageProperty); }
			set { SetValue(NormalImageProperty, value); }
		}

		public static readonly DependencyProperty HoverImageProperty;
		public ImageSource HoverImage
		{
			get { return (ImageSource)GetValue(HoverImageProperty); }
			set { SetValue(HoverImageProperty, value); }
		}

		public static readonly DependencyProperty DisabledImageProperty;
		public ImageSource DisabledImage
		{
			get { return (ImageSource)GetValue(DisabledImageProperty); }
			set { SetValue(DisabledImageProperty, value); }
		}

	}
}
