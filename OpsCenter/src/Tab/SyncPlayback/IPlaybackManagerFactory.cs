using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Managers;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// <see cref="PlaybackManagerFactory"/>
    /// </summary>
    public interface IPlaybackManagerFactory
    {
        /// <summary>
        /// Returns the sync manager stored under this key, and the same key gives the same shared
        /// instance.
        /// </summary>
        ISyncPlaybackManager Get(string key, PlaybackManagerType type);

        /// <summary>
        /// Removes an entry from the global/shared IPlaybackManager cache map
        /// </summary>
        /// <param name="key">the unique cache key string</param>
        void UnRegister(string key);

        /// <summary>
        /// Gets the global or tab specific IPlaybackManager for the given ICanDoPlayback cell,
        /// regardless of whether it is sync grouped or not.
        ///
        /// This is a new method in response to the multiple Immersion tab instances now
        /// having to share the global Immersion playback manager
        /// </summary>
        IPlaybackManager Get(ICanDoPlayback cell, PlaybackManagerType playbackManagerType);
    }
}
