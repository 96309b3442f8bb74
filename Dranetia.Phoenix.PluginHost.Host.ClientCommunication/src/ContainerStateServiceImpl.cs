/*
 * Handles a plugin's gRPC requests to change the state of the cell that hosts it: drag and drop,
 * full screen, joystick input, content launching, playback, overlays and notifications. Most
 * handlers log the request, then pass a lambda to SimpleResponse, or CompositeResponse for a reply
 * with data, both from HostServiceBase. Inside the lambda, GetAssistant(context), or
 * GetPlugin(context) for joystick limits, finds the target for the calling plugin. Request fields
 * are turned into host types (start infos, play parameters, docks, limits, UTC times) before they
 * reach it. The only state the class keeps is the logger.
 */
using System;
using System.Diagnostics;
using Grpc.Core;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Units;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.DataTypes.Plugins;
using PluginInterfaces = Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService;
using OverlayRequest = Dranetia.Phoenix.PluginHost.IPC.Services.DrawOverlayRequest;
using Dranetia.Phoenix.PluginHost.Extensions;

namespace Dranetia.Phoenix.PluginHost.Host.ClientCommunication
{
	/// <summary>
	/// The plugin pair container and logger go to HostServiceBase, which provides GetAssistant,
	/// GetPlugin and the response wrappers used by every handler.
	/// </summary>
	public class ContainerStateServiceImpl : HostServiceBase, IContainerStateService
	{
		/// <summary>
		/// The same logger given to the base class, kept here for the debug lines each handler
		/// writes.
		/// </summary>
		private readonly ILogger _logger;

		public ContainerStateServiceImpl( IPluginPairContainer pairContainer, ILogger logger ) : base( pairContainer, logger )
		{
			_logger = logger;
		}

		public Task<Response> EnableDragDrop( EnableDragDropRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wants drag drop {request.IsEnabled}." );

			return SimpleResponse( () => { GetAssistant( context ).PluginWantsToBeADropTarget = request.IsEnabled; } );
		}

		public Task<Response> EnableFullScreen( EnableFullScreenRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wantsfull screen {request.IsEnabled}." );

			// The cell only toggles, so it is toggled only when it is not already in the requested state.
			return SimpleResponse( () =>
			{
				var assistant = GetAssistant( context );
				if ( assistant.IsFullScreenInParentCell != request.IsEnabled ) assistant.ToggleFullScreenInParentCell();
			} );
		}

		public Task<Response> EnableJoystickMode( EnableJoystickModeRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wants joystick input {request.IsEnabled}." );

			return SimpleResponse( () => { GetAssistant( context ).GivePluginJoystickInput = request.IsEnabled; } );
		}

		public Task<Response> InitiateDataSources( InitiateDataSourcesRequest request, ServerCallContext context )
		{
			return SimpleResponse( () =>
			{
				// Each requested identifier becomes a DataSourceStartInfo built from the
				// identifier alone; an empty request list yields an empty list passed to
				// LaunchDataSources.
				var strings = new List<IDataSourceStartInfo>();
				strings.AddRange( from p in request.DataSources.DataSources_ select new DataSourceStartInfo( p.UniqueIdentifier ) );

				GetAssistant( context ).LaunchDataSources( strings );
			} );
		}

		public Task<Response> LaunchContent( LaunchContentRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wants to launch {request.Contents.Contents.Count} content" );

			return SimpleResponse( () =>
			{
				var contents = new List<ICellStartInfo>();
				// Select is lazy, but AddRange enumerates it at once, so every item is
				// deserialized and converted before LaunchContent runs; one unsupported item
				// throws and none of the items are launched.
				contents.AddRange( request.Contents.Contents.Select( x =>
				{
					var launch = x.Content.Deserialize();
					// Plugin items keep PluginType.Unknown for a LaunchContentPlugin and become
					// OverlayPlugin otherwise; only overlays can carry a data source, which stays
					// null without a DataSourceId.
					if ( launch.IsPlugin() )
					{
						DataSourceStartInfo dataSourceStartInfo = null;
						var pluginId = string.Empty;
						var pluginKey = string.Empty;

						var pluginType = PluginInterfaces.PluginType.Unknown;

						if ( launch is Dranetia.Phoenix.PluginHostInterfaces.LaunchContentPlugin )
						{
							var plugin = launch as Dranetia.Phoenix.PluginHostInterfaces.LaunchContentPlugin;
							pluginId = plugin.PluginId;
							pluginKey = plugin.PluginKey;
						}
						else // launch is overlay
						{
							// The same launch object is read as an overlay plugin for its id and
							// key and as a LaunchDataSource for its optional data source settings.
							var overlayPlugin = launch as Dranetia.Phoenix.PluginHostInterfaces.LaunchOverlayPlugin;
							var lds = launch as Dranetia.Phoenix.PluginHostInterfaces.LaunchDataSource;
							pluginType = PluginInterfaces.PluginType.OverlayPlugin;
							pluginId = overlayPlugin.PluginId;
							pluginKey = overlayPlugin.PluginKey;

							// A missing LoopDuration becomes zero seconds.
							if ( lds.DataSourceId.HasValue() ) dataSourceStartInfo = new DataSourceStartInfo( lds.DataSourceId, lds.LoopDuration ?? TimeSpan.FromSeconds( 0 ), GetPlayParameter( lds ) );
						}

						return new PluginStartInfo( pluginId, pluginKey, string.Empty, pluginType, dataSourceStartInfo );
					}

					if ( launch is Dranetia.Phoenix.PluginHostInterfaces.LaunchDataSource )
					{
						var lds = launch as Dranetia.Phoenix.PluginHostInterfaces.LaunchDataSource;
						// The cast makes ICellStartInfo the lambda's inferred return type, so this
						// branch and the PluginStartInfo branch share one type.
						return (ICellStartInfo)new DataSourceStartInfo( lds.DataSourceId, lds.LoopDuration ?? TimeSpan.FromSeconds( 0 ), GetPlayParameter( lds ) );
					}

					// Content that is neither a plugin nor a data source is rejected here.
					throw new NotSupportedException();
				} ) );
				GetAssistant( context ).LaunchContent( contents );
			} );
		}

