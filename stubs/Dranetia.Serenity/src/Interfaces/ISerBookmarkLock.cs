// Stand-in for the video server's client SDK (Dranetia.Serenity): the lock (protection from deletion) of a bookmark.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerBookmarkLock
    {
        bool Enabled { get; set; }

        /// <summary>Start of the locked span, as a Serenity UTC string.</summary>
        string StartTime { get; set; }

        string EndTime { get; set; }

        Task<bool> SaveAsync();
    }
}
