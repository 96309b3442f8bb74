// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerConfigBookmark
    {
        int AutoUnlockDays { get; set; }

        bool CheckEditLinkAvailability();

        bool IsDeleteAfterRecordingAvailable();

        int RetentionLimitDays { get; set; }

        BookmarkRetentionPolicy RetentionPolicy { get; set; }

        Task<bool> SaveAsync();
    }
}
