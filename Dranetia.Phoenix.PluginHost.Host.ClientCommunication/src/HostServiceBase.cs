using System;
using System.Threading.Tasks;
using Grpc.Core;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.PluginHost.IPC.Services;

namespace Dranetia.Phoenix.PluginHost.Host.ClientCommunication
{
    /// <summary>
    /// Base of the host's gRPC services: finds the calling plug-in's cell assistant and turns the work done
    /// for a request into its response (a failure is logged and answered, not thrown to the plug-in).
    /// </summary>
    public abstract class HostServiceBase
    {
        private readonly IPluginPairContainer _pairContainer;
        private readonly ILogger _logger;

        protected HostServiceBase(IPluginPairContainer pairContainer, ILogger logger)
        {
            _pairContainer = pairContainer;
            _logger = logger;
        }

        protected IPluginRequestAssistant GetAssistant(ServerCallContext context) => _pairContainer.GetAssistant(context);

        protected PluginModel GetPlugin(ServerCallContext context) => _pairContainer.GetPlugin(context);

        protected Task<Response> SimpleResponse(Action action)
        {
            return SimpleResponse(() =>
            {
                action();
                return Task.CompletedTask;
            });
        }

        protected async Task<Response> SimpleResponse(Func<Task> action)
        {
            try
            {
                // An assistant may answer null when the cell can't do the work (no overlays, no playback).
                var task = action();
                if (task != null) await task;
                return new Response { Success = true };
            }
            catch (Exception e)
            {
                _logger.Exception("Plugin request failed.", e);
                return new Response { Success = false, ErrorMessage = e.Message };
            }
        }

        protected Task<T> CompositeResponse<T>(Action<T> fill) where T : new()
        {
            try
            {
                var response = new T();
                fill(response);
                return Task.FromResult(response);
            }
            catch (Exception e)
            {
                _logger.Exception("Plugin request failed.", e);
                throw new RpcException(new Status(StatusCode.Internal, e.Message));
            }
        }
    }
}
