// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerAnalyticSession
    {
        AnalyticBehaviorType? Behavior { get; }

        bool CanDelete { get; }

        string DataSourceId { get; }

        Task<bool> DeleteAsync();

        ISerAnalyticConfig SerAnalyticConfig { get; }

        bool CanEdit { get; }

        string DataEncodingId { get; set; }

        string Source { get; set; }

        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();
    }
}
