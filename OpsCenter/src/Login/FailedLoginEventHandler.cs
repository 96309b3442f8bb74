using System.Windows.Interactivity;

using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Handler for a failed login attempt event. Clears the password box and focuses the password box.
    /// </summary>
    public class FailedLoginEventHandler : TargetedTriggerAction<LoginCredentialsView>
	{
		/// <summary>
		/// Focus is requested through the dispatcher so the user can retype the password straight
		/// after a failed attempt.
		/// </summary>
		protected override void Invoke(object parameter)
		{
			Target.passwordTextbox.Text = string.Empty;
			Target.passwordTextbox.DispatcherFocus(Dispatcher);
		}
    }
}
