// Stand-in for the video server's client SDK (Dranetia.Serenity): a pixel search the server runs over a data
// source's recordings; its results (the clips with motion in the zones) come page by page.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerPixelSearch
    {
        /// <summary>The next page of clips found; empty once the search has no more.</summary>
        Task<IList<ISerClip>> GetNextPageAsync();

        /// <summary>Removes the search from the server.</summary>
        Task DeleteAsync();
    }
}