		/// <summary>
		/// Speed is 1 when the source is playing and 0 when it is not. With a start time, the
		/// parameter pairs that start instant with the current instant, so a start of 10:00
		/// requested at 10:05 gives anchor 10:00 and reference 10:05; without a start time, only
		/// Speed is set.
		/// </summary>
		private PlayParameter GetPlayParameter( Dranetia.Phoenix.PluginHostInterfaces.LaunchDataSource lds )
		{
			double speed = lds.IsPlaying ? 1 : 0;

			if ( lds.StartTimeUtc.HasValue )
			{
				var anchor = Instant.FromDateTimeUtc( lds.StartTimeUtc.Value );
				// The clock is read while the content request is being converted, so the reference
				// instant is the time of handling.
				var now = SystemClock.Instance.GetCurrentInstant();

				return new PlayParameter( speed, anchor, now );
			}
			else
			{
				return new PlayParameter { Speed = speed };
			}
		}

		public Task<Response> Play( PlayRequest request, ServerCallContext context )
		{
			// The conversion runs before SimpleResponse is called, outside the lambda that it
			// wraps.
			var playParam = request.PlaybackState.ToPlayParameter();

			_logger.Debug( $@"Plugin wants to play at {playParam}." );

			return SimpleResponse( () => GetAssistant( context ).Play( playParam ) );
		}

		public Task<Response> Pause( Request request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin requested to pause video stream" );

			return SimpleResponse( () => GetAssistant( context ).Pause() );
		}

		public Task<Response> UnPause( Request request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin requested to unpause video stream" );

			return SimpleResponse( () => GetAssistant( context ).UnPause() );
		}

		public Task<Response> Seek( SeekRequest request, ServerCallContext context )
		{
			// Anchor holds ticks counted from the Unix epoch, so an Anchor of 10,000,000 is one
			// second after it; the conversion runs outside the SimpleResponse lambda.
			var startTime = Instant.FromUnixTimeTicks( request.SeekState.Anchor ).ToDateTimeUtc();
			_logger.Debug( $@"Plugin wants to seek at {startTime}" );

			return SimpleResponse( () => GetAssistant( context ).Seek( startTime ) );
		}

		public Task<Response> AdjustSpeed( SpeedAdjRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin requested to change the playback speed to {request.Speed}" );

			return SimpleResponse( () => GetAssistant( context ).AdjustSpeed( request.Speed ) );
		}

		public Task<Response> JumpToLive( Request request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin requested to jump to live stream" );

			return SimpleResponse( () => GetAssistant( context ).JumpToLive() );
		}

		#region overlay anchoring and joystick limits methods

		public Task<Response> SetJoystickLimits( SetJoystickLimitsRequest request, ServerCallContext context )
		{
			_logger.Debug( $"Plugin sets joystick limits." );

			return SimpleResponse( () =>
			{
				// Limits go onto the plugin itself rather than the assistant; each of the four
				// axes takes its Min and Max pair from the request.
				var plugin = GetPlugin( context );

				plugin.JoystickLimits.X = new Limit( request.JoystickLimits.Min.X, request.JoystickLimits.Max.X );
				plugin.JoystickLimits.Y = new Limit( request.JoystickLimits.Min.Y, request.JoystickLimits.Max.Y );
				plugin.JoystickLimits.Z = new Limit( request.JoystickLimits.Min.Z, request.JoystickLimits.Max.Z );
				plugin.JoystickLimits.U = new Limit( request.JoystickLimits.Min.U, request.JoystickLimits.Max.U );
			} );
		}

