/*
 * Lets the user list individual hosts for unicast discovery and builds a by-host request from
 * them. The list always starts with one empty row, which the constructor adds and selects. Delete
 * never removes the last row. Validation needs every row to be valid. The request itself is built
 * only from the rows whose Host passes the address check. Password edits reach each row through
 * UpdatePassword, called by the base class.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Discovery
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using GalaSoft.MvvmLight.Command;
	using Common.Components;
	using Common.Model;
	using Common.Validation;
	using Models;
	using Models.Interface;
	using VXSites;

	public class DiscoverByHostViewModel : UnicastDiscoveryBase
	{
		private readonly ServerAddressFormat _hostValidator = new ServerAddressFormat();

		private DiscoverSingleHostModel _selectedNetworkAddressModel;

		public DiscoverByHostViewModel(IDriverListManager driverListManager)
			: base(driverListManager)
		{
			HostCollection = new ObservableCollection<DiscoverSingleHostModel>();
			AddHostCommand = new RelayCommand(ExecuteAddAndSetCurrentHostModelCommand);
			DelHostCommand = new RelayCommand<object>(ExecuteDelHostControlCommand);
			// Reuses the add handler so a blank row exists and is selected when the view first
			// appears.
			ExecuteAddAndSetCurrentHostModelCommand();
		}

		public System.Windows.Input.ICommand AddHostCommand { get; }

		public System.Windows.Input.ICommand DelHostCommand { get; }

		public ObservableCollection<DiscoverSingleHostModel> HostCollection { get; }

		public DiscoverSingleHostModel SelectedNetworkAddressModel
		{
			get => _selectedNetworkAddressModel;
			set => Set(ref _selectedNetworkAddressModel, value);
		}

		public override bool ValidateObject()
		{
			if (HostCollection.Count == 0)
			{
				return false;
			}

			// Each row must validate; one invalid row makes the whole list invalid.
			return HostCollection.All(host => host.ValidateObject());
		}

		public override IInvokeDiscoveryRequest GetInvokeDiscoveryRequest()
		{
			// Filters by Host only, so rows with an empty or badly formatted Host are silently
			// left out of the request.
			IList<DiscoverSingleHostModel> validAddrs = GetValidHosts();
			if (validAddrs.Count == 0)
			{
				// Throws when no row has a usable Host.
				throw new InvalidOperationException("There are no valid hosts to discover");
			}

			return new DiscoverByHostsRequest(validAddrs);
		}

		private void ExecuteDelHostControlCommand(object item)
		{
			// With one row left the delete is ignored, so the list is never empty through this
			// command.
			if (HostCollection.Count > 1)
			{
				if (item is DiscoverSingleHostModel obj)
				{
					HostCollection.Remove(obj);
				}
			}
		}

		private void ExecuteAddAndSetCurrentHostModelCommand()
		{
			HostCollection.Add(new DiscoverSingleHostModel());
			// The new row is the last item, so it becomes the selected one.
			SelectedNetworkAddressModel = HostCollection.Last();
		}

		private bool IsValidHost(string host)
		{
            return !string.IsNullOrEmpty(host) && _hostValidator.IsValid(host);
		}

		private IList<DiscoverSingleHostModel> GetValidHosts()
		{
			return HostCollection.ToList().Where(addr => IsValidHost(addr.Host)).Select(addr => addr).ToList();
		}

		protected override void UpdatePassword(object content, string passwordText)
		{
			// content is the model bound to the row whose password box changed; other types are
			// ignored.
			if (content is DiscoverSingleHostModel host)
			{
				host.Password = passwordText;
			}
		}
	}
}
