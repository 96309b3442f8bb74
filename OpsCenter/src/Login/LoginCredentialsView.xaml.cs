/*
 * Puts the caret in the username box with its text selected each time the credentials view becomes
 * visible.
 */
using System.Windows;
using System.Windows.Controls;

using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Login
{
	/// <summary>
	/// Interaction logic for LoginCredentialsView.xaml
	/// </summary>
	public partial class LoginCredentialsView : UserControl
	{
		public LoginCredentialsView()
		{
			InitializeComponent();
		}

		private void UserControl_IsVisibleChanged(
			object sender,
			DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
				usernameTextbox.SelectAll();
				// Focus is set through the dispatcher, and with all text selected, typing replaces
				// the old username.
				usernameTextbox.DispatcherFocus(Dispatcher);
			}
		}
	}
}
