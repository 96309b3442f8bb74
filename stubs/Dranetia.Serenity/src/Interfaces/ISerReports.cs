// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerReports : IEnumerable<ISerReport>
    {
        Task<Dranetia.Serenity.Utils.SerenityResponse> AddReportAsync(SerNewReport arg0);

        ISerReports Reports { get; }
    }
}
