using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Cell.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    /// <summary>
    /// Looks up recorded clips for a data source, before or after a given time.
    /// </summary>
    public interface IClipManager
    {
        /// <summary>
        /// Gets the clips.
        /// </summary>
        /// <param name="dataSource">The cell.</param>
        /// <param name="startTimeUtc">The start time UTC.</param>
        /// <param name="endTimeUtc">The end time UTC.</param>
        Task<IList<IClipModel>> GetClipsAsync(ISerDataSource dataSource, DateTime? startTimeUtc = null, DateTime? endTimeUtc = null, MediaType? mediaType = null, bool edge = false);

        /// <summary>
        /// Gets the previous clip, given a specific date/time and SerCell.
        /// </summary>
        /// <param name="dataSource">The dataSource to get clip information for.</param>
        /// <param name="currentTime">The time from which to look backwards for the next clip.</param>
        /// <param name="clipType">The type of clip being requested (Motion or Privacy).</param>
        /// <param name="edge">if set to <c>true</c> [edge].</param>
        /// <param name="storageFilter">The storage.</param>
        Task<IClipModel> GetPreviousClipAsync(ISerDataSource dataSource, DateTime currentTime, ClipType clipType = ClipType.Recording, bool edge = false, StorageSource? storageFilter = null);

        /// <summary>
        /// Gets the next clip, given a specific date/time and SerCell.
        /// </summary>
        /// <param name="dataSource">The dataSource to get clip information for.</param>
        /// <param name="currentTime">The time from which to look forwards for the next clip.</param>
        /// <param name="clipType">The type of clip being requested (Motion or Privacy).</param>
        /// <param name="edge">if set to <c>true</c> [edge].</param>
        /// <param name="storageFilter">The filter source.</param>
        Task<IClipModel> GetNextClipAsync(ISerDataSource dataSource, DateTime currentTime, ClipType clipType = ClipType.Recording, bool edge = false, StorageSource? storageFilter = null);

        /// <summary>
        /// Call after the clip list for a data source may have changed so later lookups are not
        /// served stale entries.
        /// </summary>
        Task ClearClipCache(string dataSourceID);

        /// <summary>
        /// Returns any clip for the data source within the given storage filter, without a time
        /// bound.
        /// </summary>
        Task<IClipModel> GetAnyClipAsync(ISerDataSource dataSource, StorageSource storageFilter);
    }
}
