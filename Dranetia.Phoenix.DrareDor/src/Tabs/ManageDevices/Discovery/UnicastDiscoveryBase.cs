/*
 * Shared base for unicast discovery view models. It builds the driver choice list and routes
 * password-box edits to the subclass's UpdatePassword.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Discovery
{
	using System.Collections.Generic;
	using GalaSoft.MvvmLight.Command;
	using Common.Components;
	using Common.ViewModel;
	using Models;
	using Models.Interface;
	using Dranetia.Phoenix.Common.Resources;
	using VXSites;

	public abstract class UnicastDiscoveryBase : CommonViewModelBase, IDiscoveryViewModel
	{
		public UnicastDiscoveryBase(IDriverListManager driverListManager) : base()
		{
			PasswordChangedCommand = new RelayCommand<object>(ExecutePasswordChangedCommand);
			DriverList = new List<DriverSettingsModel>();
			// With a null manager the list holds only the N/A entry.
			if (driverListManager != null)
			{
				DriverList.AddRange(driverListManager.DriversSelectableByUser);
			}
			// The N/A entry is always appended last, after the user-selectable drivers.
			DriverList.Add(new DriverSettingsModel { Name = PhoenixStrings.NA });
		}

		public List<DriverSettingsModel> DriverList { get; }

		public System.Windows.Input.ICommand PasswordChangedCommand { get; private set; }

		public abstract IInvokeDiscoveryRequest GetInvokeDiscoveryRequest();

		/// <summary>
		/// The parameter must be an object array holding the row's ContentPresenter first and the
		/// masked password box second. With fewer than two items, or other types, the call does
		/// nothing.
		/// </summary>
		private void ExecutePasswordChangedCommand(object items)
		{
			object[] arrObjects = (object[])items;
			if (arrObjects.Length < 2)
			{
				return;
			}

			if (arrObjects[0] is System.Windows.Controls.ContentPresenter content)
			{
				if (arrObjects[1] is IHaveMaskedText pwdBox)
				{
					UpdatePassword(content.Content, pwdBox.MaskedText);
				}
			}
		}

		protected abstract void UpdatePassword(object content, string passwordText);
	}
}
