/*
 * Backs the users section of the device settings screen. It shows the user name of the selected
 * devices and lets the operator set a new password, create a user or log devices out, sending each
 * change to the selected devices through the client service. Password and user name changes are
 * built by finding the password or "User Name" setting in the root group's tree and overwriting
 * the value objects that belong to the selected devices. Commands take the password and
 * repeat-password fields as their parameter and empty them when done. While a save runs,
 * IsExecutingCommand blocks further saves, and incoming device list messages clear it once every
 * selected device has reported back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
	public class DeviceUsersSettingGroupViewModel : CommonViewModelBase
	{
		private readonly DeviceSettingsViewModel _deviceSettingsViewModel;
		private readonly RootSettingGroupModel _rootSettingGroupModel;
		private readonly IClientService _clientService;
		private readonly IGlobalWindowManager _windowMgr;
		private readonly ConfigLoader _configLoader;
		private readonly IAppEnvironment _appEnvironment;
		private readonly IUserLoginService _userLoginService;
		private bool _isSettingPassword = false;
		private bool _isChangePasswordInProgress = false;
		/// <summary>
		/// Devices among the selection that have reported through a device list message while the
		/// busy flag is up; it is emptied at the start of each save and once every selected device
		/// is in it.
		/// </summary>
		private readonly List<ICanConfig> _deviceUpdateList = new List<ICanConfig>();
		private string _userName;

		public DeviceUsersSettingGroupViewModel(DeviceSettingsViewModel deviceSettingsViewModel, RootSettingGroupModel rootSettingGroupModel, IClientService clientService,
			IGlobalWindowManager windowMgr, IAppEnvironment appEnvironment, ConfigLoader configLoader, IUserLoginService userLoginService)
		{
			_deviceSettingsViewModel = deviceSettingsViewModel;
			_rootSettingGroupModel = rootSettingGroupModel;
			_clientService = clientService;
			_windowMgr = windowMgr;
			_configLoader = configLoader;
			_appEnvironment = appEnvironment;
			_userLoginService = userLoginService;
			ChangePasswordCommand = new RelayCommand(ExecuteShowChangePasswordCommand, CanExecuteShowChangePasswordCommand);
			CancelCommand = new RelayCommand<object>(ExecuteCancelCommand);
			SaveNewPasswordCommand = new AsyncDelegateCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand);
			LogOutCommand = new AsyncDelegateCommand(ExecuteLogOutCommand, CanExecuteLogOutCommand);
			AddNewUserCommand = new AsyncDelegateCommand<object>(ExecuteAddNewUserCommand, CanExecuteAddNewUserCommand);
			// This ties the instance to the default messenger until Cleanup unregisters it, so
			// Cleanup must run when the view model is discarded or the handler keeps receiving
			// messages.
			Messenger.Default.Register<DeviceListMessage>(this, DeviceListMessageReceived);
		}

		public RelayCommand ChangePasswordCommand { get; private set; }

		public ICommand CancelCommand { get; private set; }

		public IAsyncCommand<object> SaveNewPasswordCommand { get; private set; }

		public IAsyncCommand LogOutCommand { get; private set; }

		public IAsyncCommand<object> AddNewUserCommand { get; private set; }

		public IList<ICanConfig> SelectedItems
		{
			get
			{
				return _deviceSettingsViewModel.SelectedItems;
			}
		}

		/// <summary>
		/// With more than one device selected this shows the mixed-results label; with one device
		/// it shows that device's user name only while the authentication view is hidden, and
		/// otherwise an empty string.
		/// </summary>
		public string SelectedDeviceUserName
		{
			get
			{
				if (IsMixedSelection)
				{
					return PhoenixStrings.MixedResultsLabel;
				}

				return SelectedItems.Any() && _deviceSettingsViewModel.IsDeviceAuthenticationVisible == false ? SelectedItems[0].UserName : string.Empty;
			}
		}

		public bool IsMixedSelection
		{
			get { return SelectedItems != null && SelectedItems.Count > 1; }
		}

		public bool IsSettingPassword
		{
			get { return _isSettingPassword; }
			set { this.Set(ref _isSettingPassword, value); }
		}

		/// <summary>
		/// Schema cannot be null here because the password search only matches settings that have a
		/// schema; the option shows only when that setting is write-only.
		/// </summary>
		public bool IsChangePasswordVisible
		{
			get
			{
				var passwordSetting = this.GetPasswordSettings(_rootSettingGroupModel.ChildSettings);
				return passwordSetting != null && passwordSetting.Schema.IsWriteOnly;
			}
		}

		public string UserName
		{
			get { return _userName; }
			set { Set(ref _userName, value); }
		}

		/// <summary>
		/// True only when something is selected, the authentication view is hidden and no selected
		/// device has a user name; e.g. two devices with empty names give true, but one named
		/// device among them gives false.
		/// </summary>
		public bool ShowCreateNewUserView
		{
			get
			{
				return SelectedItems.Any() && !_deviceSettingsViewModel.IsDeviceAuthenticationVisible ? SelectedItems.All(details => string.IsNullOrEmpty(details.UserName)) : false;
			}
		}

		public bool IsExecutingCommand
		{
			get { return _isChangePasswordInProgress; }
			set { Set(ref _isChangePasswordInProgress, value); }
		}

		/// <summary>
		/// Counts distinct selected devices that report back while a command runs. Example: with A
		/// and B selected, a message for A adds A; a repeat for A or a message for an unselected
		/// device is ignored; a message for B makes both counts 2 with every selected ID present,
		/// so the busy flag drops and the list empties.
		/// </summary>
		private void DeviceListMessageReceived(DeviceListMessage notificationMessage)
		{
			if (notificationMessage == null)
			{
				return;
			}
			if (SelectedItems != null && IsExecutingCommand)
			{
				if (SelectedItems.Any(device => device.ID.Equals(notificationMessage.Device.ID)) && !_deviceUpdateList.Any(device => device.ID.Equals(notificationMessage.Device.ID)))
				{
					_deviceUpdateList.Add(notificationMessage.Device);
				}
				if ((SelectedItems.Count == _deviceUpdateList.Count) && !SelectedItems.Where(d => !_deviceUpdateList.Select(d1 => d1.ID).Contains(d.ID)).Any())
				{
					IsExecutingCommand = false;
					_deviceUpdateList.Clear();
				}
			}
		}

		/// <summary>
		/// Saving needs both password fields present, non-empty and equal, and no save already
		/// running.
		/// </summary>
		private bool CanExecuteSaveCommand(object parameter)
		{
			if (parameter == null)
			{
				return false;
			}

			return !IsExecutingCommand && IsValidPassword(parameter);
		}

		/// <summary>
		/// The busy flag is raised before anything is sent, so CanExecuteSaveCommand is false for
		/// the whole call; the finally block lowers it even if sending or refreshing throws, and
		/// any exception is only logged.
		/// </summary>
		private async Task ExecuteSaveCommand(object parameter)
		{
			IsExecutingCommand = true;
			try
			{
				_deviceUpdateList.Clear();
				// The parameter must be an object array holding the masked fields; any other type
				// makes this cast throw, which the catch logs.
				var userPasswordProvider = ((object[])parameter).GetFirstOrDefault<IHaveMaskedText>();
				// This writes the typed text into the shared password value objects of the
				// selected devices before sending them; the devices returned as failed are passed
				// to the error dialog.
				var failedDevices = await _clientService.SetConfig(ProvidePasswordSettingConfig(userPasswordProvider));
				_windowMgr.ShowDeviceErrorDialog(failedDevices, PhoenixStrings.FailedDialogTitle, PhoenixStrings.SetConfigErrorDialogMessage);
				this.Clear(parameter);
				await _deviceSettingsViewModel.Refresh();
			}
			catch (Exception e)
			{
				Log.DebugException("Exception occurred while performing save operation", e);
			}
			finally
			{
				IsExecutingCommand = false;
			}
		}

		/// <summary>
		/// Unlike saving, adding a user needs a non-empty user name but does not check the busy
		/// flag.
		/// </summary>
		private bool CanExecuteAddNewUserCommand(object parameter)
		{
			if (parameter == null || string.IsNullOrEmpty(UserName))
			{
				return false;
			}

			return IsValidPassword(parameter);
		}

		private async Task ExecuteAddNewUserCommand(object parameter)
		{
			try
			{
				// This runs before any settings are built, so an exception from it ends the
				// command in the catch with nothing sent.
				_userLoginService.CheckWorkstationAccountStatus();
				var userPasswordProvider = ((object[])parameter).GetFirstOrDefault<IHaveMaskedText>();
				List<DeviceSettingValueModel> settings = new List<DeviceSettingValueModel>();
				// Without child settings nothing is built and an empty list is sent.
				if (_rootSettingGroupModel.ChildSettings != null)
				{
					var passwordsList = this.ProvidePasswordSettingConfig(userPasswordProvider);
					var userNamesList = this.ProvideUserNameSettingConfig(this.UserName);
					settings.AddRange(passwordsList);
					settings.AddRange(userNamesList);
				}

				// The cached configuration of each value's host is cleared before the new values
				// are sent.
				foreach (DeviceSettingValueModel device in settings)
				{
					_configLoader.ClearConfigCache(device.HostID);
				}

				var result = await _clientService.SetConfig(settings);
				// The error dialog opens only when at least one device failed.
				if (result != null && result.Count > 0)
				{
					_windowMgr.ShowDeviceErrorDialog(result, PhoenixStrings.FailedDialogTitle, PhoenixStrings.SetConfigErrorDialogMessage);
				}

				await _deviceSettingsViewModel.Refresh();
				Clear(parameter);
			}
			catch (Exception ex)
			{
				Log.DebugException("Error occured while adding new user", ex);
			}
			finally
			{
				// The user name is emptied whether the add succeeded or failed, which also
				// disables AddNewUserCommand until a new name is typed.
				UserName = string.Empty;
			}
		}

		/// <summary>
		/// Finds the password setting and keeps the value objects whose key matches a selected
		/// device's DeviceID. It writes the masked text into each one, or an empty string when no
		/// provider is given. The returned objects are the ones held in the setting tree, so the
		/// new value shows there too.
		/// </summary>
		private IList<DeviceSettingValueModel> ProvidePasswordSettingConfig(IHaveMaskedText passwordProvider = null)
		{
			var selectedDevices = SelectedItems.OfType<DrareDorDeviceModel>().ToList();
			var result = GetPasswordSettings(_rootSettingGroupModel.ChildSettings).Values.Where(setting => selectedDevices.Any(device => device.DeviceID.Equals(setting.Key))).Select(
				device => device.Value).ToList();

			if (passwordProvider != null)
			{
				result.ForEach(device =>
				{
					device.Value = passwordProvider.MaskedText;
				});
			}
			else
			{
				result.ForEach(device =>
				{
					device.Value = string.Empty;
				});
			}

			return result;
		}

		/// <summary>
		/// Uses the same selection as the password case, but on the "User Name" setting, and writes
		/// the given name (null by default) into each matching value.
		/// </summary>
		private IList<DeviceSettingValueModel> ProvideUserNameSettingConfig(string username = null)
		{
			var selectedDevices = SelectedItems.OfType<DrareDorDeviceModel>().ToList();
			var result = GetUserNameSettingConfig(_rootSettingGroupModel.ChildSettings).Values.Where(setting => selectedDevices.Any(device => device.DeviceID.
			Equals(setting.Key))).Select(device => device.Value).ToList();
			result.ForEach(device =>
			{
				device.Value = username;
			});

			return result;
		}

		/// <summary>
		/// Depth-first search for the setting named "User Name". Non-empty groups are searched in
		/// order until the setting has been found.
		/// </summary>
		private DeviceSettingModel GetUserNameSettingConfig(IList<DeviceSettingModel> settingModels)
		{
			DeviceSettingModel userNameSetting = null;
			foreach (var setting in settingModels)
			{
				// A direct match at this level is still taken after one has been found, so the
				// last matching sibling wins. Groups are searched only while nothing has been
				// found, and a group search that finds nothing leaves the result null.
				if (setting.Name.Equals("User Name"))
				{
					userNameSetting = setting;
				}
				else if (userNameSetting == null && setting is DeviceSettingGroupModel && (setting as DeviceSettingGroupModel).ChildSettings.Any())
				{
					userNameSetting = GetUserNameSettingConfig((setting as DeviceSettingGroupModel).ChildSettings);
				}
			}

			return userNameSetting;
		}

		/// <summary>
		/// Same search as GetUserNameSettingConfig, matching on a password schema; groups are
		/// searched until the setting has been found.
		/// </summary>
		private DeviceSettingModel GetPasswordSettings(IList<DeviceSettingModel> settingModels)
		{
			DeviceSettingModel passwordSetting = null;
			foreach (var setting in settingModels)
			{
				// Only settings with a schema can match, which lets callers read Schema from the
				// result without a null check.
				if (setting.Schema != null && setting.Schema.IsPassword)
				{
					passwordSetting = setting;
				}
				else if (passwordSetting == null && setting is DeviceSettingGroupModel && (setting as DeviceSettingGroupModel).ChildSettings.Any())
				{
					passwordSetting = GetPasswordSettings((setting as DeviceSettingGroupModel).ChildSettings);
				}
			}

			return passwordSetting;
		}

		/// <summary>
		/// Logging out is allowed only when a password setting exists and is writeable; no password
		/// setting gives false.
		/// </summary>
		private bool CanExecuteLogOutCommand()
		{
			var passwordSetting = this.GetPasswordSettings(_rootSettingGroupModel.ChildSettings);
			return passwordSetting?.IsWriteable ?? false;
		}

		private async Task ExecuteLogOutCommand()
		{
			// Only devices that are authorized and have a user name are logged out; each one gets
			// a credentials entry with an empty user name.
			var filteredItems = SelectedItems.OfType<DrareDorDeviceModel>().Where(device => device.Authorized.GetValueOrDefault() && !string.IsNullOrEmpty(device.UserName)).ToList();
			var deviceCredentialList = new List<DeviceCredentialsModel>();
			foreach (var tempDevice in filteredItems)
			{
				deviceCredentialList.Add(new DeviceCredentialsModel() { DeviceID = tempDevice.DeviceID, Username = string.Empty });
			}

			try
			{
				// A gRPC failure is swallowed so the refresh below still runs; any other exception
				// skips the refresh and leaves the method.
				await _clientService.UpdateDeviceCredentials(deviceCredentialList, string.Empty);
			}
			catch (GrpcException)
			{
			}
			await _deviceSettingsViewModel.Refresh();
		}

		private bool CanExecuteShowChangePasswordCommand()
		{
			var passwordSetting = this.GetPasswordSettings(_rootSettingGroupModel.ChildSettings);
			return passwordSetting?.IsWriteable ?? false;
		}

		private void ExecuteShowChangePasswordCommand()
		{
			// The password panel opens only when at least one item is selected; with nothing
			// selected it stays closed.
			IsSettingPassword = _deviceSettingsViewModel.IsAtLeastOneItemSelected;
		}

		private void ExecuteCancelCommand(object parameter)
		{
			this.Clear(parameter);
		}

		public override void Cleanup()
		{
			Messenger.Default.Unregister<DeviceListMessage>(this, DeviceListMessageReceived);
			base.Cleanup();
		}

		/// <summary>
		/// Empties the password and repeat fields, returns focus to the first field and closes the
		/// password panel; both fields must be present in the parameter.
		/// </summary>
		private void Clear(object parameter)
		{
			IHaveMaskedText passwordEditable = parameter.GetFirstOrDefault<IHaveMaskedText>();
			passwordEditable.Clear();
			passwordEditable.SetFocus();
			IHaveMaskedText repeatPasswordEditable = parameter.GetFirstOrDefault<IHaveMaskedText>(true);
			repeatPasswordEditable.Clear();
			IsSettingPassword = false;
		}

		/// <summary>
		/// Example: "abc" and "abc" pass, while "abc" and "abd" fail, as do two empty fields or a
		/// missing field; the comparison is ordinal and case-sensitive.
		/// </summary>
		private bool IsValidPassword(object parameter)
		{
			IHaveMaskedText passwordEditable = parameter.GetFirstOrDefault<IHaveMaskedText>();
			IHaveMaskedText repeatPasswordEditable = parameter.GetFirstOrDefault<IHaveMaskedText>(true);
			return passwordEditable != null && repeatPasswordEditable != null && !string.IsNullOrEmpty(passwordEditable.MaskedText) &&
													 !string.IsNullOrEmpty(repeatPasswordEditable.MaskedText) && passwordEditable.MaskedText.Equals(repeatPasswordEditable.MaskedText);
		}
	}
}
