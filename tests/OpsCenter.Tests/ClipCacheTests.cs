using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Serenity.Interfaces;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The clip manager asks the cache of a data source before the server: overlapping answers merge, a range
    // that runs past them is a partial hit, and pruned answers are asked for again.
    public class ClipCacheTests
    {
        private static readonly DateTime Day = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void Overlapping_answers_merge_into_hits_until_pruned()
        {
            var source = Substitute.For<ISerDataSource>();
            var cache = new ClipCache(source);
            var early = Clip(source, 10.1, 10.3);
            var late = Clip(source, 11.3, 11.6);

            cache.CacheClips(At(10), At(11), new List<IClipModel> { early });
            cache.CacheClips(At(10.5), At(12), new List<IClipModel> { late });

            var hit = cache.TryGetClips(new DateTimeRange(At(10.2), At(11.5)));
            Assert.Equal(CacheHitStatus.Hit, hit.Status);
            Assert.Equal(new[] { early, late }, hit.Clips);
            var partial = cache.TryGetClips(new DateTimeRange(At(11.5), At(13)));
            Assert.Equal(CacheHitStatus.PartialHit, partial.Status);
            Assert.Equal(new DateTimeRange(At(11.5), At(12)), partial.Range);
            Assert.Equal(new[] { late }, partial.Clips);
            Assert.True(cache.TryGetNextClip(At(10.5), c => true, out var next));
            Assert.Same(late, next);

            cache.PruneCache(DateTime.UtcNow.AddMinutes(1));
            Assert.Equal(CacheHitStatus.Miss, cache.TryGetClips(new DateTimeRange(At(10.2), At(10.4))).Status);
        }

        private static DateTime At(double hours) => Day.AddHours(hours);

        private static IClipModel Clip(ISerDataSource source, double start, double end)
        {
            var clip = Substitute.For<ISerClip>();
            clip.StartTime.Returns(At(start).ToString("o"));
            clip.EndTime.Returns(At(end).ToString("o"));
            return new VideoClipModel(clip, source);
        }
    }
}
