/*
 * Fills a cell's stored info and playback state from start information. One subclass reads a data
 * source start info; the other reads a plugin start info that may or may not contain one. Both
 * delegate to the base helpers. The cell-info helper writes the data source ID, a Video content
 * type and the loop time. The playback helper writes a 60-minute window centered on the play
 * parameter's anchor, but only for non-live parameters.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Serenity.Interfaces.Custom;
using System;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Implementation of a cell start info that contains a datasource start info
    /// along with some helper methods to set properties on cell info and playback state.
    /// </summary>
    public class HasDatasourceCellStartInfo : HaveCellStartInfoBase
    {
        private readonly IDataSourceStartInfo _startInfo;

        public HasDatasourceCellStartInfo(IDataSourceStartInfo startInfo)
        {
            if (startInfo == null)
            {
                throw new ArgumentNullException();
            }

            _startInfo = startInfo;
        }

        /// <summary>
        /// The cell counts as scheduled for playback when its play parameter is not live.
        /// </summary>
        public override bool isScheduledForPlayback
        {
            get { return !_startInfo.PlayParameter.IsLive(); }
        }

        public override void SetCellInfo(ISerCell cellInfo)
        {
            SetCellInfo(cellInfo, _startInfo);
        }

        public override void SetPlaybackState(ISerPlaybackState playbackState)
        {
            // Without a play parameter the playback state is left untouched.
            if (_startInfo.PlayParameter != null)
            {
                SetPlaybackState(playbackState, _startInfo.PlayParameter);
            }
        }
    }

    /// <summary>
    /// Implementation of a cell start info that contains a plugin start info with datasource start info
    /// along with some helper methods to set properties on cell info and playback state.
    /// </summary>
    public class HasPluginCellStartInfo : HaveCellStartInfoBase
    {
        private readonly IPluginStartInfo _startInfo;

        public HasPluginCellStartInfo(IPluginStartInfo startInfo)
        {
            if (startInfo == null)
            {
                throw new ArgumentNullException();
            }

            _startInfo = startInfo;
        }

        public override bool isScheduledForPlayback
        {
            get
            {
                // A plugin without a data source start info is never scheduled for playback.
                if (_startInfo.DataSourceStartInfo == null)
                {
                    return false;
                }

                return !_startInfo.DataSourceStartInfo.PlayParameter.IsLive();
            }
        }

        public override void SetCellInfo(ISerCell cellInfo)
        {
            if (cellInfo == null)
            {
                throw new ArgumentNullException();
            }

            // The data source helper sets ContentType to Video. The assignment below then
            // overwrites it, so the plugin's content type wins.
            if (_startInfo.DataSourceStartInfo != null)
            {
                SetCellInfo(cellInfo, _startInfo.DataSourceStartInfo);
            }

            cellInfo.PluginID = _startInfo.ID;
            cellInfo.PluginKey = _startInfo.Key;
            // Any plugin type other than UserControl maps to UserWindow.
            cellInfo.ContentType = _startInfo.Type == PluginType.UserControl ? CellContentType.UserControl : CellContentType.UserWindow;
        }

        public override void SetPlaybackState(ISerPlaybackState playbackState)
        {
            if (_startInfo.DataSourceStartInfo?.PlayParameter != null)
            {
                SetPlaybackState(playbackState, _startInfo.DataSourceStartInfo.PlayParameter);
            }
        }
    }

    /// <summary>
    /// Extendable class with some pre-canned helper methods to set properties on cell info and playback state.
    /// </summary>
    public abstract class HaveCellStartInfoBase : IHaveCellStartInfo
    {
        public abstract bool isScheduledForPlayback { get; }
        public abstract void SetCellInfo(ISerCell cellInfo);
        public abstract void SetPlaybackState(ISerPlaybackState playbackState);
        /// <summary>
        /// This is half of the playback window on each side of the anchor, so the full scope is 60
        /// minutes.
        /// </summary>
        private static readonly int SCOPE_RADIUS_IN_MINUTES = 30;

        protected virtual void SetCellInfo(ISerCell cellInfo, IDataSourceStartInfo startInfo)
        {
            if (cellInfo == null)
            {
                throw new ArgumentNullException();
            }

            cellInfo.DataSourceID = startInfo.ID;
            cellInfo.ContentType = CellContentType.Video;
            // A zero or negative loop duration is stored as TimeSpan.Zero. For example, -5 seconds
            // becomes zero.
            cellInfo.LoopTime = startInfo.LoopDuration.Ticks > 0 ? startInfo.LoopDuration : TimeSpan.Zero;
        }

        protected virtual void SetPlaybackState(ISerPlaybackState playbackState, IPlayParameter playParam)
        {
            // For live play, nothing is written to the playback state.
            if (playParam.IsLive())
            {
                return;
            }

            var dt = playParam.Anchor.ToDateTimeUtc();

            // A paused play parameter maps to the Paused VCR mode, and anything else maps to
            // Playing.
            playbackState.VcrMode = playParam.IsPaused() ? Phoenix.Common.Constants.VcrMode.Paused : Phoenix.Common.Constants.VcrMode.Playing;
            playbackState.Speed = playParam.Speed;
            playbackState.Timestamp = dt;
            // With an anchor of 12:00 UTC, the range runs from 11:30 to 12:30 and the scope is 60
            // minutes.
            playbackState.StartRange = dt.AddMinutes(-1 * SCOPE_RADIUS_IN_MINUTES);
            playbackState.EndRange = dt.AddMinutes(SCOPE_RADIUS_IN_MINUTES);
            playbackState.PlaybackScopeInMinutes = SCOPE_RADIUS_IN_MINUTES * 2;
            // The "as" cast stores null when the play parameter is not a concrete PlayParameter.
            playbackState.PlayParameter = playParam as PlayParameter;
        }
    }
}
