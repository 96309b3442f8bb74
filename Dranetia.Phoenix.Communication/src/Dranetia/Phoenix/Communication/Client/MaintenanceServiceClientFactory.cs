/*
 * Points the shared client factory at the maintenance service's named-pipe endpoint defined by
 * MasterService.
 */
using System.ServiceModel;

namespace Dranetia.Phoenix.Communication.Client
{
    public class MaintenanceServiceClientFactory : ServiceClientFactoryBase<global::Communication.Services.IMaintenanceService>
    {
        protected override EndpointAddress _namedPipeEndpoint => MasterService.MaintenanceServiceEndPoint;
    }
}
