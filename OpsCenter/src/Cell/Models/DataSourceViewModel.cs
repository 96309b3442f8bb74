/*
 * View model for one camera data source. It fetches that source's clips through the clip manager
 * for the current ClipRange, filters them by download state and fills the base class's Clips
 * collection. The edge, downloaded-only and no-downloaded flags shape both the clip query and
 * next/previous navigation. Results that arrive after the range or the edge flag has changed are
 * dropped on the dispatcher. While edge storage is in use, every bookmark is hidden.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public class DataSourceViewModel : DataSourceViewModelBase, IDataSourceViewModel
    {
        public DataSourceViewModel(ISerDataSource serDataSource, IBookmarkManager bookmarkManager, IClipManager clipManager, IDispatcher dispatcher)
            : base(bookmarkManager, clipManager, dispatcher)
        {
            _serDataSource = serDataSource;

            // Both filters start off, so RequestClipsAsync shows every clip until a caller sets
            // one of them.
            _downloadedClipsOnly = false;
            _noDownloadedClips = false;
        }

        #region IDataSourceViewModel Members

        private ISerDataSource _serDataSource;
        public ISerDataSource SerDataSource
        {
            get
            {
                return _serDataSource;
            }
            private set
            {
                Set(ref _serDataSource, value, propertyName: nameof(SerDataSource));
            }
        }

        private ISerDataStorage _serDataStorage;
        public ISerDataStorage SerDataStorage
        {
            get
            {
                return _serDataStorage;
            }

            set
            {
                Set(ref _serDataStorage, value, propertyName: nameof(SerDataStorage));
            }
        }

        /// <summary>
        /// Passed to every clip query as the edge flag. While it is true, OnFilterBookmark rejects
        /// every bookmark.
        /// </summary>
        private bool _useEdgeDataStorage;
        public bool UseEdgeDataStorage
        {
            get
            {
                return _useEdgeDataStorage;
            }

            set
            {
                Set(ref _useEdgeDataStorage, value, propertyName: nameof(UseEdgeDataStorage));
            }
        }

        /// <summary>
        /// Takes precedence over NoDownloadedClips when both are true, both in RequestClipsAsync
        /// and in the StorageSource chosen for navigation.
        /// </summary>
        private bool _downloadedClipsOnly;
        public bool DownloadedClipsOnly
        {
            get
            {
                return _downloadedClipsOnly;
            }
            set
            {
                Set(ref _downloadedClipsOnly, value, propertyName: nameof(DownloadedClipsOnly));
            }
        }

        private bool _noDownloadedClips;
        public bool NoDownloadedClips
        {
            get
            {
                return _noDownloadedClips;
            }
            set
            {
                Set(ref _noDownloadedClips, value, propertyName: nameof(NoDownloadedClips));
            }
        }

        /// <summary>
        /// Taken from the first shown clip when a download filter is active, and null when all
        /// clips are shown.
        /// </summary>
        private string _dataEncodingID;
        public string DataEncodingID
        {
            get
            {
                return _dataEncodingID;
            }
            set
            {
                Set(ref _dataEncodingID, value, propertyName: nameof(DataEncodingID));
            }
        }

        public async override Task<IReadOnlyCollection<IClipModel>> RequestClipsAsync()
        {
            // Snapshot of the inputs for this request. The dispatched block compares them with the
            // current values to discard stale results.
            var originalRange = ClipRange;
            var originalUseEdgeDataStorage = UseEdgeDataStorage;

            var clips = await _clipManager.GetClipsAsync(SerDataSource, ClipRange.Start, ClipRange.End, edge: UseEdgeDataStorage);

            _dispatcher.Dispatch(() =>
            {
                // Example: a request for 10:00–11:00 that completes after the range moved to
                // 11:00–12:00 is dropped, leaving Clips untouched.
                if (!originalRange.Equals(ClipRange))
                {
                    Log.Debug($"Cancelling clips update as range has changed from original request {originalRange} -> {ClipRange}");
                    return;
                }

                if (UseEdgeDataStorage != originalUseEdgeDataStorage)
                {
                    Log.Debug($"Cancelling clips update as edge changed from {originalUseEdgeDataStorage}->{UseEdgeDataStorage}, {clips.Count} clips");
                    return;
                }

                // Clear and the adds run inside DeferNotification so the batched collection can
                // report them together.
                using (Clips.DeferNotification())
                {
                    Clips.Clear();

                    if (DownloadedClipsOnly)
                    {
                        // A clip counts as downloaded when it has a source storage ID that differs
                        // from its own storage ID.
                        clips.Where(clip => !string.IsNullOrEmpty(clip.SerClip.SourceDataStorageID) && (!string.Equals(clip.SerClip.SourceDataStorageID, clip.SerClip.DataStorageID)))
                             .ForEach(clip => Clips.Add(clip));

                        DataEncodingID = Clips.FirstOrDefault()?.DataEncodingID;
                    }
                    else if (NoDownloadedClips)
                    {
                        //Local live storage will have a null SourceDataStorageID, or they will be the same Ids
                        clips.Where(clip => string.IsNullOrEmpty(clip.SerClip.SourceDataStorageID) || string.Equals(clip.SerClip.DataStorageID, clip.SerClip.SourceDataStorageID))
                             .ForEach(clip => Clips.Add(clip));

                        DataEncodingID = Clips.FirstOrDefault()?.DataEncodingID;
                    }
                    else
                    {
                        clips.ForEach(clip => Clips.Add(clip));
                        DataEncodingID = null;  // When all clips, DataEncodingID doesn't matter
                    }

                    Log.Debug($"\"{SerDataSource.Name}\" displaying {Clips.Count} (of {clips.Count}) (edge={UseEdgeDataStorage}, downloaded={DownloadedClipsOnly}, noDownloaded={NoDownloadedClips}");
                }
            });

            // The full, unfiltered fetch result is returned whether it was shown or dropped.
            return clips.ToList();
        }

        public bool ClipExistsAtTime(DateTime testTime)
        {
            // The bounds are compared in UTC after converting testTime, and both ends are
            // inclusive.
            var testTimeUtc = testTime.ToUniversalTime();
            return Clips.Any(clip => testTimeUtc >= clip.StartTime && testTimeUtc <= clip.EndTime);
        }

        public override bool HasDataSourceId(string dataSourceId)
        {
            // Returns false for an empty ID or when no data source is set.
            return dataSourceId.HasValue() && SerDataSource != null && string.Equals(SerDataSource.ID, dataSourceId);
        }

        public override Task<IClipModel> GetNextClipAsync(DateTime currentTime)
        {
            // Example: DownloadedClipsOnly true gives DownloadedOnly whatever NoDownloadedClips
            // holds, and both false gives Both.
            StorageSource storageSource = DownloadedClipsOnly ? StorageSource.DownloadedOnly
                                          : NoDownloadedClips ? StorageSource.OriginalOnly : StorageSource.Both;
            return _clipManager.GetNextClipAsync(SerDataSource, currentTime, ClipType.ClipFootage, UseEdgeDataStorage, storageSource);
        }

        public override Task<IClipModel> GetPreviousClipAsync(DateTime currentTime)
        {
            StorageSource storageSource = DownloadedClipsOnly ? StorageSource.DownloadedOnly
                                          : NoDownloadedClips ? StorageSource.OriginalOnly : StorageSource.Both;
            return _clipManager.GetPreviousClipAsync(SerDataSource, currentTime, ClipType.ClipFootage, UseEdgeDataStorage, storageSource);
        }

        protected override bool OnFilterBookmark(object item)
        {
            if (!base.OnFilterBookmark(item))
            {
                return false;
            }

            // Edge storage hides every bookmark, even one in range for this source.
            if (UseEdgeDataStorage)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
