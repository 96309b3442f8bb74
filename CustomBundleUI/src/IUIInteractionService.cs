/*
 * Contract for dialogs, file browsing, UI-thread dispatch, window handle access and shutdown.
 */
using System;
using System.Threading.Tasks;

namespace CustomBundleUI
{
	public interface IUIInteractionService
	{
		void ShowEulaDialog ();

		void ShowExitDialog ();

		void ShowErrorDialog (string message);
		
		/// <summary>
		/// Returns a task, so callers await the user's choice.
		/// </summary>
		Task<bool> ShowConfirmationDialog (string header, string message);

		string OpenFileBrowseDialog (string description, string initalPath);

		void RunOnUIThreadAsync (Action body);

		void RunOnUIThreadSync (Action body);

		void CloseUIAndExit ();

		IntPtr GetMainWindowHandle ();
	}
}
