using System.Windows;

namespace Dranetia.Phoenix.UI.Login.ValidationRules
{
	/// <summary>
	/// This class serves as a Binding Proxy 
	/// in order to pass a Data Context that will be used in XAML validationrules
	/// </summary>
	public class BindingProxy : Freezable
	{
		/// <summary>
		/// Freezable subclasses must create their own type here so that WPF clones produce a
		/// BindingProxy.
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			return new BindingProxy();
		}

		/// <summary>
		/// Being a Freezable, this proxy inherits a data context inside resources, which lets
		/// validation rules outside the visual tree reach it.
		/// </summary>
		public object Data
		{
			get => GetValue(DataProperty);
			set => SetValue(DataProperty, value);
		}

		// Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty DataProperty =
			DependencyProperty.Register(nameof(Data),
										typeof(object),
										typeof(BindingProxy),
										new FrameworkPropertyMetadata(null, DataChanged));

		private static void DataChanged(DependencyObject d, DependencyPropertyChangedEventArgs eventArgs)
		{ }
	}
}
