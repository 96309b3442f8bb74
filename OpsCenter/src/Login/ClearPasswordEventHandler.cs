using System.Windows.Interactivity;

namespace Dranetia.Phoenix.UI.Login
{
	/// <summary>
	/// Event trigger handler that clears the login password input.
	/// </summary>
	public class ClearPasswordEventHandler : TargetedTriggerAction<LoginCredentialsView>
	{
		/// <summary>
		/// Clears only the password input and leaves the username as entered.
		/// </summary>
		protected override void Invoke(object parameter)
		{
			Target.passwordTextbox.Text = string.Empty;
		}
	}
}
