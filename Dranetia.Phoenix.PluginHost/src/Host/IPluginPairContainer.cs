using Grpc.Core;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>Finds, for a plug-in's call, the plug-in and the assistant of the cell that holds it.</summary>
    public interface IPluginPairContainer
    {
        PluginModel GetPlugin(ServerCallContext context);

        IPluginRequestAssistant GetAssistant(ServerCallContext context);
    }
}
