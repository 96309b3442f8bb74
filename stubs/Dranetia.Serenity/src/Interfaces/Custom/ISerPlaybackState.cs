// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public interface ISerPlaybackState
    {
        object Clone();

        System.DateTime EndRange { get; set; }

        bool IsMultiTabSyncMode { get; set; }

        double PlaybackScopeInMinutes { get; set; }

        Dranetia.Phoenix.DataTypes.Streaming.PlayParameter PlayParameter { get; set; }

        double Speed { get; set; }

        System.DateTime StartRange { get; set; }

        System.DateTime Timestamp { get; set; }

        Dranetia.Phoenix.Common.Constants.VcrMode VcrMode { get; set; }
    }
}
