using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.Interfaces.Streaming
{
    /// <summary>
    /// What a new cell is to show (a data source or a plug-in), written into the cell and its
    /// playback state when a tab is opened with it.
    /// </summary>
    public interface IHaveCellStartInfo
    {
        /// <summary>Whether the cell starts in playback (recorded video) rather than live.</summary>
        bool isScheduledForPlayback { get; }

        void SetCellInfo(ISerCell cellInfo);

        void SetPlaybackState(ISerPlaybackState playbackState);
    }
}
