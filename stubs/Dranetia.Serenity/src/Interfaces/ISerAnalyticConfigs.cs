// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Enums;

    public interface ISerAnalyticConfigs
    {
        IList<Dranetia.Serenity.Primitives.SerAnalyticCapability> AnalyticCapabilities { get; }

        IList<ISerAnalyticConfig> AnalyticConfigs { get; }

        IList<AnalyticBehaviorType> AvailableAnalyticBehaviorTypes { get; }

        bool HasAddAnalyticConfigPermission { get; }

        /// <summary>The created config, a SerenityResponse carrying the error, or null.</summary>
        System.Threading.Tasks.Task<object> CreateNewAnalyticConfig(ISerNewAnalyticConfig newConfig);
    }
}
