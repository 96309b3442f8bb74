using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// This class will handle invoking discovery by host
    /// </summary>
    public class DiscoverByHostsRequest : IInvokeDiscoveryRequest
    {
        /// <summary>
        /// Create a new instance of <see cref="DiscoverByHostsRequest"/>
        /// </summary>
        /// <param name="host">The discovered host to add</param>
        public DiscoverByHostsRequest(DiscoverSingleHostModel host)
            : this(new List<DiscoverSingleHostModel> {host})
        {
        }

        /// <summary>
        /// Create a new instance of <see cref="DiscoverByHostsRequest"/>
        /// </summary>
        /// <param name="hosts">Hosts to discover</param>
        /// <exception cref="ArgumentNullException">If <paramref name="hosts"/> is null, empty or contains null</exception>
        public DiscoverByHostsRequest(IList<DiscoverSingleHostModel> hosts)
        {
            // Host list cannot be null or empty
            if (hosts == null || !hosts.Any() || hosts.Any(h => h == null))
            {
                // ArgumentNullException is thrown even for an empty list or a null entry, so
                // callers can rely on Hosts always holding at least one non-null host.
                throw new ArgumentNullException(nameof(hosts));
            }

            this.Hosts = hosts;
        }

        /// <summary>
        /// Gets the models for the list of hosts to discover using ip address and port.
        /// </summary>
        public IList<DiscoverSingleHostModel> Hosts { get; }

        /// <summary>
        /// Execute the request
        /// </summary>
        /// <param name="clientService">The client service</param>
        /// <param name="foundCountCallback">Callback that is invoked with the number of devices added successfully.</param>
        public async Task<InvokeDiscoveryResponse> Execute(Services.IClientService clientService, Action<int> foundCountCallback = null, CancellationTokenSource cts = null)
        {
            // Substituting a no-op lets the progress callbacks below run without null checks.
            foundCountCallback = foundCountCallback ?? (_ => { });

            int addCount = 0;
            int count = 0;
            int duplicateCount = 0;
            int noDeviceFoundCount = 0;
            string summaryNote = string.Empty;

            // The progress callback counts both ADDED and DUPLICATE, so during the call it reports
            // hosts reached, not only new devices.
            var result = await clientService.AddDevices(
                                Hosts,
                                addDeviceResponse =>
                                {
                                    if (addDeviceResponse == Services.AddDeviceResponseType.ADDED || addDeviceResponse == Services.AddDeviceResponseType.DUPLICATE)
                                    {
                                        // The pre-increment makes the first report 1, not 0.
                                        foundCountCallback(++count);
                                    }
                                });

            // After the call the final responses are tallied per outcome; any type other than
            // ADDED or DUPLICATE counts as no device found.
            foreach (var response in result)
            {
                switch (response)
                {
                    case Services.AddDeviceResponseType.ADDED:
                        ++addCount;
                        // This reports the running added count, which can be lower than the
                        // earlier reached count, so the displayed number may drop after the call
                        // returns. For example, 2 added plus 1 duplicate reports 1, 2, 3 and then
                        // 1, 2.
                        foundCountCallback(addCount);
                        break;
                    case Services.AddDeviceResponseType.DUPLICATE:
                        ++duplicateCount;
                        break;
                    default:
                        ++noDeviceFoundCount;
                        break;
                }
            }

            // All counts are zero only when the result holds no responses, because every response
            // increments one counter.
            if (addCount == 0 && duplicateCount == 0 && noDeviceFoundCount == 0)
            {
                summaryNote = PhoenixStrings.NoDeviceDiscoverMessage;
            }
            else
            {
                if (addCount > 0)
                {
                    summaryNote = addCount == 1
                        ? string.Format(PhoenixStrings.SFormatNewDeviceFound, addCount)
                        : string.Format(PhoenixStrings.SFormatNewDevicesFound, addCount);
                }

                // The parts are appended with no separator, so any spacing must come from the
                // format strings themselves.
                if (duplicateCount > 0)
                {
                    summaryNote += duplicateCount == 1
                        ? string.Format(PhoenixStrings.SFormatExistingDeviceFound, duplicateCount)
                        : string.Format(PhoenixStrings.SFormatExistingDevicesFound, duplicateCount);
                }

                if (noDeviceFoundCount > 0)
                {
                    summaryNote += noDeviceFoundCount == 1
                        ? string.Format(PhoenixStrings.SFormatNoDeviceFound, noDeviceFoundCount)
                        : string.Format(PhoenixStrings.SFormatNoDevicesFound, noDeviceFoundCount);
                }
            }

            // The response wraps only the summary text; the per-outcome counts are not kept.
            return new InvokeDiscoveryResponse(summaryNote);
        }
    }
}