		public Task<Response> SetOverlayAnchor( SetOverlayAnchorRequest request, ServerCallContext context )
		{
			_logger.Debug( $"Plugin sets overlay anchor {request.AnchorType} {request.Min} {request.Max} {request.Percentage}." );

			return SimpleResponse( () =>
			{
				// The default option means no dock; only the four named anchor types assign one.
				Functional.Option.Option<Dock> dock = default( Functional.Option.Option<Dock> );
				var percent = request.Percentage;
				var min = request.Min;
				var max = request.Max;

				switch ( request.AnchorType )
				{
					case SetOverlayAnchorRequest.Types.AnchorType.Top:
						dock = Dock.Top;
						break;
					case SetOverlayAnchorRequest.Types.AnchorType.Right:
						dock = Dock.Right;
						break;
					case SetOverlayAnchorRequest.Types.AnchorType.Bottom:
						dock = Dock.Bottom;
						break;
					case SetOverlayAnchorRequest.Types.AnchorType.Left:
						dock = Dock.Left;
						break;
					// Any other anchor type keeps the empty dock and zeroes percent, min and max,
					// so the request's numbers are ignored.
					default:
						max = min = 0;
						percent = 0;
						break;
				}

				GetAssistant( context ).SetDockParameters( dock, percent, min, max );
			} );
		}

		#endregion overlay anchoring and joystick limits methods

		#region overlay drawing methods

		public Task<Response> DrawOverlay( OverlayRequest request, ServerCallContext context )
		{
			// The request message is handed to the assistant unchanged; UpdateOverlay below does
			// the same.
			return SimpleResponse( () => GetAssistant( context ).DrawOverlay( request ) );
		}

		public Task<Response> UpdateOverlay( OverlayRequest request, ServerCallContext context )
		{
			return SimpleResponse( () => GetAssistant( context ).UpdateOverlay( request ) );
		}

		public Task<Response> RemoveOverlay( RemoveOverlayRequest request, ServerCallContext context )
		{
			return SimpleResponse( () => GetAssistant( context ).RemoveOverlay( request.OverlayId ) );
		}

		public Task<Response> RemoveAllOverlays( Request request, ServerCallContext context )
		{
			return SimpleResponse( () => GetAssistant( context ).RemoveAllOverlays() );
		}

		#endregion overlay drawing methods

		public Task<Response> EnableVideoCellNotifications( VideoCellNotificationsRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wants video cell notifications: {request.WantNotifications}" );

			return SimpleResponse( () => {
				var assistant = GetAssistant( context );
				// The stored interval is half the requested value read as milliseconds, so a
				// request of 500 gives 250 ms; it is set even when notifications are being turned
				// off.
				assistant.PlaybackStateTimeInterval = TimeSpan.FromMilliseconds( request.NotificationInterval / 2 );
				assistant.GivePluginPlaybackStateNotifications = request.WantNotifications;
			} );
		}

		public Task<Response> EnableCameraOnScreenNotifications( CameraOnScreenNotificationRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wants camera on screen notifications: {request.WantNotifications}" );

			return SimpleResponse( () =>
			{
				GetAssistant( context ).GivePluginDataSourceAddRemoveNotifications = request.WantNotifications;
			} );
		}

		public Task<GetDataSourceIdsResponse> GetDataSourceIds( DataSourceNumber request, ServerCallContext context )
		{
			_logger.Debug( "Plugin wants to get ids for " + request.Number );

			// CompositeResponse supplies the response object that the lambda fills in.
			return CompositeResponse<GetDataSourceIdsResponse>( ( response ) =>
		   {
			   response.DataSourceIds = new DataSourceIds();
			   var ids = GetAssistant( context ).GetDatasourceIdsFromNumber( request.Number );
			   // One DataSourceId is added per id, in the order the assistant returns them; no
			   // matching ids leave the list empty.
			   response.DataSourceIds.Ids.Add( ids.Select( id => new DataSourceId { Id = id } ) );
		   } );
		}

		public Task<Response> LoadDataSourceAtTime( LoadDataSourceAtTimeRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wants to load {request.DataSourceId} at {request.StartTimeUtcTicks}" );
			// Zero or negative ticks mean no start time, and the overload without a time is used;
			// positive ticks count from year 1, not from the Unix epoch as in Seek.
			if ( request.StartTimeUtcTicks > 0 )
			{
				// The DateTime constructor throws for ticks past DateTime.MaxValue, and it runs
				// before SimpleResponse is called.
				var startTime = new DateTime( request.StartTimeUtcTicks, DateTimeKind.Utc );
				return SimpleResponse( () => GetAssistant( context ).SetDataSource( request.DataSourceId, startTime ) );
			}

			return SimpleResponse( () => GetAssistant( context ).SetDataSource( request.DataSourceId ) );
		}

		public Task<Response> ExitJoystickMode( ExitJoystickModeRequest request, ServerCallContext context )
		{
			_logger.Debug( "Plugin is exiting joystick mode." );
			return SimpleResponse( () => GetAssistant( context ).ExitJoystickMode() );
		}

		public Task<Response> EnableVideoViewNotifications( VideoViewNotificationsRequest request, ServerCallContext context )
		{
			_logger.Debug( $@"Plugin wants video view notifications: {request.WantNotifications}" );

			return SimpleResponse( () => {
				var assistant = GetAssistant( context );
				// Only the flag is stored; unlike playback notifications, no interval is set here.
				assistant.GivePluginVideoViewNotifications = request.WantNotifications;
			} );
		}
	}
}
