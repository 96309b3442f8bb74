/*
 * Validates a start and end IP address entered for discovery and turns them into a discovery
 * request. ValidateObject parses both addresses, checks the span against MAX_IP_ADDRESSES and
 * leaves the first problem found in ErrorMessage. GetInvokeDiscoveryRequest builds a single-host
 * request when both strings are identical. Otherwise it builds a range request, swapping the
 * addresses in a copy when the start is the greater one.
 */
using System;
using System.Net;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Discovery
{
    public class DiscoverByIpRangeViewModel : UnicastDiscoveryBase
    {
        private DiscoverByIpRangeModel _selectedNetworkAddressModel;
        /// <summary>
        /// Empty means no error is shown; ValidateObject resets it on each run.
        /// </summary>
        private string _errorMessage = string.Empty;

        public DiscoverByIpRangeViewModel(IDriverListManager driverListManager) : base (driverListManager)
        {
            SelectedNetworkAddressModel = new DiscoverByIpRangeModel();
        }

        public DiscoverByIpRangeModel SelectedNetworkAddressModel { get { return _selectedNetworkAddressModel; } set { Set(ref _selectedNetworkAddressModel, value); } }

        public string ErrorMessage { get { return _errorMessage; } set { Set(ref _errorMessage, value); } }

        private const int MAX_IP_ADDRESSES = 1024;

        public override bool ValidateObject()
        {
            ErrorMessage = string.Empty;
            SelectedNetworkAddressModel.ValidateObject();

            // The && chain stops at the first failure, so the end address is not parsed when the
            // start is invalid and only one message is set.
            return TryValidateIpAddress(SelectedNetworkAddressModel.IpStartAddress, out var startAddress)
                && TryValidateIpAddress(SelectedNetworkAddressModel.IpEndAddress, out var endAddress)
                && ValidateIpAddressesRange(startAddress, endAddress);
        }

        private bool TryValidateIpAddress(string maybeIP, out IPAddress iPAddress)
        {
            var valid = true;

            if (!IPAddress.TryParse(maybeIP, out iPAddress))
            {
                valid = false;
                // A blank entry fails validation without a message; only non-empty text that does
                // not parse gets the validation error.
                ErrorMessage = maybeIP.HasValue() ? PhoenixStrings.IPaddressValidationErrorMsg : string.Empty;
            }

            return valid;
        }

        private bool ValidateIpAddressesRange(IPAddress startAddress, IPAddress endAddress)
        {
            var valid = true;

            if (!startAddress.IsWithinRangeOfOtherIpAddress(endAddress, MAX_IP_ADDRESSES))
            {
                // The error text is formatted with the limit, 1024.
                ErrorMessage = string.Format(PhoenixStrings.IPrangeMaxValidationErrorMsg, MAX_IP_ADDRESSES.ToString());
                valid = false;
            }

            return valid;
        }

        public override IInvokeDiscoveryRequest GetInvokeDiscoveryRequest()
        {
            IInvokeDiscoveryRequest request;
            var discoverByIpRangeModel = SelectedNetworkAddressModel;

            // Exact string comparison: equal text yields a single-host request carrying the port,
            // driver and credentials.
            if (string.Equals(discoverByIpRangeModel.IpStartAddress, discoverByIpRangeModel.IpEndAddress))  
            {
                request = new DiscoverByHostsRequest(new Common.Model.DiscoverSingleHostModel()
                {
                    Host = discoverByIpRangeModel.IpStartAddress,
                    Port = discoverByIpRangeModel.Port,
                    SelectedDriver = discoverByIpRangeModel.SelectedDriver,
                    Username = discoverByIpRangeModel.Username,
                    Password = discoverByIpRangeModel.Password
                });
            }
            else if (discoverByIpRangeModel.IpStartAddress.IsGreaterThanOtherIpAddress(discoverByIpRangeModel.IpEndAddress))
            {
                var clone = discoverByIpRangeModel.Clone();
                var ip = clone.IpStartAddress;
                clone.IpStartAddress = clone.IpEndAddress;
                clone.IpEndAddress = ip;

                request = new DiscoverByIpRangeRequest(clone);
            }
            else
            {
                request = new DiscoverByIpRangeRequest(discoverByIpRangeModel);
            }

            return request;
        }
        protected override void UpdatePassword(object content, string passwordText)
        {
            // Content of any other type is ignored; the password text is stored on the range model
            // it belongs to.
            if (content is DiscoverByIpRangeModel ipRange)
            {
                ipRange.Password = passwordText;
            }
        }
    }
}
