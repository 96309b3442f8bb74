/*
 * Dialog window for editing retention limits; when it closes, it takes its result from its view
 * model and then tears the view model down.
 */
using System;
using System.ComponentModel;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits
{
	/// <summary>
	/// Interaction logic for RetentionLimitsEditorWindow.xaml
	/// </summary>
	public partial class RetentionLimitsEditorWindow : LargeHighVisibilityDialog
	{
		public RetentionLimitsEditorWindow()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Prefers the view model's ExplicitDialogResult when it has a value and falls back to the
		/// base ViewModel's DialogResult. It then calls Cleanup and clears DataContext.
		/// InvalidOperationException is swallowed and other exceptions are only logged.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			try
			{
				var vm = DataContext as RetentionLimitsEditorWindowViewModel;

				if (vm != null && vm.ExplicitDialogResult.HasValue)
				{
					DialogResult = vm.ExplicitDialogResult;
				}
				else if (ViewModel != null)
				{
					DialogResult = ViewModel.DialogResult;
				}

				Log.Debug($"Closing {Title}");
				vm.Cleanup();
				DataContext = null;
			}
			catch (InvalidOperationException)
			{
			}
			catch (Exception ex)
			{
				Log.DebugException(ex);
			}
		}
	}
}
