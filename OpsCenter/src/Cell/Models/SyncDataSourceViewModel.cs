/*
 * Merges the clips of several playback displays into one synchronized view. For each display with
 * a data source view model, it pushes the shared ClipRange down without triggering that display's
 * own fetch. It then awaits that display's RequestClipsAsync and collects the results into Clips.
 * Next and previous lookups query every display and pick the nearest clip by start time.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Linq;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    #region SyncDataSourceSettings
    public class SyncDataSourceViewModel : DataSourceViewModelBase
    {
        #region Constructor(s)
        public SyncDataSourceViewModel(IReadOnlyList<ICanDoPlayback> canDoPlaybacks, IBookmarkManager bookmarkManager, IClipManager clipManager, IDispatcher dispatcher)
            : base(bookmarkManager, clipManager, dispatcher)
        {
            _canDoPlaybacks = canDoPlaybacks;
        }
        #endregion

        #region DataSourceViewModelBase Overrides

        public async override Task<IReadOnlyCollection<IClipModel>> RequestClipsAsync()
        {
            var clips = new List<IClipModel>();
            var displays = _canDoPlaybacks.ToList();
            // Displays are fetched one after another. A display that throws is logged and skipped,
            // so the rest still contribute.
            foreach (var display in displays)
            {
                var dataSourceViewModel = display.DataSourceViewModel;
                if (dataSourceViewModel != null)
                {
                    // Passing false stops the display from starting its own unawaited fetch on top
                    // of the one awaited next.
                    dataSourceViewModel.SetClipRange(ClipRange, false);
                    try
                    {
                        var videoClips = await dataSourceViewModel.RequestClipsAsync();
                        // For a DataSourceViewModel this is its unfiltered list, so the merge
                        // ignores that display's download filters.
                        clips.AddRange(videoClips);
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                    }
                }
            }

            _dispatcher.Dispatch(() =>
            {
                try
                {
                    using (Clips.DeferNotification())
                    {
                        Clips.Clear();
                        clips.ForEach(clip => Clips.Add(clip));
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            });

            return clips;
        }

        public override bool HasDataSourceId(string dataSourceId)
        {
            if (dataSourceId.HasValue())
            {
                // A display with a null view model compares as null and never matches.
                return _canDoPlaybacks?.Any(d => string.Equals(d.DataSourceViewModel?.SerDataSource.ID, dataSourceId)) ?? false;
            }
            return false;
        }

        public override async Task<IClipModel> GetNextClipAsync(DateTime currentTime)
        {
            try
            {
                // Displays without a view model yield null, which is filtered out, and the
                // earliest next clip by StartTime wins. Edge storage is always off here.
                return (await _canDoPlaybacks.SelectAsync(async ds => ds.DataSourceViewModel == null ? null : await _clipManager.GetNextClipAsync(ds.DataSourceViewModel.SerDataSource, currentTime, ClipType.ClipFootage, false))).Where(clip => clip != null)
                                             .OrderBy(clip => clip.StartTime)
                                             .FirstOrDefault();
            }
            catch (Exception ex) { Log.DebugException(ex); }
            return null;
        }

        public override async Task<IClipModel> GetPreviousClipAsync(DateTime currentTime)
        {
            // Mirrors GetNextClipAsync but picks the latest start time.
            return (await _canDoPlaybacks.SelectAsync(async ds => ds.DataSourceViewModel == null ? null : await _clipManager.GetPreviousClipAsync(ds.DataSourceViewModel.SerDataSource, currentTime, ClipType.ClipFootage, false))).Where(clip => clip != null)
                                             .OrderByDescending(clip => clip.StartTime)
                                             .FirstOrDefault();
        }
        #endregion

        private readonly IReadOnlyList<ICanDoPlayback> _canDoPlaybacks;
    }
    #endregion
}
