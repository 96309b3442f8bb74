// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerAnalyticConfig
    {
        IList<ISerAnalyticBehavior> AnalyticBehaviors { get; }

        Task<object> CreateNewAnalyticBehavior(ISerNewAnalyticBehavior behavior);

        bool HasAddAnalyticBehaviorPermission { get; }

        string Id { get; }

        object MinConfidence { get; }

        string PtzPresetName { get; }

        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();

        Dranetia.Serenity.Resources.SerResolution Size { get; set; }
    }
}
