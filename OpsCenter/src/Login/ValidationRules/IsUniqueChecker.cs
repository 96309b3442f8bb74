/*
 * Holds a bindable IsUnique flag that MonitorNumberValidation reads to reject a monitor number.
 */
using System.Windows;

namespace Dranetia.Phoenix.UI.Login.ValidationRules
{
	public class IsUniqueChecker : DependencyObject
	{
		/// <summary>
		/// The default of true means validation passes until a binding sets false.
		/// </summary>
		public static readonly DependencyProperty IsUniqueProperty =
			DependencyProperty.Register(nameof(IsUnique),
										typeof(bool),
										typeof(IsUniqueChecker),
										new FrameworkPropertyMetadata(true, IsUniqueChanged));

		/// <summary>
		/// The callback does nothing.
		/// </summary>
		private static void IsUniqueChanged(DependencyObject d, DependencyPropertyChangedEventArgs eventArgs)
		{ }

		public bool IsUnique
		{
			get => (bool)GetValue(IsUniqueProperty);

			set => SetValue(IsUniqueProperty, value);
		}
	}
}
