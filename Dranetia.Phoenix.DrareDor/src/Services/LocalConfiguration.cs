/*
 * Holds the local configuration model in memory and persists it through the gRPC client service.
 * Load replaces the model with the service's copy and Save sends the current one. Both catch every
 * exception and only log it at debug level. A failed Load therefore leaves the previous model in
 * place, which at first is a new default LocalConfigModel.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public class LocalConfiguration : ILocalConfiguration
    {
        private LocalConfigModel _localConfig = new LocalConfigModel();
        private readonly IGrpcClientService _grpcClientService = null;

        public LocalConfiguration(IGrpcClientService grpcClientService)
        {
            _grpcClientService = grpcClientService;
        }
        public LocalConfigModel LocalConfig { get { return _localConfig; } set { _localConfig = value; } }

        public void Save()
        {
            try
            {
                _grpcClientService.SaveLocalConfig(LocalConfig);
            }
            catch (System.Exception ex)
            {
                Log.DebugException("Error occurred while saving Local Config", ex);
            }
        }
        public async Task Load()
        {
            try
            {
                // If the call throws, the assignment never runs and LocalConfig keeps its old
                // value.
                LocalConfig = await _grpcClientService.GetLocalConfig();
            }
            catch (System.Exception ex)
            {
                Log.DebugException("Error occurred while loading Local Config", ex);
            }
        }
    }
}
