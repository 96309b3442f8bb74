using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;

namespace Dranetia.Phoenix.UI.CellPlugin
{
    /// <summary>
    /// The overlay plug-in of a video cell: it runs in its own plug-in host process (IPluginFactory) in the window the
    /// cell's view gives it, and asks for the cell's playback, full screen and docking through a PluginRequestAssistant.
    /// </summary>
    public class PluginViewModel : ObservableObject, IPluginViewModel
    {
        private readonly VideoCellViewModelBase _videoCell;
        private readonly IPluginFactory _pluginFactory;
        private readonly PluginRequestAssistant _requestAssistant;
        private TaskCompletionSource<int> _windowCreated = new TaskCompletionSource<int>();
        private CancellationTokenSource _loadCancel = new CancellationTokenSource();
        private PluginModel _plugin;
        private bool _loading;
        private bool _needToRemovePlugin;
        private int _pluginWindowHandle;
        private int _pluginVideoWindowHandle;
        private double _aspectRatio = 1;
        private VideoRotation _rotation;

        public PluginViewModel(VideoCellViewModelBase videoCell, IPluginFactory pluginFactory, ISchedulerFactory schedulerFactory,
            IWorkspaceManager workspaceManager, ISecurityManager securityManager, IDispatcher dispatcher)
        {
            _videoCell = videoCell;
            _pluginFactory = pluginFactory;
            _requestAssistant = new PluginRequestAssistant(workspaceManager.OnScreenDataSourceManager,
                new PluginCredentialContainer(workspaceManager), videoCell, workspaceManager.UserPreferences, this, videoCell,
                Messenger.Default, Disposable.Create(() => ForceShutdown()), schedulerFactory.GetUIScheduler(), videoCell, null, this,
                videoCell, dispatcher, workspaceManager, securityManager);
        }

        public bool HasPlugin => Plugin != null && !Plugin.IsDisposed;

        public PluginModel Plugin
        {
            get { return _plugin; }
            private set
            {
                Set(ref _plugin, value);
                RaisePropertyChanged(nameof(HasPlugin));
            }
        }

        /// <summary>The window the view made for the plug-in; loading waits for it.</summary>
        public int PluginWindowHandle
        {
            get { return _pluginWindowHandle; }
            set
            {
                Set(ref _pluginWindowHandle, value);
                if (value != 0) _windowCreated.TrySetResult(value);
            }
        }

        public int PluginVideoWindowHandle
        {
            get { return _pluginVideoWindowHandle; }
            set { Set(ref _pluginVideoWindowHandle, value); }
        }

        /// <summary>The overlay's drawing area: the video's shape (turned with it), the longer side 1.</summary>
        public double OverlayDrawingWidth => Turned ? Math.Min(1, 1 / _aspectRatio) : Math.Min(1, _aspectRatio);

        public double OverlayDrawingHeight => Turned ? Math.Min(1, _aspectRatio) : Math.Min(1, 1 / _aspectRatio);

        public PhxShutdownStatus ShutdownStatus { get; set; }

        public bool MakeOpsCenterDropTarget { get; set; } = true;

        public Dock DockLocation { get; set; }

        public double PluginMinWidth { get; set; }

        public double PluginMinHeight { get; set; }

        public double PluginMaxWidth { get; set; }

        public double PluginMaxHeight { get; set; }

        public double PluginPercentageWidth { get; set; }

        public double PluginPercentageHeight { get; set; }

        public bool IgnoreDockLocation { get; set; } = true;

        private bool Turned => _rotation == VideoRotation.Rotate90 || _rotation == VideoRotation.Rotate270;

        public async Task LoadPluginAsync(string pluginId, string pluginKey, string pluginState, ElementCreationMonitor elementCreationMonitor,
            ITucsonController tucsonController)
        {
            if (Plugin != null || _loading) return;
            try
            {
                _loading = true;
                _loadCancel.Cancel();
                _loadCancel = new CancellationTokenSource();
                var pluginMetaData = _pluginFactory.Get(pluginId, pluginKey);
                if (!pluginMetaData.HasValue)
                {
                    throw new InvalidOperationException($"Plugin ID={pluginId},Key={pluginKey} not found.");
                }

                var windowHandle = await _windowCreated.Task;
                Plugin = await _pluginFactory.CreateNewInstance(0, windowHandle, BootMode.Operational, pluginMetaData.Value, pluginState,
                    _requestAssistant, _loadCancel.Token);
                Plugin.Error += (sender, e) =>
                {
                    Log.Debug($"PluginError: {e.Message}.");
                    ForceShutdown();
                };
                _requestAssistant.PluginModel = Plugin;
                await Plugin.RunApplication();
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
                Plugin?.Dispose();
                Plugin = null;
            }
            finally
            {
                _loading = false;
            }

            if (_needToRemovePlugin)
            {
                _needToRemovePlugin = false;
                await ShutdownPlugin();
            }
        }

        public void OnVideoRemoved() => _requestAssistant.OnVideoRemoved();

        public void OnVideoCellChange(double aspectRatio, VideoRotation rotation)
        {
            _aspectRatio = aspectRatio > 0 ? aspectRatio : 1;
            _rotation = rotation;
            RaisePropertyChanged(nameof(OverlayDrawingWidth));
            RaisePropertyChanged(nameof(OverlayDrawingHeight));
        }

        public async Task<string> GetPluginState() => await (Plugin?.GetState() ?? Task.FromResult<string>(null));

        public void ResetState()
        {
            _needToRemovePlugin = false;
        }

        /// <summary>Stops the plug-in; its process ends, which disposes it and tells the cell it is ready to shut down.</summary>
        public async Task ShutdownPlugin(bool cancelClose = false)
        {
            if (_loading)
            {
                _needToRemovePlugin = true;
                return;
            }
            if (!HasPlugin)
            {
                _videoCell.RaiseReadyForShutdown();
                return;
            }
            await Plugin.Stop();
        }

        public void ForceShutdown(bool cancelClose = false)
        {
            if (_loading)
            {
                _needToRemovePlugin = true;
                return;
            }
            Plugin?.Dispose();
            Plugin = null;
            _videoCell.RaiseReadyForShutdown();
        }

        public void Cleanup()
        {
            if (!HasPlugin)
            {
                _requestAssistant.Dispose();
            }
        }
    }
}
