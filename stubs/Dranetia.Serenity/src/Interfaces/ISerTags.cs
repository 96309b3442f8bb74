// Stand-in for the video server's client SDK (Dranetia.Serenity): the tags of the connected systems.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerTags
    {
        Task<IList<ISerTag>> GetAsync();

        Task<IList<ISerTag>> GetAll();

        Task Refresh(System.Threading.CancellationToken cancellationToken);
    }
}
