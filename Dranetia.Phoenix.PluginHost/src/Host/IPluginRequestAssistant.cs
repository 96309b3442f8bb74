using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using Functional.Option;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.PluginHost.IPC.Services;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>What a plug-in may ask of the cell that holds it (029's PluginRequestAssistant does the work).</summary>
    public interface IPluginRequestAssistant
    {
        bool PluginWantsToBeADropTarget { get; set; }

        bool GivePluginJoystickInput { get; set; }

        bool GivePluginDataSourceAddRemoveNotifications { get; set; }

        bool GivePluginPlaybackStateNotifications { get; set; }

        bool GivePluginVideoViewNotifications { get; set; }

        TimeSpan PlaybackStateTimeInterval { get; set; }

        bool IsFullScreenInParentCell { get; }

        void ToggleFullScreenInParentCell();

        void LaunchDataSources(List<IDataSourceStartInfo> dataSourcesToLaunch);

        void LaunchContent(List<ICellStartInfo> cellContentToLaunch);

        Task Play(PlayParameter playParam);

        Task Pause();

        Task UnPause();

        Task Seek(DateTime startTime);

        Task AdjustSpeed(double speed);

        Task JumpToLive();

        void SetDockParameters(Option<Dock> anchorPosition, double percentage, int minWidthAndHeight, int maxWidthAndHeight);

        Task DrawOverlay(DrawOverlayRequest request);

        Task UpdateOverlay(DrawOverlayRequest request);

        Task RemoveOverlay(string overlayId);

        Task RemoveAllOverlays();

        List<string> GetDatasourceIdsFromNumber(string numberString);

        void SetDataSource(string dataSourceId, DateTime startTimeUtc);

        void SetDataSource(string dataSourceId);

        void ExitJoystickMode();

        void SetLoginCredentials(string credentials);

        void ShutPluginDown();
    }
}
