using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // An investigation tab's synchronized playback keeps its timeline window around the playback position, as
    // PlaybackManagerFactory builds the manager for it.
    public class InvestigationPlaybackRangeTests
    {
        [Fact]
        public async Task A_paused_position_within_the_last_scope_stays_inside_the_window()
        {
            var manager = new InvestigationSyncPlaybackManager(new TimelineScrubberOldViewModel(new UserPreferencesProvider(Substitute.For<IWorkspaceManager>())),
                new ClipManager(new SecurityManager(new SerRepository())), new SchedulerFactory());
            try
            {
                await manager.SetCurrentVcrModeAsync(VcrMode.Pause);
                manager.Position = DateTime.UtcNow.AddMinutes(-45);

                // The user narrows the scope and widens it again: each change redraws the window.
                manager.PlaybackScopeInMinutes = 30;
                manager.PlaybackScopeInMinutes = 60;

                Assert.True(manager.Range.Contains(manager.Position), $"{manager.Position:o} outside {manager.Range}");
            }
            finally
            {
                manager.Dispose();
            }
        }
    }
}
