/*
 * Holds the state that the player's state objects share: the clip, its duration, play rate, pause
 * and last positions, overlay flags, camera type, end flag, audio player and video controller. The
 * overlay flags start from application settings, and the play rate starts at 1. TucsonController
 * and LastTime raise change notifications through Set. Replacing the controller also raises
 * TucsonControllerChanged. Reset disposes the controller, stops and unloads audio while logging
 * each failure on its own, and then clears the clip-related values.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.ExportPlayer.Controls.Vxd;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.AudioProvider;
using Dranetia.Phoenix.UI.ViewModel;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States
{
	public class SharedState : NotifyPropertyChangedBase, IHaveTucsonController
	{
		private const int DEFAULT_PLAY_RATE = 1;
		private ITucsonController _tucsonController;
		private DateTime _lastTime;

		public IAudioPlayer AudioPlayer { get; }

		public VxdOverlayPanel VxdOverlayPanel { get; set; }

		public ZoomMapViewModel ZoomMapViewModel { get; set; }

		public FileInfo Clip { get; set; }

		public TimeSpan ClipDuration { get; set; }

		public double PlayRate { get; set; }

		public DateTime PausePosition { get; set; }

		public bool Overlays { get; set; }

		public bool AnalyticsDrawingDataOverlay { get; set; }

		public bool SimpleMotionOverlay { get; set; }

		public bool OpteraImmersivePositionIndicator { get; set; }

		public ExportType CameraType { get; set; }

		public bool HasEnded { get; set; }

		public ITucsonController TucsonController
		{
			get => _tucsonController;
			set
			{
				// The event fires only when Set reports a change, so assigning the same controller
				// again raises nothing.
				if (Set(ref _tucsonController, value))
				{
					TucsonControllerChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public DateTime LastTime
		{
			get => _lastTime;
			set => Set(ref _lastTime, value);
		}

		public ITimestampProvider TimestampProvider { get; }

		public event EventHandler<EventArgs> TucsonControllerChanged;

		public SharedState(IAudioPlayer audioPlayer,
			ITimestampProvider timestampProvider,
			VxdOverlayPanel vxdOverlayPanel)
		{
			AudioPlayer = audioPlayer;
			VxdOverlayPanel = vxdOverlayPanel;
			TimestampProvider = timestampProvider;
			// The overlay flags are read from settings once here; Reset does not reload them.
			Overlays = Properties.Settings.Default.ShowCameraInfo;
			AnalyticsDrawingDataOverlay = Properties.Settings.Default.ShowAnalyticsDrawingDataOverlay;
			SimpleMotionOverlay = Properties.Settings.Default.ShowSimpleMotionOverlay;
			OpteraImmersivePositionIndicator = Properties.Settings.Default.ShowOpteraImmersivePositionIndicator;
			PlayRate = DEFAULT_PLAY_RATE;
		}

		/// <summary>
		/// Clear out all shared instance state, and reset to initial state.
		/// </summary>
		public async Task Reset()
		{
			// Each teardown step has its own try, so a failed dispose still lets audio be stopped
			// and unloaded.
			try
			{
				// A null controller yields a completed task, so Reset also works before any clip
				// is opened.
				await (TucsonController?.DisposeAsync() ?? Task.CompletedTask);
			}
			catch (Exception e)
			{
				Log.DebugException(e);
			}

			try
			{
				await AudioPlayer.Stop().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Log.DebugException(e);
			}

			try
			{
				await AudioPlayer.UnloadSource().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Log.DebugException(e);
			}

			// Matches DEFAULT_PLAY_RATE set by the constructor.
			PlayRate = 1;
			// Cleared after disposal; assigning null through the property raises
			// TucsonControllerChanged when a controller was set.
			TucsonController = null;
			Clip = null;
			ClipDuration = default;
			LastTime = default;
			PausePosition = default;
			CameraType = ExportType.Default;

			// Cleared so that the next clip does not start out marked as ended.
			HasEnded = false;
		}
	}
}
