/*
 * Describes a data source as a cell sees it: its storage and encoding choice, and the clips and
 * bookmarks inside a clip range. It also offers lookups for the clip before or after a time.
 * ClipRange bounds the Clips collection, and SetClipRange lets a caller change that range with or
 * without reloading the clips.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public interface IDataSourceViewModel 
    {
        /// <summary>
        /// Clip range which restricts the available range of Clips collection
        /// </summary>
        DateTimeRange ClipRange { get; set; }
        ISerDataSource SerDataSource { get; }
        ISerDataStorage SerDataStorage { get; set; }
        bool UseEdgeDataStorage { get; set; }
        string DataEncodingID { get; set; }
        RangedBatchedObservableCollection<IClipModel> Clips { get; }
        ICollectionView Bookmarks { get; }
        ObservableCollection<BookmarkModel> TemporaryBookmarks { get; }
        /// <summary>
        /// Synchronous, unlike the next and previous clip lookups below, which return tasks.
        /// </summary>
        bool ClipExistsAtTime(System.DateTime testTime);
        Task<IClipModel> GetNextClipAsync(System.DateTime currentTime);
        Task<IClipModel> GetPreviousClipAsync(System.DateTime currentTime);
        bool HasDataSourceId(string dataSourceId);
        void Cleanup();

        /// <summary>
        /// Gets download clips for ClipRange
        /// </summary>
        /// <returns>IReadOnlyCollection of DowmloadedClipModels</returns>
        Task<IReadOnlyCollection<IClipModel>> RequestClipsAsync();
        /// <summary>
        /// Passing false for updateClips changes the range without refreshing Clips.
        /// </summary>
        void SetClipRange(DateTimeRange clipRange, bool updateClips = true);
        bool DownloadedClipsOnly { get; set; }
        bool NoDownloadedClips { get; set; }

    }
}
