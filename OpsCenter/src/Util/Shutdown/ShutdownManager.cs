/*
 * Routes close requests for cells, tabs, tab containers, tab windows, logoff and application exit
 * through plugin shutdown. Each request first asks the plugin finder whether the object has
 * plugins: if it has none, the close action runs at once with true; otherwise a ShutdownTask is
 * queued through AddTask. A background loop, started by StartTaskLoop or a login message, takes
 * queued tasks in turn, sends the close to the extracted plugins and awaits each task before
 * moving on. Logoff cancels the loop and drops pending tasks, and login creates a fresh token and
 * restarts it.
 */
namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;

    using Common;
    using Common.Collections;
    using Common.Extensions;
    using Common.Instrumentation.Dispatcher;
    using Common.Logging;
    using Common.Serialization;
    using Common.Threading;

    using GalaSoft.MvvmLight.Messaging;

    using Interfaces.Plugins;
    using Interfaces.Streaming;

    using Unity;

    using Dranetia.Phoenix.DataTypes.Extensions;
    using Dranetia.Phoenix.UI.Cell;
    using Dranetia.Phoenix.UI.Login;
    using Dranetia.Phoenix.UI.Login.Messages;
    using Dranetia.Phoenix.UI.Playback.Bookmarks;
    using Dranetia.Phoenix.UI.Prime.PluginsList;
    using Dranetia.Phoenix.UI.Prime.SourceList;
    using Dranetia.Phoenix.UI.Tab;
    using Dranetia.Phoenix.UI.Tab.Messages;
    using Dranetia.Phoenix.UI.Tab.ViewModel;
    using Dranetia.Phoenix.UI.ViewModel;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Phoenix.Shared.Util;

    public class ShutdownManager : IShutdownManager, IDisposable
    {
        #region Private Members

        private readonly IWorkstationDataRepository _workstationDataRepository;

        private readonly IPluginFinder _pluginFinder;

        private readonly Lazy<IGlobalWindowManager> _globalWindowManagerProvider;

        private readonly ISecurityManager _securityManager;
        private readonly IDispatcher _dispatcher;
        private readonly ISchedulerFactory _schedulerFactory;

        private IWorkspaceManager _workspaceManager;

        /// <summary>
        /// Used as a set: the bool value is ignored. A task is in it from AddTask until TaskLoop's
        /// finally block, so a task that is already queued or running is not queued again.
        /// </summary>
        private readonly ConcurrentDictionary<ShutdownTask, bool> _queuedTasks;
        /// <summary>
        /// Backing store for _pendingTasks, which wraps it in the constructor.
        /// </summary>
        private readonly Dranetia.Phoenix.Common.Collections.SwappableQueue<ShutdownTask> _swappableQueue;
        /// <summary>
        /// Exclusive scheduler, so AddTask's check of IsAddingCompleted, the TryAdd and the Add run
        /// for one task at a time and never interleave with another AddTask call.
        /// </summary>
        private readonly TaskScheduler _addTaskScheduler;

        #endregion Private Members

        #region Protected Members

        /// <summary>
        /// Holds StrongBox wrappers that AddTask adds and TaskLoop consumes. Logoff and Dispose
        /// drain it with TryTake.
        /// </summary>
        protected readonly Dranetia.Phoenix.Common.Collections.BlockingSwappableCollection<ShutdownTask> _pendingTasks;
        /// <summary>
        /// Replaced on each login, so a loop cancelled at logoff stays cancelled while the next
        /// login starts a new loop with a new token.
        /// </summary>
        private CancellationTokenSource _taskLoopCancellationSource;
        #endregion

        #region Constructor
        public int PendingTasksCount
        {
            // The field is assigned in the constructor, so the null fallback to 0 only matters if
            // that never happens.
            get { return _pendingTasks?.Count() ?? 0; }
        }

        public ShutdownManager(IWorkstationDataRepository workstationDataRepository, IPluginFinder pluginFinder
            , Lazy<IGlobalWindowManager> globalWindowManagerProvider, ISecurityManager securityManager
            , IDispatcher dispatcher, ISchedulerFactory schedulerFactory)
        {
            _workstationDataRepository = workstationDataRepository;
            _pluginFinder = pluginFinder;
            _queuedTasks = new ConcurrentDictionary<ShutdownTask, bool>();
            _swappableQueue = new Dranetia.Phoenix.Common.Collections.SwappableQueue<ShutdownTask>();
            _pendingTasks = new Dranetia.Phoenix.Common.Collections.BlockingSwappableCollection<ShutdownTask>(_swappableQueue);
            _addTaskScheduler = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;
            _taskLoopCancellationSource = new CancellationTokenSource();

            _globalWindowManagerProvider = globalWindowManagerProvider;
            _securityManager = securityManager;
            _dispatcher = dispatcher;
            _schedulerFactory = schedulerFactory;

            // The constructor does not start the task loop; tasks queued before StartTaskLoop or a
            // UserLoginMessage wait in _pendingTasks.
            Messenger.Default.Register<UserLoginMessage>(this, UserLoginMessageReceived);
            Messenger.Default.Register<UserLogoffMessage>(this, UserLogoffMessageReceived);
            Messenger.Default.Register<RequestUserLogoffMessage>(this, async msg => { await RequestLogoffApplication(msg.RequestSaveWorkspace); });

        }
       
        private IWorkspaceManager WorkspaceManager
        {
            // Resolved from the container on first use and cached, so the container is not touched
            // until shared-display or workspace-saving code needs it.
            get { return _workspaceManager ?? (_workspaceManager = ViewModelLocator.Container.Resolve<IWorkspaceManager>()); }
        }


        #endregion Constructor

        #region IShutdownManager Functions

        public Task RequestClose(CellViewModelBase shutdownObject)
        {
            Log.Debug("Request Close Cell.");

            // On success the cell is closed by sending a CellCloseMessage. On failure nothing is
            // sent and the cell stays open.
            return RequestClose(shutdownObject, success =>
                    {
                        if (!success)
                        {
                            return;
                        }

                        Log.Debug("Closing cell.");
                        Messenger.Default.Send(new CellCloseMessage(shutdownObject));
                    }
                    );

        }

        public async Task RequestClose<U>(CellViewModelBase shutdownObject, U swapObject)
        {
            Log.Debug("Request Close Cell with swap.");
            // cancelClose is passed as true, and swapObject travels on the ShutdownTask as
            // SwapObject. The parameter is Action<bool>, so this async lambda runs as async void,
            // and its loading work continues after its first incomplete await.
            await RequestClose(shutdownObject, async success =>
                {
                    if (!success)
                    {
                        return;
                    }

                    if (swapObject == null)
                    {
                        return;
                    }

                    // Only these four types lead to a replacement. The branches below test them in
                    // this order, so an object implementing more than one interface takes the
                    // first matching branch, with the plugin start info checked first.
                    if (swapObject is IDataSourceStartInfo || swapObject is IPluginStartInfo || swapObject is ISerDataSource ||
                        swapObject is BookmarkModel)
                    {
                        if (swapObject is IPluginStartInfo)
                        {
                            Log.Debug("Swapping existing cell for Plugin Cell.");
                            Messenger.Default.Send(new LoadPluginMessage((IPluginStartInfo) swapObject, shutdownObject));
                        }
                        else if (swapObject is IDataSourceStartInfo)
                        {
                            Log.Debug("Swapping existing cell for DataSource");
                            var launchDataSource = (swapObject as IDataSourceStartInfo);
                            var dataSource =
                                await _securityManager.Repository.GetDataSourceAsync(launchDataSource.ID, false);
                            // A live play parameter gives a null time, so the video loads live.
                            // Otherwise the anchor is converted to a UTC DateTime and the video
                            // starts there.
                            var timeStamp = launchDataSource.PlayParameter.IsLive()
                                ? new DateTime?()
                                : launchDataSource.PlayParameter.Anchor.ToDateTimeUtc();

                            var loadVideoParameter = new LoadVideoParameter(dataSource,
                                shutdownObject,
                                true,
                                timeStamp);
                            await shutdownObject.ParentTabViewModel.LoadVideo(loadVideoParameter);
                        }
                        else if (swapObject is BookmarkModel)
                        {
                            Log.Debug("Swapping existing cell for bookmarked Video Cell.");

                            var bookmark = (swapObject as BookmarkModel);

                            // The bookmark supplies both the data source, fetched asynchronously,
                            // and the start time.
                            var loadVideoParameter = new LoadVideoParameter(await bookmark.SerBookmark.GetDataSourceAsync(),
                                shutdownObject,
                                true,
                                bookmark.Time);
                            await shutdownObject.ParentTabViewModel.LoadVideo(loadVideoParameter);
                        }
                        else
                        {
                            Log.Debug("Swapping existing cell for Video Cell.");
                            var loadVideoParameter = new LoadVideoParameter((swapObject as ISerDataSource),
                                shutdownObject);
                            await shutdownObject.ParentTabViewModel.LoadVideo(loadVideoParameter);
                           
                        }
                    }
                }, swapObject, true);
        }

        public Task RequestClose(CellViewModelBase shutdownObject, string dataSourceId, DateTime? time)
        {
            Log.Debug("Request Close Cell with swap at time");
            // The trailing true binds to the cancelClose parameter of the single-type overload.
            // The data source is looked up by ID only after a successful close.
            return RequestClose(shutdownObject, async success =>
            {
                if (!success)
                {
                    return;
                }

                var launchDataSource = await _securityManager.Repository.GetDataSourceAsync(dataSourceId, false);

                var loadVideoParameter = new LoadVideoParameter(launchDataSource,
                                                                shutdownObject);
                await shutdownObject.ParentTabViewModel.LoadVideo(loadVideoParameter);
            }, true);
        }


        public Task RequestClose(TabViewModelBase shutdownObject)
        {
            Log.Debug("Request Close TabView.");

            return RequestClose(shutdownObject, success =>
                                                    {
                                                        if (!success)
                                                        {
                                                            return;
                                                        }

                                                        Log.Debug("Closing Tab.");
                                                        Messenger.Default.Send(new CloseTabMessage(shutdownObject));
                                                    });
        }

        public Task RequestClose(TabContainerViewModel shutdownObject)
        {
            Log.Debug("Request Close TabContainer.");

            // Once the container's tasks are done its window is asked to close.
            return RequestClose(shutdownObject, success =>
                    {
                        if (success)
                        {
                            shutdownObject.CloseTabWindow();
                        }
                    });
        }

        public Task RequestClose(TabWindowViewModel shutdownObject)
        {
            Log.Debug("Request Close TabWindow.");

            return RequestClose(shutdownObject, success =>
                    {
                        if (!success)
                        {
                            return;
                        }

                        // The try/catch means an exception from CloseAction is logged at debug
                        // level instead of reaching the caller or the task loop.
                        var thi = shutdownObject;
                        Log.Debug("Close Tab Window ViewModel.");

                        try
                        {
                            thi.CloseAction();
                        }
                        catch (Exception err)
                        {
                            Log.DebugException(err);
                        }
                    });
        }

        public Task RequestClose<T>(T shutdownObject, Action<bool> closeAction, bool cancelClose = false)
        {
            // Supplies a null swap object typed as object, so both overloads share one path.
            return RequestClose(shutdownObject, closeAction, (object)null, cancelClose);
        }

        public async Task RequestClose<T, U>(T shutdownObject, Action<bool> closeAction, U swappedObject, bool cancelClose = false)
        {
            try
            {
                // If the check throws ArgumentException, the exception is logged as a warning and
                // closeAction is never called, so the object stays open.
                if (await _pluginFinder.AnyPlugins(shutdownObject))
                {
                    Log.Debug("Plugins exist. Adding Task.");
                    var task = new ShutdownTask(_dispatcher, _schedulerFactory)
                    {
                        ObjectToShutdown = shutdownObject,
                        ShutdownAction = closeAction,
                        SwapObject = swappedObject,
                        CancelClose = cancelClose
                    };

                    // The await ends when the queued task's Task completes, or at once with a
                    // false result if AddTask rejects the task.
                    await AddTask(task);
                }
                else
                {
                    Log.Debug("No Plugins Exist. Executing Shutdown Action.");
                    // With no plugins the close runs synchronously on the caller's thread, with no
                    // queueing.
                    closeAction(true);
                }
            }
            catch (ArgumentException e)
            {
                Log.WarnException(e);
            }
        }
        #endregion

        #region Processing Methods
        public void StartTaskLoop()
        {
            // The token only prevents the run from starting if it is already cancelled. Once
            // running, the loop sees cancellation through the consuming enumeration.
            Task.Run( () => TaskLoop(), _taskLoopCancellationSource.Token);
        }

        private async Task TaskLoop()
        {
            // Each box is handled to completion, including awaiting the plugins' task, before the
            // next one is taken, so shutdowns queued on this loop are handled in sequence.
            foreach (var box in _pendingTasks.GetConsumingEnumerable(_taskLoopCancellationSource.Token))
            {
                var resultTimer = Stopwatch.StartNew();
                try
                {
                    var task = box.Value;

                    Log.Debug("Extracting plugins");
                    // Plugins are extracted again here, because they can change between the
                    // AnyPlugins check in RequestClose and the moment the task is processed.
                    var plugins = await _pluginFinder.ExtractPlugins(task.ObjectToShutdown);

                    if (plugins.Count > 0)
                    {
                        if (plugins.Count(x => x.ShutdownStatus != PhxShutdownStatus.Normal) != plugins.Count)
                        {
                            Log.Warn("A subset of plugins have been shutdown or are already shutting down.");
                        }
                        task.Plugins = plugins;
                        // Plugins must be assigned before Init and SendCloseToPlugins, which work
                        // on that list.
                        task.Init();
                        Log.Debug("Sending Shutdown task to plugins.");

                        await task.SendCloseToPlugins();
                        // The loop stays on this task until its Task completes.
                        await box.Value.Task;
                    }
                    else
                    {
                        // Plugins were present when the task was queued but are gone now, so the
                        // close proceeds directly with success.
                        task.ShutdownAction(true);
                    }
                }
                catch (Exception e)
                {
                    // Any failure is logged and the loop carries on with the next box.
                    Log.DebugException(e);
                }
                finally
                {
                    bool result;
                    // Removing the entry lets an equal task be queued again later. This uses
                    // box.Value, so it has to come before the box is cleared.
                    if (!_queuedTasks.TryRemove(box.Value, out result))
                    {
                        Log.Warn("Task not successfully removed.");
                    }
                    // Clearing the box drops its reference to the finished task.
                    box.Value = null;
                }
                resultTimer.Stop();
                Log.DebugFormat1("Task completed in {0}", resultTimer.Elapsed.ToString());
            }
        }

        private Task AddTask(ShutdownTask task)
        {
            // StartNew returns a Task wrapping the inner task, and Unwrap makes the caller's await
            // follow the inner one, which is either task.Task or an already completed false
            // result.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // Once Dispose has called CompleteAdding, new tasks are turned away with a
                    // completed false result.
                    if (_pendingTasks.IsAddingCompleted)
                    {
                        return Task.FromResult(false);
                    }
                }
                catch (Exception)
                {
                    Task.FromResult(false);
                }

                try
                {
                    // The add to the dictionary comes first, so a duplicate request never reaches
                    // _pendingTasks and gets a completed false result instead.
                    if (_queuedTasks.TryAdd(task, true))
                    {
                        _pendingTasks.Add(new StrongBox<ShutdownTask>(task), _taskLoopCancellationSource.Token);
                        return task.Task;
                    }
                  Log.Debug("Shutdown Task is already either processing or queued for processing.");
                    return Task.FromResult(false);
                }
                catch (InvalidOperationException)
                {
                    // Adding can throw InvalidOperationException, for example after completion.
                    // The caller then gets false rather than an exception.
                    return Task.FromResult(false);
                }
            }, CancellationToken.None,
                        TaskCreationOptions.DenyChildAttach, _addTaskScheduler).Unwrap();
        }
        #endregion Processing Methods

        #region Private Functions
        private void SaveLogoutTime()
        {
            // Records the UTC logoff time and persists it. This runs at both exit and logoff,
            // before plugins are asked to close.
            _workstationDataRepository.WorkstationData.LastLogoff = DateTime.UtcNow;
            _workstationDataRepository.Save();
        }
        private void UserLoginMessageReceived(UserLoginMessage msg)
        {
            if (_globalWindowManagerProvider.Value.IsSharedDisplayMode)
            {
                WorkspaceManager.EnableSharedDisplayTimer();
            }

            //restart the task loop
            _taskLoopCancellationSource = new CancellationTokenSource();
            StartTaskLoop();
        }

        private async void UserLogoffMessageReceived(UserLogoffMessage msg)
        {
            // Cancelling stops the current loop's consuming enumeration, and the loop below then
            // discards whatever is still queued.
            _taskLoopCancellationSource.Cancel();

            while (_pendingTasks.Count > 0)
            {
                StrongBox<ShutdownTask> value;
               _pendingTasks.TryTake(out value);
            }

            // The workspace is saved only after the queue has been drained.
            if (msg.RequestSaveWorkspace)
            {
                await WorkspaceManager.SaveCurrentWorkspaceAsync();
            }
        }

        public async void RequestExitApplication(bool saveWorkspace = false)
        {
            Log.Debug("Exit Application message received.");
            SaveLogoutTime();

            // ShutdownOptions.Shutdown is itself the object checked for plugins. The method is
            // async void, so callers cannot await the exit.
            await RequestClose(ShutdownOptions.Shutdown, async success =>
            {
                if (!success)
                {
                    return;
                }

                if (saveWorkspace)
                {
                    await WorkspaceManager.SaveCurrentWorkspaceAsync();
                }

                Log.Debug("Sending Shutdown message.");
                // The close action can run on the task loop's thread-pool thread, as TaskLoop
                // shows, so the application shutdown is marshalled to the application dispatcher.
                await Application.Current.Dispatcher.InvokeAsync(
                    () => { _globalWindowManagerProvider.Value.ShutdownApplication(); });
            });
        }

        public Task RequestLogoffApplication(bool saveWorkspace = false, LoginViewState viewState = LoginViewState.LoginCredentials)
        {
            // The shared-display timer is disabled before the close request, and
            // UserLoginMessageReceived enables it again.
            if (_globalWindowManagerProvider.Value.IsSharedDisplayMode)
            {
                WorkspaceManager.DisableSharedDisplayTimer();
            }

            Log.Debug("Request Logout message received.");
            SaveLogoutTime();

            return RequestClose(ShutdownOptions.Logout, success =>
            {
                if (success)
                {                    
                    // saveWorkspace and viewState are handed to the window manager only after a
                    // successful close. On failure the user stays logged in.
                    _globalWindowManagerProvider.Value.UserLoggedOut(saveWorkspace, viewState);
                }
            });
        }
        #endregion Private Functions

        public void Dispose()
        {
            // Unregistering first stops a later login message from restarting the loop.
            // CompleteAdding then makes AddTask reject new tasks, and the loop after it empties
            // the queue.
            Messenger.Default.Unregister(this);
            _taskLoopCancellationSource.Cancel();
            _pendingTasks.CompleteAdding();
            while (_pendingTasks.Count > 0)
            {
                StrongBox<ShutdownTask> value;
                _pendingTasks.TryTake(out value);
            }
        }
    }
}
