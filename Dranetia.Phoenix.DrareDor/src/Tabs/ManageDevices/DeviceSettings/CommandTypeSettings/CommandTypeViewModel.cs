/*
 * Wraps one device setting as a command that can be run on the selected devices. The command is
 * enabled only when at least one device is selected and the setting is writeable. When run, it
 * first asks the user to confirm if the setting's schema requires it. It then sends every value of
 * the setting to the client service in one SetConfig call, and shows an error dialog if any errors
 * come back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.CommandTypeSettings
{
	public class CommandTypeViewModel : SeObservableObject
	{
		private readonly IGlobalWindowManager _windowMgr;
		private readonly IClientService _clientService;
		private readonly DeviceSettingModel _deviceSettingModel;
		private readonly int _selectedDeviceCount;


		public IAsyncCommand DeviceCommand { get; private set; }

		public string Name => _deviceSettingModel.Name;

		/// <summary>
		/// Returns false when no devices are selected; otherwise it returns true only if the
		/// setting model is non-null and writeable, since the null-conditional turns a null model
		/// into false.
		/// </summary>
		public bool CanExecute
		{
			get
			{
				if (_selectedDeviceCount == 0)
				{
					return false;
				}

				return _deviceSettingModel?.IsWriteable == true;
			}
		}

		public CommandTypeViewModel(IGlobalWindowManager windowMgr,
								IClientService clientService,
								DeviceSettingModel deviceSettingModel,
								int selectedDeviceCount)
		{
			_windowMgr = windowMgr;
			_clientService = clientService;
			_deviceSettingModel = deviceSettingModel;
			_selectedDeviceCount = selectedDeviceCount;

			NotifyPropertyChanged(nameof(CanExecute));
			DeviceCommand = new AsyncDelegateCommand(ExecuteDeviceCommand, CanExecuteDeviceCommand);
		}

		/// <summary>
		/// Raises a change notice for CanExecute each time the command's availability is queried,
		/// so bindings to CanExecute refresh along with the command state.
		/// </summary>
		private bool CanExecuteDeviceCommand()
		{
			NotifyPropertyChanged(nameof(CanExecute));

			return CanExecute;
		}

		/// <summary>
		/// Confirmation is requested only when the schema's IsConfirm flag is set; otherwise
		/// confirm stays true and the values are sent at once. An error list of any non-zero size
		/// produces a single error dialog naming the setting.
		/// </summary>
		private async Task ExecuteDeviceCommand()
		{
			bool confirm = true;

			if (_deviceSettingModel.Schema.IsConfirm)
			{
				confirm = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(Name,
					string.Format(PhoenixStrings.DeviceCommandConfirmation, Name),
					new DialogButtonModel(PhoenixStrings.CancelButton, null, false, true),
					new DialogButtonDefault(PhoenixStrings.OkButton, null))).Value;
			}

			if (confirm)
			{
				var values = new List<DeviceSettingValueModel>();

				// Collects the Value of each entry in Values, in enumeration order, so all of them
				// go to the server in one request.
				foreach (var setting in _deviceSettingModel.Values)
				{
					values.Add(setting.Value);
				}

				var errors = await _clientService.SetConfig(values);

				//If there is a failure
				if (errors.Count > 0)
				{
					_windowMgr.ShowErrorDialog(string.Format(PhoenixStrings.CommandFailureTitle, Name),
						string.Format(PhoenixStrings.CommandFailureMessage, Name));
				}
			}
		}
	}
}
