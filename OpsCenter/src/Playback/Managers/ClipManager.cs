/*
 * Keeps a cache of clip models for each data source and answers clip queries from it, going to the
 * data source when the cache cannot answer. Caches sit in a concurrent dictionary keyed by data
 * source ID, plus a storage suffix when one is given, and every clip fetch writes its results back
 * through CacheClips. A timer, started at login, prunes each cache every ten minutes. Logoff
 * clears the caches, and online or offline messages from Sled devices prune them. GetClipsAsync
 * merges cached clips, fetched clips and clips from an associated audio source, while the next and
 * previous lookups fetch a 24-hour window sorted by start time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class ClipManager : SeManagerBase, IClipManager
    {
        /// <summary>
        /// Width of the window fetched before or after the current time when looking for a previous
        /// or next clip.
        /// </summary>
        private static readonly TimeSpan CLIP_START_BUFFER = TimeSpan.FromHours(24);
        /// <summary>
        /// Serves both as the prune timer's interval and as the age cut-off passed to PruneCache.
        /// </summary>
        private static TimeSpan CACHE_PRUNE_TIME = TimeSpan.FromMinutes(10.0);
        /// <summary>
        /// Storage ID used in the cache key whenever the edge flag is set, so edge clips get their
        /// own cache entry.
        /// </summary>
        private static readonly string HACK_EDGE_STORAGEID = "edge";
        /// <summary>
        /// Key returned for a missing data source or ID; CacheClips refuses to store anything under
        /// it.
        /// </summary>
        private static readonly string NULL_CACHE_KEY = "null";

        /// <summary>
        /// One cache per GetCacheKey result; it is concurrent because the timer's Elapsed handler
        /// and the messenger callbacks can run alongside the async queries.
        /// </summary>
        private ConcurrentDictionary<string, ClipCache> _clipCaches;
        private readonly ISecurityManager _securityManager;
        private readonly Timer _cachePruneTimer;

        public ClipManager(ISecurityManager securityManager)
            : base(securityManager, null)
        {
            _securityManager = securityManager;
            _clipCaches = new ConcurrentDictionary<string, ClipCache>();
            // The timer is created disabled and only starts on login, so no pruning happens before
            // a user logs in.
            _cachePruneTimer = new Timer(CACHE_PRUNE_TIME.TotalMilliseconds);
            _cachePruneTimer.Enabled = false;
            _cachePruneTimer.Elapsed += CachePruneTimer_Elapsed;

            // Both handlers react only when the event's source device is a Sled.
            Messenger.Default.Register<DeviceOnlineMessage>(this, DeviceOnlineMessageReceived);
            Messenger.Default.Register<DeviceOfflineMessage>(this, DeviceOfflineMessageReceived);
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers see and affect the manager's
        /// own caches.
        /// </summary>
        public IDictionary<string, ClipCache> ClipCaches
        {
            get { return _clipCaches; }
        }

        protected override void OnUserLoggedIn(Login.Messages.UserLoginMessage msg)
        {
            base.OnUserLoggedIn(msg);
            // Clearing before starting the timer means clips cached before this login are never
            // served.
            _clipCaches.Clear();
            _cachePruneTimer.Start();
        }

        protected override void OnUserLoggedOff(Login.UserLogoffMessage msg)
        {
            // Pruning stops and all caches are dropped before the base class handles the logoff.
            _cachePruneTimer.Stop();
            _clipCaches.Clear();
            base.OnUserLoggedOff(msg);
        }

        /// <summary>
        /// Returns clips for a time range by combining the cache, the data source and the
        /// associated audio source. On a full cache hit it returns the cached clips directly. On a
        /// partial hit it fetches only the uncovered tail, caches it, and re-reads the whole
        /// original range from the cache. Returns null for a null data source; fetch errors are
        /// logged and whatever was gathered is returned.
        /// </summary>
        public async Task<IList<IClipModel>> GetClipsAsync(
            ISerDataSource dataSource,
            DateTime? startTimeUtc,
            DateTime? endTimeUtc,
            MediaType? mediaType = MediaType.VideoAudio,
            bool edge = false)
        {
            List<IClipModel> clipModels = new List<IClipModel>();
            IList<IClipModel> audioClipModels = new List<IClipModel>();
            ClipCache cache = null;
            CacheRequestResult result = null;
            // Only Video excludes audio, so null, Audio and VideoAudio all collect audio clips.
            bool getAudio = mediaType != MediaType.Video;
            // A missing start becomes DateTime.MinValue and a missing end becomes now; for
            // example, an end one hour ahead is clamped to now by the check below.
            var range = new DateTimeRange(startTimeUtc ?? DateTime.MinValue, endTimeUtc ?? DateTime.UtcNow);
            if (range.End > DateTime.UtcNow)
            {
                range = new DateTimeRange(range.Start, DateTime.UtcNow);
            }
            // Kept so that, after a partial hit, the cache can be queried again over the full
            // request once the narrowed range has been fetched.
            var originalRange = range;
            string dataStorageID = edge ? HACK_EDGE_STORAGEID : null;

            if (dataSource == null)
            {
                return null;
            }
            
            Log.Debug(string.Format("\"{0}\": {1}", dataSource.Name, range));

            if (getAudio && dataSource.AudioDataSource != null)
            {
                // The recursive call passes MediaType.Audio, which still counts as wanting audio,
                // so it also follows that source's own AudioDataSource if it has one; its clips
                // are cached under the audio source's key.
                audioClipModels = await GetClipsAsync(dataSource.AudioDataSource, range.Start, range.End, MediaType.Audio, edge);

                Log.Debug(string.Format("retrieved {0} audio clips from associated data source {1}",
                    audioClipModels.Count, dataSource.AudioDataSource.ID));
            }

            if (_clipCaches.TryGetValue(GetCacheKey(dataSource, dataStorageID), out cache))
            {
                result = cache.TryGetClips(range);
                if (result.Status == CacheHitStatus.Hit)
                {
                    return getAudio ? result.Clips.Concat(audioClipModels).ToList() : result.Clips;
                }
                else if (result.Status == CacheHitStatus.PartialHit)
                {
                    // The fetch restarts one minute before the cached part ends. For example, if
                    // the cached part ends at 10:30 and the request ends at 11:00, the fetch
                    // covers 10:29 to 11:00.
                    range = new DateTimeRange(result.Range.End.AddMinutes(-1.0), range.End);
                }
            }

            try
            {
                // Any failure here is only logged, and the method goes on with the cached and
                // audio clips it already has.
                var clips = await dataSource.GetClipsAsync(ClipType.Recorded, range.Start, range.End, edge: edge);
                foreach (var clip in clips)
                {
                    clipModels.Add(CreateClipModel(clip, dataSource));
                }
                // Storing the fetched range lets the re-read of originalRange below find the whole
                // span in the cache.
                CacheClips(dataSource, range.Start, range.End, clipModels, dataStorageID);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            if (result != null && result.Status == CacheHitStatus.PartialHit)
            {
                // cache is non-null here, because result is only assigned after the cache lookup
                // succeeds.
                var res = cache.TryGetClips(originalRange);
                if (res.Status == CacheHitStatus.Hit)
                {
                    // Unlike a direct hit, audio clips are concatenated here only when there are
                    // any; otherwise the cache's list is returned as is.
                    return getAudio && audioClipModels.Count > 0 ? res.Clips.Concat(audioClipModels).ToList() : res.Clips;
                }
                Log.Debug(string.Format("\"{0}\": Failed to update partial cache hit {1} with range {2}",
                    dataSource.Name, result, range));
                Log.Debug(string.Format("\"{0}\": returning {1} cached clips plus {2} new clips",
                    dataSource.Name, result.Clips.Count, clipModels.Count));
                // When the cache still cannot cover the whole range, the partial hit's clips are
                // appended after the newly fetched ones.
                clipModels.AddRange(result.Clips);
            }
            if (getAudio)
            {
                clipModels.AddRange(audioClipModels);
            }
            return clipModels;
        }

        /// <summary>
        /// Finds the latest clip that starts strictly before currentTime and passes the storage
        /// filter. It uses the cache when that answers, and otherwise searches a 24-hour window
        /// fetched from the source and cached. Returns null for a null source, for no match, or
        /// when the fetch fails.
        /// </summary>
        public async Task<IClipModel> GetPreviousClipAsync(ISerDataSource dataSource, DateTime currentTime,
            ClipType clipType = ClipType.Recorded, bool edge = false, StorageSource? storageFilter = null)
        {
            if (dataSource == null)
            {
                return null;
            }
            
            string dataStorageID = edge ? HACK_EDGE_STORAGEID : null;
            // Maps the optional storage filter onto the downloaded, not-downloaded or non-null
            // check.
            Func<IClipModel, bool> predicate = GetNextPreviousPredicate(storageFilter);
            IClipModel clip = null;
            ClipCache cache;

            // The cache is looked up under the edge-specific key when edge is set, matching the
            // key that CacheClips uses.
            if (_clipCaches.TryGetValue(GetCacheKey(dataSource, dataStorageID), out cache)
                && cache.TryGetPreviousClip(currentTime, predicate, out clip))
            {
                Log.Debug(string.Format("Retrieved cached clip {0}", clip));
                return clip;
            }

            try
            {
                // true selects descending sort and the window that ends at currentTime.
                IList<IClipModel> clipModels = await GetNextPreviousClipBuffer(
                    dataSource, currentTime, clipType, edge, dataStorageID, true);
                // A strictly earlier start is required, so a clip starting exactly at currentTime is
                // not returned as the previous one.
                return clip = clipModels.Where(model => model.StartTime < currentTime)
                    .OrderByDescending(model => model.StartTime)
                    .FirstOrDefault(model => predicate?.Invoke(model) ?? true);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return null;
        }

        /// <summary>
        /// Mirror of GetPreviousClipAsync: finds the earliest clip that starts strictly after
        /// currentTime and passes the filter, from the cache or else from the following 24-hour
        /// window.
        /// </summary>
        public async Task<IClipModel> GetNextClipAsync(ISerDataSource dataSource, DateTime currentTime,
            ClipType clipType = ClipType.Recorded, bool edge = false, StorageSource? storageFilter = null)
        {
            if (dataSource == null)
            {
                return null;
            }
            
            string dataStorageID = edge ? HACK_EDGE_STORAGEID : null;
            Func<IClipModel, bool> predicate = GetNextPreviousPredicate(storageFilter);
            IClipModel clip = null;
            ClipCache cache;

            if (_clipCaches.TryGetValue(GetCacheKey(dataSource, dataStorageID), out cache)
                && cache.TryGetNextClip(currentTime, predicate, out clip))
            {
                Log.Debug(string.Format("Retrieved cached clip {0}", clip));
                return clip;
            }

            try
            {
                IList<IClipModel> clipModels = await GetNextPreviousClipBuffer(
                    dataSource, currentTime, clipType, edge, dataStorageID, false);
                return clip = clipModels.Where(model => model.StartTime > currentTime)
                    .OrderBy(model => model.StartTime)
                    .FirstOrDefault(model => predicate?.Invoke(model) ?? true);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return null;
        }

        /// <summary>
        /// Fetches the clips within 24 hours on one side of currentTime, asks the source to sort
        /// them by start time, turns them into models and caches them under the same bounds. For
        /// sortDesc, From is currentTime and To is 24 hours earlier, and both the source and the
        /// cache receive the bounds in that order.
        /// </summary>
        private async Task<List<IClipModel>> GetNextPreviousClipBuffer(ISerDataSource dataSource, DateTime currentTime,
            ClipType clipType, bool edge, string dataStorageId, bool sortDesc)
        {
            var requestRange = sortDesc ?
                new Range<DateTime>(currentTime, currentTime.Subtract(CLIP_START_BUFFER))
                : new Range<DateTime>(currentTime, currentTime.Add(CLIP_START_BUFFER));
            var query = !sortDesc ?
                new Dictionary<string, string>() { { "sort", "start_time-asc" } }
                : new Dictionary<string, string>() { { "sort", "start_time-desc" } };
            var clips = (await dataSource.GetClipsAsync(clipType, requestRange.From, requestRange.To, query, edge))
               .Select(c => CreateClipModel(c, dataSource)).ToList();
            CacheClips(dataSource, requestRange.From, requestRange.To, clips, dataStorageId);

            return clips;
        }

        /// <summary>
        /// Server maps to clips not downloaded and Local to downloaded clips; null and any other
        /// value only require a non-null clip.
        /// </summary>
        private Func<IClipModel, bool> GetNextPreviousPredicate(StorageSource? storageFilter)
        {
            switch (storageFilter ?? StorageSource.All)
            {
                case StorageSource.Server: return ClipIsNotDownloaded;
                case StorageSource.Local: return ClipIsDownloaded;
                default: return DefaultPredicate;
            }
        }

        /// <summary>
        /// Merges clip models into the cache for the given key, creating the cache on first use;
        /// nothing is stored for the null key.
        /// </summary>
        private void CacheClips(ISerDataSource dataSource, DateTime startTime, DateTime endTime,
            List<IClipModel> clipModels, string dataStorageID)
        {
            string key = GetCacheKey(dataSource, dataStorageID);
            if (key == NULL_CACHE_KEY)
            {
                Log.Debug("Null cache key");
                return;
            }

            // GetOrAdd may run the factory more than once under contention, but only one ClipCache
            // is kept for the key.
            _clipCaches.GetOrAdd(key, (str) => new ClipCache(dataSource))
                .CacheClips(startTime, endTime, clipModels);
        }

        /// <summary>
        /// Runs on a thread-pool thread at each interval and prunes with a cut-off ten minutes
        /// before now; for example, a tick at 12:10 UTC prunes with 12:00. The ToList snapshot
        /// fixes both the set pruned and the count that is logged.
        /// </summary>
        private void CachePruneTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DateTime pruneTime = DateTime.UtcNow.Add(-CACHE_PRUNE_TIME);
            var caches = _clipCaches.Values.ToList();

            Log.Debug(string.Format("Pruning {0} caches with prune time = {1}",
                caches.Count, pruneTime.ToLocalTime()));

            foreach (var cache in caches)
            {
                cache.PruneCache(pruneTime);
            }
        }

        /// <summary>
        /// For example, source ID "cam1" gives "cam1" with no storage ID and "cam1:edge" with the
        /// edge storage; an empty storage ID counts as none.
        /// </summary>
        private static string GetCacheKey(ISerDataSource dataSource, string dataStorageID)
        {
            if (dataSource == null || dataSource.ID == null)
            {
                return NULL_CACHE_KEY;
            }
            if (string.IsNullOrEmpty(dataStorageID))
            {
                return dataSource.ID;
            }
            return $"{dataSource.ID}:{dataStorageID}";
        }

        /// <summary>
        /// Prunes, with a cut-off of now, the default-storage cache and the cache for each of the
        /// data source's storages, keyed by storage ID. A null or empty ID, or an unknown data
        /// source, is logged and ignored.
        /// </summary>
        public async Task ClearClipCache(string dataSourceID)
        {
            if (string.IsNullOrEmpty(dataSourceID))
            {
                Log.Debug("Null ID");
                return;
            }
            ISerDataSource dataSource = await _securityManager.Repository.GetDataSourceAsync(dataSourceID);
            if (dataSource == null)
            {
                Log.Debug(string.Format("No data source found for id {0}", dataSourceID));
                return;
            }

            ClipCache cache;
            if (_clipCaches.TryGetValue(GetCacheKey(dataSource, null), out cache))
            {
                cache.PruneCache(DateTime.UtcNow);
            }

            try
            {
                // Errors while listing storages are logged; the default-storage cache has already
                // been pruned by then.
                foreach (var ds in await dataSource.GetAllDataStoragesAsync())
                {
                    if (_clipCaches.TryGetValue(GetCacheKey(dataSource, ds.ID), out cache))
                    {
                        cache.PruneCache(DateTime.UtcNow);
                    }
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Searches the default-storage cache for any clip that passes the storage filter. Failing
        /// that, it falls back to the latest recorded, non-edge clip before now. Any exception is
        /// logged and gives null.
        /// </summary>
        public async Task<IClipModel> GetAnyClipAsync(ISerDataSource dataSource, StorageSource storageFilter)
        {
            IClipModel clip = null;
            try
            {
                ClipCache cache;
                if (_clipCaches.TryGetValue(GetCacheKey(dataSource, null), out cache))
                {
                    Func<IClipModel, bool> predicate = DefaultPredicate;
                    if (storageFilter == StorageSource.Local)
                    {
                        predicate = ClipIsDownloaded;
                    }
                    else if (storageFilter == StorageSource.Server)
                    {
                        predicate = ClipIsNotDownloaded;
                    }
                    clip = cache.FindAnyClip(predicate);
                }
                if (clip == null)
                {
                    clip = await GetPreviousClipAsync(dataSource, DateTime.UtcNow, storageFilter: storageFilter);
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return clip;
        }

        /// <summary>
        /// Returns false for null; used as the filter for Local.
        /// </summary>
        private bool ClipIsDownloaded(IClipModel clip)
        {
            if (clip == null)
            {
                return false;
            }
            // A clip counts as downloaded when its storage differs from its source storage. When
            // the source storage ID is missing, the clip does not count as downloaded.
            return !string.IsNullOrEmpty(clip.SerClip.SourceDataStorageID)
                && !string.Equals(clip.SerClip.DataStorageID, clip.SerClip.SourceDataStorageID);
        }

        /// <summary>
        /// An audio source's clip is an audio clip model; any other source's a video clip model.
        /// </summary>
        private static IClipModel CreateClipModel(ISerClip clip, ISerDataSource dataSource)
        {
            return dataSource.DataSourceType == DataSourceType.Audio
                ? (IClipModel)new AudioClipModel(clip, dataSource)
                : new VideoClipModel(clip, dataSource);
        }

        /// <summary>
        /// For non-null clips this is the exact opposite of ClipIsDownloaded, and it is used as the
        /// filter for Server; null gives false.
        /// </summary>
        private bool ClipIsNotDownloaded(IClipModel clip)
        {
            if (clip == null)
            {
                return false;
            }
            return string.IsNullOrEmpty(clip.SerClip.SourceDataStorageID)
                || string.Equals(clip.SerClip.DataStorageID, clip.SerClip.SourceDataStorageID);
        }

        /// <summary>
        /// Used when the filter is All or absent.
        /// </summary>
        private bool DefaultPredicate(IClipModel clip)
        {
            return clip != null;
        }

        /// <summary>
        /// As an async void messenger callback, its exceptions cannot reach any caller, so all of
        /// them are caught and logged here.
        /// </summary>
        private async void DeviceOnlineMessageReceived(DeviceOnlineMessage msg)
        {
            try
            {
                ISerDevice device = await msg.SerEvent.GetSourceDeviceAsync();
                if (device != null && device.DeviceType == DeviceType.Sled)
                {
                    ClearAllClipCaches();
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Same as the online handler: a Sled going offline prunes every cache.
        /// </summary>
        private async void DeviceOfflineMessageReceived(DeviceOfflineMessage msg)
        {
            try
            {
                ISerDevice device = await msg.SerEvent.GetSourceDeviceAsync();
                if (device != null && device.DeviceType == DeviceType.Sled)
                {
                    ClearAllClipCaches();
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Prunes each cache with a cut-off of now instead of removing entries, so the keys stay in
        /// the dictionary; iterating over a snapshot keeps the loop independent of concurrent
        /// additions.
        /// </summary>
        private void ClearAllClipCaches()
        {
            foreach (ClipCache cache in _clipCaches.Values.ToList())
            {
                cache.PruneCache(DateTime.UtcNow);
            }
        }
    }
}
