using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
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

        [Fact]
        public async Task Stepping_back_from_the_start_of_a_recording_reaches_the_one_before()
        {
            var store = SerenityStore.ForHost("clips-" + Guid.NewGuid().ToString("N"));
            var source = (StoreDataSource)store.AddDataSource("Dock", 4);
            var earlier = source.Record(At(9), At(10));
            var current = source.Record(At(11), At(12));
            var manager = new ClipManager(new SecurityManager(new SerRepository()));

            // Nothing is cached yet: the step asks the server for the day before the position.
            var previous = await manager.GetPreviousClipAsync(source, current.Start);

            Assert.Equal(earlier.Start, previous?.StartTime);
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
