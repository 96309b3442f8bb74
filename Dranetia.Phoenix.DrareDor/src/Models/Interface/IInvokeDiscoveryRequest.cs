/*
 * Discovery request that reports found counts through a callback and accepts optional
 * cancellation.
 */
using Dranetia.Phoenix.DrareDor.Services;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Models.Interface
{
    public interface IInvokeDiscoveryRequest
    {
        Task<InvokeDiscoveryResponse> Execute(IClientService clientService, System.Action<int> foundCountCallback = null, CancellationTokenSource cts = null);
    }
}
