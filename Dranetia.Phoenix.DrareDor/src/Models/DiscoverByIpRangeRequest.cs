using System;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models.Interface;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// This class will handle invoking discovery by ip range
    /// </summary>
    public class DiscoverByIpRangeRequest : IInvokeDiscoveryRequest
    {
        /// <summary>
        /// Create a new instance of <see cref="DiscoverByIpRangeRequest"/>
        /// </summary>
        /// <param name="discoverByIpRangeModel">The DiscoverByIpRange Model</param>
        public DiscoverByIpRangeRequest(DiscoverByIpRangeModel discoverByIpRangeModel)
        {
            // A null model is not rejected here; it is passed straight to DiscoverDevices.
            this.DiscoverByIpRangeModel = discoverByIpRangeModel;
        }

        /// <summary>
        /// Gets the DiscoverByIpRange Model
        /// </summary>
        public DiscoverByIpRangeModel DiscoverByIpRangeModel { get; }

        /// <summary>
        /// Execute the request
        /// </summary>
        /// <param name="clientService">The client service</param>
        /// <param name="foundCountCallback">Callback that is invoked with the number of devices added successfully.</param>
        public async Task<InvokeDiscoveryResponse> Execute(Services.IClientService clientService, Action<int> foundCountCallback = null, CancellationTokenSource cts = null)
        {
            // Progress callback and cancellation are ignored; results arrive outside this request.
            await clientService.DiscoverDevices(this.DiscoverByIpRangeModel);

            // An empty summary is returned because this path counts nothing.
            return new InvokeDiscoveryResponse(string.Empty);
        }
    }
}
