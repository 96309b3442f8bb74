/*
 * Caches the clip lists fetched for time ranges of one data source, so playback can answer range,
 * next-clip and previous-clip queries without fetching again. Each cached result is indexed twice:
 * by the start of its requested range for lookups, and by the time it was stored for pruning by
 * age. CacheClips folds a new result together with cached results that overlap it. UpdateCache
 * keeps both indexes in step under a write lock. PruneCache drops results stored before a given
 * time, and the lookups read only the start-time index.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Clips
{
    public class ClipCache
    {
        /// <summary>
        /// Lookup index keyed by the start of each result's requested range; a new result with the
        /// same start replaces the old one.
        /// </summary>
        private readonly ConcurrentDictionary<DateTime, ClipRequestResult> _clipResultsByStartTime;
        /// <summary>
        /// Expiry index keyed by ResultTime; SortedList keeps keys ascending, so the oldest stored
        /// result comes first, which PruneCache relies on.
        /// </summary>
        private readonly SortedList<DateTime, ClipRequestResult> _clipResultsByResultTime;
        private readonly ReaderWriterLockSlim _cacheLock = new ReaderWriterLockSlim();

        public ClipCache(ISerDataSource dataSource)
        {
            _clipResultsByStartTime = new ConcurrentDictionary<DateTime, ClipRequestResult>();
            _clipResultsByResultTime = new SortedList<DateTime, ClipRequestResult>();
            DataSource = dataSource;
        }

        public ISerDataSource DataSource { get; private set; }

        /// <summary>
        /// Answers from one cached result whose range contains range.Start; dictionary enumeration
        /// order is unspecified, so when several contain it any one may be chosen. A clip is kept
        /// if it overlaps the window at all, so a clip ending exactly at the window start is left
        /// out.
        /// </summary>
        public CacheRequestResult TryGetClips(DateTimeRange range)
        {
            var clips = new List<IClipModel>();
            var matchingStart = _clipResultsByStartTime.Values.FirstOrDefault(result => result.Request.Range.Contains(range.Start));
            if (matchingStart != null)
            {
                if (matchingStart.Request.Range.End >= range.End)
                {
                    clips =
                        matchingStart.Clips.Where(
                            clip =>
                            clip.StartTime < range.End &&
                            clip.EndTime > range.Start)
                                     .ToList();
                    return new CacheRequestResult(CacheHitStatus.Hit, range, clips);
                }

                // Example: with 10:00-11:00 cached and 10:30-11:30 requested, this is a partial
                // hit for 10:30-11:00, and the returned Range tells the caller what was covered.
                var cachedRange = new DateTimeRange(range.Start, matchingStart.Request.Range.End);
                clips =
                    matchingStart.Clips.Where(
                        clip =>
                        clip.StartTime < cachedRange.End &&
                        clip.EndTime > cachedRange.Start)
                                 .ToList();
                Log.Debug($"\"{DataSource.Name}\" - partial cache hit from {cachedRange} of {range}");
                return new CacheRequestResult(CacheHitStatus.PartialHit, cachedRange, clips);
            }
            
            Log.Debug($"\"{DataSource.Name}\": Cache miss from {range}");
            // On a miss the clip list is empty, not null.
            return new CacheRequestResult(CacheHitStatus.Miss, range, clips);
        }

        /// <summary>
        /// Stamps the new result with the current UTC time as its ResultTime, which PruneCache
        /// later compares against.
        /// </summary>
        public void CacheClips(DateTime startTime, DateTime endTime, List<IClipModel> clips)
        {
            var request = new ClipRequest(DataSource, new DateTimeRange(startTime, endTime));
            var result = new ClipRequestResult(request, DateTime.UtcNow, clips);

            var videoClipCount = clips.OfType<VideoClipModel>().Count();
            Log.Debug($"\"{DataSource.Name}\": {videoClipCount} video clips + {clips.Count - videoClipCount} audio clips from {request.Range}");
            // We need to check for any existing results that we can merge with
            // our new result, but we also need to check for results which our new result
            // completely overlaps, and remove those since their data would be redundant.
            var removedCacheResults = FindAllResultsForRange(startTime, endTime);
            if (removedCacheResults.Count == 0)
            {
                // With no overlap, the new result is simply added.
                UpdateCache(result, null);
            }
            else if (removedCacheResults.Count == 1)
            {
                // try merge this into a single adjacent request result; otherwise cache it on its own
                var r = removedCacheResults.First();
                if (MergedClipRequestResult.CanMerge(result, r))
                {
                    var merged = new MergedClipRequestResult(result, r);
                    UpdateCache(merged, removedCacheResults);
                }
                else
                {
                    // The single overlapping result is removed even when it cannot merge, so the
                    // newer data replaces it.
                    UpdateCache(result, removedCacheResults);
                }
            }
            else
            {
                // merge all possible request results
                ClipRequestResult merged = result;
                // Only results that merged are removed; overlapping results that CanMerge rejects
                // stay cached beside the merged one.
                var mergedCacheResults = new List<ClipRequestResult>();
                foreach (var r in removedCacheResults)
                {
                    if (MergedClipRequestResult.CanMerge(result, r))
                    {
                        merged = new MergedClipRequestResult(merged, r);
                        mergedCacheResults.Add(r);
                    }
                }
                UpdateCache(merged, mergedCacheResults);
            }
        }

        /// <summary>
        /// Searches only inside the one cached result that covers currentTime, so it returns false
        /// when that moment is not cached. It picks the clip ending strictly before currentTime
        /// that has the latest start.
        /// </summary>
        public bool TryGetPreviousClip(DateTime currentTime, Func<IClipModel, bool> predicate, out IClipModel previousClip)
        {
            previousClip = null;
            var result = FindResultForRange(currentTime, currentTime);
            if (result != null)
            {
                var clips =
                    result.Clips.Where(clip => clip.EndTime < currentTime && predicate(clip))
                          .OrderByDescending(clip => clip.StartTime);
                previousClip = clips.FirstOrDefault();
            }
            return previousClip != null;
        }

        /// <summary>
        /// Same lookup as TryGetPreviousClip, but picks the earliest clip starting strictly after
        /// currentTime, so a clip already playing at currentTime is skipped.
        /// </summary>
        public bool TryGetNextClip(DateTime currentTime, Func<IClipModel, bool> predicate, out IClipModel nextClip)
        {
            nextClip = null;
            var result = FindResultForRange(currentTime, currentTime);
            if (result != null)
            {
                var clips =
                    result.Clips.Where(clip => clip.StartTime > currentTime && predicate(clip))
                          .OrderBy(clip => clip.StartTime);
                nextClip = clips.FirstOrDefault();
            }
            return nextClip != null;
        }

        /// <summary>
        /// Checking the oldest key under an upgradeable read lock means the write lock is taken
        /// only when something will be removed.
        /// </summary>
        public void PruneCache(DateTime pruneTime)
        {
            var needsUpdate = false;
            try
            {
                _cacheLock.EnterUpgradeableReadLock();
                if ((_clipResultsByResultTime.Count > 0) && (_clipResultsByResultTime.First().Key < pruneTime))
                    needsUpdate = true;

                if (needsUpdate)
                {
                    // Results are collected first and removed afterwards, because removing from a
                    // SortedList while enumerating it throws.
                    var resultsToRemove = new List<ClipRequestResult>();
                    _cacheLock.EnterWriteLock();
                    // ReSharper disable once ForeachCanBePartlyConvertedToQueryUsingAnotherGetEnumerator
                    foreach (var kvp in _clipResultsByResultTime)
                    {
                        // Keys are ascending, so the first key at or after pruneTime ends the
                        // scan.
                        if (kvp.Key >= pruneTime)
                            break;

                        resultsToRemove.Add(kvp.Value);
                    }

                    foreach (var result in resultsToRemove)
                    {
                        ClipRequestResult removedValue;
                        if (!_clipResultsByStartTime.TryRemove(result.Request.Range.Start, out removedValue))
                            Log.Warn($"\"{DataSource.Name}\" Unable to prune request {result} by start time");

                        if (!_clipResultsByResultTime.Remove(result.ResultTime))
                            Log.Warn($"\"{DataSource.Name}\" Unable to prune request {result} by result time");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, and the caller is not told whether pruning
                // happened.
                Log.DebugException(ex);
            }
            finally
            {
                // The write lock is released only when it was entered, which needsUpdate records.
                if (needsUpdate)
                    _cacheLock.ExitWriteLock();
                _cacheLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Returns a result whose range contains both times, or null; passing the same time twice
        /// finds the result covering one moment. Exceptions while enumerating are logged and yield
        /// null.
        /// </summary>
        private ClipRequestResult FindResultForRange(DateTime startTime, DateTime endTime)
        {
            ClipRequestResult result = null;
            try
            {
                result =
                    _clipResultsByStartTime.Values.FirstOrDefault(
                        r => r.Request.Range.Contains(startTime) && r.Request.Range.Contains(endTime));
            }
            catch (Exception ex) {
                Log.DebugException(ex);
            }

            return result;
        }

        /// <summary>
        /// Selects every cached result that contains either endpoint or lies wholly inside the
        /// range; these are the merge or replacement candidates for CacheClips.
        /// </summary>
        private IList<ClipRequestResult> FindAllResultsForRange(DateTime startTime, DateTime endTime)
        {
            return _clipResultsByStartTime.Values.Where(result => result.Request.Range.Contains(startTime) || result.Request.Range.Contains(endTime) ||
                                            (result.Request.Range.Start >= startTime &&
                                             result.Request.Range.End <= endTime)).ToList();
        }

        /// <summary>
        /// Removes toRemove from both indexes before adding, so a merged result keyed at a removed
        /// result's start is not deleted after being inserted. Failed removals are only logged,
        /// exceptions are logged, and the write lock is released either way.
        /// </summary>
        private void UpdateCache(ClipRequestResult toAddOrUpdate, IList<ClipRequestResult> toRemove)
        {
            try
            {
                _cacheLock.EnterWriteLock();

                if (toRemove != null && toRemove.Count > 0)
                {
                    foreach (var r in toRemove)
                    {
                        ClipRequestResult removed;
                        if (!_clipResultsByStartTime.TryRemove(r.Request.Range.Start, out removed))
                            Log.Warn($"Failed to remove clip request result {r} from cache");

                        if (!_clipResultsByResultTime.Remove(r.ResultTime))
                            Log.Warn($"Failed to remove clip request result {r} from expiration queue");
                    }
                }

                if (toAddOrUpdate != null)
                {
                    _clipResultsByStartTime.AddOrUpdate(toAddOrUpdate.Request.Range.Start,
                                                        toAddOrUpdate,
                                                        (key, oldValue) => toAddOrUpdate);

                    if (_clipResultsByResultTime.ContainsKey(toAddOrUpdate.ResultTime))
                    {
                        Log.DebugFormat2("Replacing duplicate Result {0} -> {1}", _clipResultsByResultTime[toAddOrUpdate.ResultTime], toAddOrUpdate);
                        _clipResultsByResultTime[toAddOrUpdate.ResultTime] = toAddOrUpdate;
                    }
                    else
                    {
                        _clipResultsByResultTime.Add(toAddOrUpdate.ResultTime, toAddOrUpdate);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns the first matching clip from the first cached result holding one, in unspecified
        /// dictionary order, or null when none matches.
        /// </summary>
        public IClipModel FindAnyClip(Func<IClipModel, bool> predicate)
        {
            var res = _clipResultsByStartTime.Values.FirstOrDefault(result => result.Clips.Any(c => predicate(c)));
            return res?.Clips.FirstOrDefault(c => predicate(c));
        }
    }
}
