// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerAnalyticConfig
    {
        IList<ISerAnalyticBehavior> AnalyticBehaviors { get; }
        Task<object> CreateNewAnalyticBehavior(ISerNewAnalyticBehavior behavior);
        bool HasAddAnalyticBehaviorPermission { get; }
        string Id { get; set; }
        float? MinConfidence { get; set; }
        string PtzPresetName { get; }
        SerResolution Size { get; set; }
        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();

        Task<bool> DeleteAsync();
    }
}
