/*
 * Describes the view model that hosts a plugin inside a video cell. It loads a plugin by id, key
 * and state string, and reports window handles and the overlay drawing size. It follows changes to
 * the video and shuts the plugin down. It also serves as a drop target, a docking configuration
 * and a cleanup object. IPluginViewModelFactory creates one for a given VideoCellViewModelBase.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// <see cref="UI.CellPlugin.PluginViewModel"/>
    /// </summary>
    public interface IPluginViewModel : ICanBeDropTarget, ICanDockAPlugin, ICleanup 
    {
        bool HasPlugin { get; }
        PluginModel Plugin { get; }
        int PluginWindowHandle { get; set; }
        int PluginVideoWindowHandle { get; set; }
        double OverlayDrawingWidth { get; }
        double OverlayDrawingHeight { get; }
        PhxShutdownStatus ShutdownStatus { get; set; }

        /// <summary>
        /// ForceShutdown is synchronous, while ShutdownPlugin returns a task; both take the same
        /// cancelClose flag.
        /// </summary>
        void ForceShutdown(bool cancelClose = false);

        Task<string> GetPluginState();

        Task LoadPluginAsync(string pluginId,
            string pluginKey,
            string pluginState,
            ElementCreationMonitor elementCreationMonitor,
            ITucsonController tucsonController);

        void OnVideoRemoved();

        /// <summary>
        /// Passes the video cell's aspect ratio and rotation to the plugin side.
        /// </summary>
        void OnVideoCellChange(double aspectRatio, VideoRotation rotation);

        void ResetState();

        Task ShutdownPlugin(bool cancelClose = false);

        event PropertyChangedEventHandler PropertyChanged;
    }

    public interface IPluginViewModelFactory
    {
        /// <summary>
        /// Creates a PluginViewModel to associate with a VideoCellViewModel
        /// </summary>
        /// <returns>A PluginViewModel</returns>
        IPluginViewModel Get(VideoCellViewModelBase videoCell);
    }

}
