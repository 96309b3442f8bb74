using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models.Interface;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// This class will handle invoking discovery by multicast
    /// </summary>
    public class DiscoverByMulticastRequest : IInvokeDiscoveryRequest
    {
        /// <summary>
        /// Create a new instance of <see cref="DiscoverByMulticastRequest"/>
        /// </summary>
        /// <param name="useUpnp">Whether uPnP discovery is used</param>
        /// <param name="useOnvif">Whether ONVIF discovery is used</param>
        public DiscoverByMulticastRequest(bool useUpnp, bool useOnvif)
        {
            UseUpnp = useUpnp;
            UseOnvif = useOnvif;
        }

        /// <summary>
        /// Gets whether uPnP discovery is used
        /// </summary>
        public bool UseUpnp { get; }

        /// <summary>
        /// Gets whether ONVIF discovery is used
        /// </summary>
        public bool UseOnvif { get; }

        /// <summary>
        /// Execute the request
        /// </summary>
        /// <param name="clientService">The client service</param>
        /// <param name="foundCountCallback">Callback that is invoked with the number of devices added successfully.</param>
        public async Task<InvokeDiscoveryResponse> Execute(Services.IClientService clientService, Action<int> foundCountCallback = null, System.Threading.CancellationTokenSource cts = null)
        {
            int count = 0;
            string summaryNote = string.Empty;
            // Substituting a no-op lets the per-device progress callback run without null checks.
            foundCountCallback = foundCountCallback ?? (_ => { });

            var discoveredDevices = await clientService.DiscoverDevices(UseUpnp,
                                                                        UseOnvif,
                                                                        (device) =>
                                                                        {
                                                                            // Each callback reports a running count starting at
                                                                            // 1.
                                                                            foundCountCallback(++count);
                                                                            Log.Debug($"DFC: {count}");
                                                                        },
                                                                        cts);
            // The final list count is reported last and overrides the running count, so the two
            // may differ if callbacks were dropped or repeated.
            foundCountCallback(discoveredDevices.Count);
            Log.Debug($"DFC Final: {discoveredDevices.Count}");

            if (discoveredDevices.Count == 0)
            {
                summaryNote = PhoenixStrings.NoDeviceDiscoverMessage;
            }
            else
            {
                // A device with unknown authorization (null) counts as unauthorized along with
                // false. For example, 5 devices with 2 true, 1 false and 2 null give 3
                // unauthorized.
                var countUnauthorized = discoveredDevices.Count(d => !d.Authorized.HasValue || !d.Authorized.Value);
                summaryNote = string.Format(PhoenixStrings.DevicesDiscoveredStatus, discoveredDevices.Count, countUnauthorized);
            }

            return new InvokeDiscoveryResponse(summaryNote);
        }
    }
}
