using System.Collections.Generic;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    /// <summary>
    /// Helpers based around a cell's playback functions
    /// </summary>
    public interface ICellPlaybackHelper
    {
        /// <summary>
        /// Gets whether this cell has playback permision for it's current data source
        /// </summary>
        /// <returns>true if it has playback permission, false otherwise</returns>
        bool HasPlaybackPermission();

        /// <summary>
        /// Flags/checks whether the playback manager is being updated and a new sync playback must sync.
        /// Not about the state the manager, this flag makes sense only in the context of the PlaybackCoordinator.
        /// </summary>
        bool HasSyncPlaybackTriggered();

        /// <summary>
        /// checks whether sync playback is active for this cell.
        /// </summary>
        /// <returns>if sync playback is active for this cell.</returns>
        bool IsSyncPlaybackActive();

        /// <summary>
        /// checks whether single playback is active for this cell.
        /// </summary>
        /// <returns>if single playback is active for this cell.</returns>
        bool IsSinglePlaybackActive();

        /// <summary>
        /// checks whether this cell is within a playback manager.
        /// </summary>
        /// <returns>whether the cell is within a playback manager.</returns>
        bool IsPlaybackMode();

        /// <summary>
        /// Gets the active playback manager for this cell.
        /// Will return null if not in a playback manager, or there are no sync datasources that support playback.
        /// </summary>
        IPlaybackManager GetCurrentPlaybackManager();
        /// <summary>
        /// Lists the data sources that play back together with this cell.
        /// </summary>
        List<ISerDataSource> GetCurrentPlaybackGroup();
    }
}
