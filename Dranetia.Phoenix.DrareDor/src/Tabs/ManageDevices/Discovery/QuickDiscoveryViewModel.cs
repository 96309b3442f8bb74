/*
 * Builds a multicast discovery request from the UPnP and ONVIF choices, both of which start
 * selected.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Discovery
{
	using System;
	using Common.ViewModel;
	using Models;
	using Models.Interface;

	public class QuickDiscoveryViewModel : CommonViewModelBase, IDiscoveryViewModel
	{
		private bool _isUpnpSelected = true;
		private bool _isOnvifSelected = true;

		public bool IsUpnpSelected
		{
			get => _isUpnpSelected;
			set => Set(ref _isUpnpSelected, value);
		}

		public bool IsOnvifSelected
		{
			get => _isOnvifSelected;
			set => Set(ref _isOnvifSelected, value);
		}

		public IInvokeDiscoveryRequest GetInvokeDiscoveryRequest()
		{
			// The request needs at least one protocol; with both cleared this throws instead of
			// returning a request.
			if (!ValidateObject())
			{
				throw new InvalidOperationException("No discovery protocol selected");
			}

			return new DiscoverByMulticastRequest(IsUpnpSelected, IsOnvifSelected);
		}

		public override bool ValidateObject()
		{
			return IsUpnpSelected || IsOnvifSelected;
		}
	}
}
