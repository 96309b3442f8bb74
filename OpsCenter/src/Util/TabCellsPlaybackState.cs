/*
 * Bundles the playback state used to start or sync a tab's cells. The first constructor sets only
 * the sync flag and sync state; the others set only PlaybackState, with the bookmark and time
 * forms building a playing window around one moment.
 */
using System;
using NodaTime;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Util
{
    public class TabCellsPlaybackState
    {
        public TabCellsPlaybackState(bool isInSync, ISerPlaybackState syncPlaybackState)
        {
            IsInSync = isInSync;
            SyncPlaybackState = syncPlaybackState;
        }

        public TabCellsPlaybackState(ISerPlaybackState playbackState)
        {
            PlaybackState = playbackState;
        }

        public TabCellsPlaybackState(BookmarkModel bookmark)
        {
            // Example: a bookmark at 10:00 gives position 10:00, a window from 09:30 to 10:30, and
            // a span of 60 minutes.
            var plusMinusMinutes = 30.0;

            PlaybackState = new SerPlaybackState(VcrMode.PLAY, 0.0,
                bookmark.Time,
                bookmark.Time.AddMinutes(-plusMinusMinutes),
                bookmark.Time.AddMinutes(plusMinusMinutes),
                plusMinusMinutes * 2
            );
        }

        public TabCellsPlaybackState(DateTime time)
        {
            var plusMinusMinutes = 30.0;

            PlaybackState = new SerPlaybackState(VcrMode.PLAY, 0.0,
                time,
                time.AddMinutes(-plusMinusMinutes),
                time.AddMinutes(plusMinusMinutes),
                plusMinusMinutes * 2
            );
        }

        public bool IsInSync { get; set; }

        public ISerPlaybackState SyncPlaybackState { get; set; }

        public ISerPlaybackState PlaybackState { get; set; }
    }
}
