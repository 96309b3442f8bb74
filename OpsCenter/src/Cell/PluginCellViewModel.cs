/*
 * Drives a cell that hosts a plugin created by the plugin factory and drawn into the window whose
 * handle the view supplies. A load waits for WindowHandle to change, then creates the instance,
 * hooks its Error event and runs it. _loadingPlugin and _needToRemovePlugin defer an unload or
 * forced shutdown that arrives mid-load until the plugin has started; the plugin's state is then
 * saved and it is stopped. CloseCell sends a CellCloseMessage unless _cancelClose is set, and
 * always raises ReadyForShutdown. The view model also switches joystick/PTZ input to the plugin
 * and decides whether the cell acts as a drop target during drags.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Functional.Option;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Services;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.PluginHost;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell
{
    public class PluginCellViewModel : CellViewModelBase, ICanShutdown, IActionableItem, INotifyPropertyChanged, ICanToggleFullScreen, ICanBeDropTarget, IHaveEscapeKeyHandler
    {
        private readonly IPluginFactory _pluginFactory;
        private readonly PluginRequestAssistant _requestAssistant;
        private readonly IDispatcher _dispatcher;
        private readonly IShutdownManager _shutdownManager;
        /// <summary>
        /// True from the start of a load until its finally block; UnloadCellContentAsyncInternal
        /// and ForceShutdown check it to defer removal.
        /// </summary>
        private bool _loadingPlugin;
        /// <summary>
        /// Set when removal is requested during a load; the load then saves state and stops the
        /// plugin after RunApplication, and a later LoadPluginAsync call stops the plugin instead
        /// of switching its window.
        /// </summary>
        private bool _needToRemovePlugin;
        /// <summary>
        /// When true, CloseCell skips the CellCloseMessage but still raises ReadyForShutdown;
        /// ShutdownPlugin and ForceShutdown set it, ResetState clears it.
        /// </summary>
        private bool _cancelClose;
        /// <summary>
        /// Cancelled and replaced at the start of each load, so the token handed to an earlier
        /// CreateNewInstance call is signalled.
        /// </summary>
        private CancellationTokenSource _loadPluginCancelToken;
        /// <summary>
        /// Completed by the WindowHandle setter; LoadPluginAsync awaits it and then replaces it.
        /// </summary>
        private TaskCompletionSource<int> _innerWindowCreated;
        private bool _makeOpsCenterDropTarget;

        public PluginCellViewModel(ViewModelContext viewModelContext, CellEnvironment cellEnvironment,
            IPluginFactory pluginFactory, ISchedulerFactory schedulerFactory, IShutdownManager shutdownManager)
            : base(viewModelContext, cellEnvironment)
        {
            _loadPluginCancelToken = new CancellationTokenSource();
            _pluginFactory = pluginFactory;

            // Disposable.Create(CloseCell) gives the assistant a disposable whose disposal runs
            // CloseCell.
            _requestAssistant = new PluginRequestAssistant(cellEnvironment.WorkspaceManager.OnScreenDataSourceManager,
                new PluginCredentialContainer(cellEnvironment.WorkspaceManager), this,
                cellEnvironment.WorkspaceManager.UserPreferences, this, this, Messenger.Default,
                Disposable.Create(CloseCell), schedulerFactory.GetUIScheduler(), null, null, null, this,
                cellEnvironment.Dispatcher, cellEnvironment.WorkspaceManager, cellEnvironment.SecurityManager);
            _dispatcher = cellEnvironment.Dispatcher;
            _cellInfo.ContentType = CellContentType.Plugin;
            _innerWindowCreated = new TaskCompletionSource<int>();
            _shutdownManager = shutdownManager;

            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            // Every drag notification recomputes MakeOpsCenterDropTarget.
            Messenger.Default.Register<NotifyDropTargetsMessage>(this, NotifyDropTargetsMessageReceived);
        }

        public ICommand CloseCommand { get; private set; }

        public void ExecuteCloseCommand()
        {
            _shutdownManager.RequestClose(this);
        }

        private void NotifyDropTargetsMessageReceived(NotifyDropTargetsMessage obj)
        {
            // True only during a drag when the plugin doesn't want drops or the data isn't valid
            // launch content. For example, data present, plugin wants drops and data valid gives
            // false; no drag data gives false.
            var makeOpsCenterDropTarget = obj.DragData != null &&
                                          (!_requestAssistant.PluginWantsToBeADropTarget || !obj.DragData.IsValidLaunchContent());

            if (MakeOpsCenterDropTarget && makeOpsCenterDropTarget)
            {
                // Turning on/off is not enough to trigger the effect so toggle twice
                MakeOpsCenterDropTarget = false;
            }

            MakeOpsCenterDropTarget = makeOpsCenterDropTarget;
        }

        public bool MakeOpsCenterDropTarget
        {
            get { return _makeOpsCenterDropTarget; }
            // Set raises PropertyChanged only on an actual change, which is why the handler above
            // first drops the value to false.
            set { Set(ref _makeOpsCenterDropTarget, value); }
        }

        public PluginModel Plugin { get; private set; }

        public event EventHandler<ShutdownObjectEventArgs> ReadyForShutdown;

        private int _windowHandle;

        /// <summary>
        /// Gets or sets the window handle of the output window.
        /// </summary>
        public int WindowHandle
        {
            get { return _windowHandle; }
            set
            {
                // Set returns true only on a real change, so assigning the same handle again
                // completes nothing; TrySetResult keeps only the first result of the current
                // source.
                if (Set(ref _windowHandle, value))
                    _innerWindowCreated.TrySetResult(value);
            }
        }

        /// <summary>
        /// Gets the plugin name
        /// </summary>
        public string Name => Plugin?.Name ?? string.Empty;

        /// <summary>
        /// The primary action shuts the plugin down gracefully after reading its state; the
        /// secondary action forces it down.
        /// </summary>
        public Func<bool, Task> PrimaryAction => ShutdownPlugin;

        public Action<bool> SecondaryAction => ForceShutdown;

        public PhxShutdownStatus ShutdownStatus { get; set; }

        public IPtzControllerBase PtzController { get; set; }

        /// <summary>
        /// False when there is no plugin or it has been disposed.
        /// </summary>
        public bool HasPlugin => !(Plugin?.IsDisposed ?? true);

        protected internal override async Task LoadCellContentAsyncInternal(CancellationToken cancelToken)
        {
            Log.Debug("Loading plugin cell content.");
            await base.LoadCellContentAsyncInternal(cancelToken);

            await LoadPluginAsync();
        }

        protected internal override Task<Func<Task>> UnloadCellContentAsyncInternal(bool unloadAll)
        {
            Log.Debug("Unloading plugin cell content.");
            if (unloadAll)
            {
                // A load in progress can't be torn down here, so removal is only flagged for
                // LoadPluginAsync. The base unload is skipped, and the returned follow-up does
                // nothing.
                if (_loadingPlugin)
                {
                    Log.Debug("Load failed");
                    _needToRemovePlugin = true;
                    return Task.FromResult(new Func<Task>(() => { return Task.CompletedTask; }));
                }

                // With cancelClose true this disposes the plugin and assistant and raises
                // ReadyForShutdown without sending a close message.
                ForceShutdown(true);
                Plugin = null;
            }

            return base.UnloadCellContentAsyncInternal(unloadAll);
        }

        protected async Task LoadPluginAsync()
        {
            // Cleared on every load attempt, including those that return early below.
            ShutdownStatus = PhxShutdownStatus.None;

            // Re-entry while a plugin exists or a load is running creates no new instance. A
            // pending removal stops the plugin; otherwise an existing plugin is moved to the
            // current window handle.
            if (Plugin != null || _loadingPlugin)
            {
                Log.Debug("Plugin Process already loaded.");
                if (_needToRemovePlugin)
                {
                    Plugin?.Stop().RunAsync();
                }
                else if (Plugin != null)
                {
                    await Plugin.SwitchWindow(WindowHandle);
                }
                return;
            }

            try
            {
                _loadingPlugin = true;
                Log.Debug("Loading Plugin from PluginCellViewModel");

                _loadPluginCancelToken.Cancel();
                _loadPluginCancelToken = new CancellationTokenSource();

                var pluginMetaData = _pluginFactory.Get(_cellInfo.PluginID, _cellInfo.PluginKey);
                // An unknown ID/key throws; the catch logs it and closes the cell.
                if (!pluginMetaData.HasValue)
                {
                    throw new InvalidOperationException($"Plugin ID={_cellInfo.PluginID},Key={_cellInfo.PluginKey} not found.");
                }

                var savedState = _cellInfo.PluginState;

                // Wait until window handle exists.
                await _innerWindowCreated.Task;
                // Replaced after use so the next load waits for a fresh handle change instead of
                // passing straight through the completed task.
                _innerWindowCreated = new TaskCompletionSource<int>();

                // The instance is created with the current handle as its output window and the
                // state saved in cell info.
                Plugin = await _pluginFactory.CreateNewInstance(workspaceLayoutID: 0, outputWindow: WindowHandle, mode: BootMode.Operational, pluginMetaData: pluginMetaData.Value, state: savedState, requestAssistant: _requestAssistant, cancelToken: _loadPluginCancelToken.Token);
                Plugin.Error += PluginError;
                _requestAssistant.PluginModel = Plugin;
                await Plugin?.RunApplication();

                _loadingPlugin = false;
                // Removal was requested while loading: the plugin's state is saved into cell info,
                // then it is stopped now that it is running.
                if (_needToRemovePlugin)
                {
                    await GetPluginState();
                    await Plugin.Stop();
                }
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
                CloseCell();
            }
            finally
            {
                // Cleared on both success and failure so a failed load doesn't leave later unloads
                // deferred.
                _loadingPlugin = false;

                // Let the view know that the plugin property changed.
                NotifyPropertyChanged("HasPlugin");
            }
        }

        private void PluginError(object sender, PluginErrorEventArgs e)
        {
            Log.Debug($"PluginError: {e.Message}.");

            // The stop is not awaited; the cell closes right away, after giving up PTZ control if
            // the plugin held the joystick.
            Plugin?.Stop().RunAsync();

            if (Status == CameraPtzStatus.PTZ && WantsJoystickOrKeyboardInput)
            {
                DeactivatePtz();
            }

            CloseCell();
        }

        public void ToggleFullScreen()
        {
            TogglePluginFullscreen();
        }

        protected void TogglePluginFullscreen()
        {
            // Queued on the cell's dispatcher rather than run inline.
            _dispatcher.InvokeAsync(() => MaximizeCellCommand.Execute(null));
        }

        public void EscKeyPressed()
        {
            // Escape only releases joystick/keyboard input; PTZ status and controller are left as
            // they are.
            if (Status == CameraPtzStatus.PTZ)
            {
                WantsJoystickOrKeyboardInput = false;
            }
        }

        public void ExecuteActivatePtzCommand()
        {
            // PTZ with input turns off; PTZ without input takes input back. Otherwise, if the
            // assistant allows joystick input, input is requested. Only for plugin content is the
            // plugin wrapped in a PluginPtzController and PTZ entered.
            if (Status == CameraPtzStatus.PTZ && WantsJoystickOrKeyboardInput)
            {
                //Turning off
                DeactivatePtz();
            }
            else if (Status == CameraPtzStatus.PTZ && !WantsJoystickOrKeyboardInput)
            {
                WantsJoystickOrKeyboardInput = true;
                LastInputMode = CellInputMode.PtzInputMode;
            }
            else if (_requestAssistant.GivePluginJoystickInput)
            {

                WantsJoystickOrKeyboardInput = true;
                if (CellInfo.ContentType == CellContentType.Plugin)
                {
                    PtzController = new PluginPtzController(Plugin);
                    Status = CameraPtzStatus.PTZ;
                    CurrentPtzController.PtzController = PtzController;
                    LastInputMode = CellInputMode.PtzInputMode;
                }
            }
        }

        public void TogglePtz()
        {
            ExecuteActivatePtzCommand();
        }

        public void DeactivatePtz()
        {
            WantsJoystickOrKeyboardInput = false;
            Status = CameraPtzStatus.None;
            // A NullPtzController replaces the plugin's controller rather than leaving it empty.
            CurrentPtzController.PtzController = new NullPtzController();
            LastInputMode = CellInputMode.NavigationInputMode;
        }

        protected void CloseCell()
        {
            // Let the view know that the plugin property changed.
            NotifyPropertyChanged("HasPlugin");

            if (!_cancelClose)
            {
                // The plugin is being closed through the plugins UI or originating
                // call to close. Remove it from the UI.
                _dispatcher.InvokeAsync(() => Messenger.Default.Send(new CellCloseMessage(this, true)));
            }

            // Raised whether or not the close message was sent, so ReadyForShutdown subscribers
            // hear of every close.
            RaiseReadyForShutdown();
        }

        public async Task ShutdownPlugin(bool cancelClose = false)
        {
            // Stored first so the CloseCell call below sees it.
            _cancelClose = cancelClose;
            Log.Debug($"Send Shutdown request to plugin {Plugin?.InstanceID}.");

            try
            {
                // Get the state just in case plugin forgets to save.
                await GetPluginState();
            }
            catch (Exception ex)
            {
                // A failed state read is logged and the shutdown goes on.
                Log.InfoException(ex);
            }

            if (Plugin == null)
            {
                CloseCell();
            }
            else
            {
                // CloseCell is not called on this path.
                await Plugin.Stop();
            }
        }

        public async Task GetPluginState()
        {
            // With no plugin this writes null, overwriting any saved state.
            _cellInfo.PluginState = await (Plugin?.GetState() ?? Task.FromResult<string>(null));
        }

        public void ResetState()
        {
            _cancelClose = false;
        }

        /// <summary>
        /// Shutdown plugin process by closing pipe and close the input window
        /// </summary>
        public void ForceShutdown(bool cancelClose = false)
        {
            _cancelClose = cancelClose;
            WantsJoystickOrKeyboardInput = false;

            // During a load only the removal flag is set; LoadPluginAsync stops the plugin once it
            // has started.
            if (_loadingPlugin)
            {
                _needToRemovePlugin = true;
                return;
            }

            Plugin?.Dispose();

            _requestAssistant.Dispose();
            CloseCell();
        }

        /// <summary>
        /// Dispose of view model and release resources.
        /// </summary>
        public override void Cleanup()
        {
            OnBeforeCleanup();

            if (!HasPlugin)
            {
                // Dispose of the request assistant only if the plugin has not been loaded.
                // Otherwise, the plugin still needs it.
                _requestAssistant.Dispose();
            }

            // Do NOT dispose the plugin. This will make the IPC channel fail since
            // the client will also be closed.
            base.Cleanup();
        }

        public void RaiseReadyForShutdown()
        {
            ReadyForShutdown?.Invoke(this, new ShutdownObjectEventArgs(this));
        }

        /// <summary>
        /// Get plugin state that should be save, and save it to input CellViewModel.
        /// </summary>
        public async Task SaveState()
        {
            // Unlike GetPluginState, stores an empty string rather than null when there is no
            // plugin.
            _cellInfo.PluginState = await (Plugin?.GetState() ?? Task.FromResult(""));
        }
    }
}
