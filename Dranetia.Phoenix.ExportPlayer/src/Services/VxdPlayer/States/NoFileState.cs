/*
 * Opens an exported clip while no clip is loaded. It records the clip in the player's shared
 * state, builds a file-based endpoint, video configuration and play parameter, and loads the audio
 * source. It then creates the video controller through the container, applies the overlay
 * settings, switches the player to its play state and hands audio start to a delayed callback. Any
 * exception during opening is logged at debug level and swallowed, so a failure before the state
 * switch leaves the player in this state.
 */
using Unity;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz;
using Dranetia.Phoenix.ExportPlayer.ViewModels;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.Services.Video;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Devices;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States
{
	internal class NoFileState : BaseState
	{
		public NoFileState(VxdPlayer player)
			: base(player)
		{
		}
		
		public override async Task OpenClip(ExportClipFileInfo exportClip)
		{
			try
			{
				_player.SharedState.Clip = exportClip.FileInfo;
				// The rate is reset to normal speed before it is read into the play parameter
				// below.
				_player.SharedState.PlayRate = 1;
				_player.FireLengthChanged(_player.SharedState.ClipDuration.Ticks);

				var videoUri = new FileUri(exportClip.FileInfo.FullName);
				var pipelineType = exportClip.Metadata.GetPipelineType();
				_player.SharedState.CameraType = exportClip.Metadata.GetExportType();

				var endpoint = new VideoEndPoint(videoUri);

				var videoConfiguration = new VideoConfiguration(
					pipelineType,
					VideoQuality.Full,
					ServerConnectionBandwidth.Unlimited,
					ProtocolType.File,
					VideoRotation.RotateNone,
					false, 
					"",
					"",
					true,
					VideoAspectRatioMode.Stretch,
					false,
					false,
					true,
					false,
					false,
					false
				);

				// Playback starts at VxdPlayer.ClipStartTime with the rate set above, which is 1.
				var playParam = new PlayParameter(
					_player.SharedState.PlayRate,
					VxdPlayer.ClipStartTime,
					DateTime.UtcNow);

				if (_player.SharedState.VxdOverlayPanel.IsHidden)
				{
					_player.SharedState.VxdOverlayPanel.IsHidden = false;
				}

				// The monitor is told the overlay panel exists before it is passed to the
				// controller factory.
				ElementCreationMonitor creationMonitor = new ElementCreationMonitor(null);
				creationMonitor.OnCreated(_player.SharedState.VxdOverlayPanel);

				// The audio player is loaded from the same file URI before the factory receives
				// it.
				await _player.SharedState.AudioPlayer.LoadNewSource(videoUri.AbsoluteUri, ProtocolType.File);

				var tucsonController = ViewModelLocator.Container
					.Resolve<ITucsonControllerFactory>()
					.CreateForExportPlayer(
						creationMonitor,
						endpoint,
						playParam,
						_player,
						_player.SharedState.AudioPlayer,
						videoConfiguration);

				_player.SharedState.TucsonController = tucsonController;

				//Need to call this after the tucson controller has been created.
				if (_player.SharedState.CameraType == ExportType.Optera)
				{
					PtzOptera ptzOptera = new PtzOptera(_player.SharedState);
					ptzOptera.SetImmersiveCellLayout(CellLayout.Layout2x2);
					ptzOptera.SetImmersivePositionIndicator(_player.SharedState.OpteraImmersivePositionIndicator);
				}

				await _player.SharedState.TucsonController.ShowSimpleMotionOverlay(_player.SharedState.SimpleMotionOverlay);

				// Waits for the controller to report the video as added before overlay visibility
				// and the analytics overlay are applied.
				await _player.SharedState.TucsonController.VideoAdded;

				// This is set by tucson/OpsCenter on the basis of the global show overlays setting. This is needed because write filters do not write data
				// to the frame when they are disabled. In the VXP case, we need to make sure the overlays are added to the frame even when they are disabled.
				await _player.SharedState.TucsonController.SetOverlayVisibility(_player.SharedState.Overlays, true);
				
				await _player.SharedState.TucsonController.ShowAnalyticsDrawingDataOverlay(_player.SharedState.AnalyticsDrawingDataOverlay);
				
				await _player.SharedState.TucsonController.ShowSimpleMotionOverlay(_player.SharedState.SimpleMotionOverlay);

				// The switch to play state happens only after every setup step has succeeded.
				_player.State = _player.PlayState;

				await StartAudioDelayed(playParam);
			}
			catch (Exception e)
			{
				// File could be corrupt. Could get read failed
				Log.DebugException(e);
			}
		}

		/// <summary>
		/// Audio playback runs inside the base class's FireInASecond helper, and errors there are
		/// logged inside the callback itself.
		/// </summary>
		private async Task StartAudioDelayed(PlayParameter param)
		{
			await FireInASecond(async () =>
			{
				try
				{
					await _player.SharedState.AudioPlayer.Play(param);
				}
				catch (Exception e)
				{
					Log.DebugException(e);
				}
			});
		}
	}
}
