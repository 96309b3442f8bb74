/*
 * Points the shared client factory at the shared display service's named-pipe endpoint defined by
 * MasterService.
 */
using System.ServiceModel;

namespace Dranetia.Phoenix.Communication.Client
{
    public class SharedDisplayServiceClientFactory: ServiceClientFactoryBase<global::Communication.Services.ISharedDisplayService>
    {
        protected override EndpointAddress _namedPipeEndpoint => MasterService.SharedDisplayServiceEndPoint;
    }
}
