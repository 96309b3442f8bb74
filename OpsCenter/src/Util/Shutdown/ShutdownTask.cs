/*
 * Coordinates closing one object across a set of plugins and completes Task with whether the
 * shutdown went through. Each plugin is asked to close, and as each raises ReadyForShutdown it is
 * removed from UnresponsivePlugins, a dispatcher-synchronized collection built from Plugins. When
 * that collection empties, ShutdownAction runs once on the dispatcher with true. If plugins remain
 * when a five-second timer on the UI scheduler fires, a modal dialog offers Force Shutdown or
 * Cancel, and Cancel runs the action with false. Plugins must be set before Init, and Init must
 * run before SendCloseToPlugins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Humanizer;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Dialogs;

namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    public class ShutdownTask : IDisposable, ISwappable<ShutdownTask>, IEquatable<ShutdownTask>
    {
        /// <summary>
        /// How long plugins get to report ready before the unresponsive-plugins dialog appears.
        /// </summary>
        private static readonly TimeSpan PluginWaitTime = 5.Seconds();
        private readonly IDispatcher _dispatcher;
        private readonly IScheduler _scheduler;
        public object ObjectToShutdown { get; set; }
        public Action<bool> ShutdownAction { get; set; }
        public object SwapObject { get; set; }
        public bool CancelClose { get; set; }
        public IList<ICanShutdown> Plugins { get; set; }

        /// <summary>
        /// Starts as Disposable.Empty, so the first Dispose in StartShutdownTimer or Dispose has
        /// nothing to stop.
        /// </summary>
        private IDisposable _shutdownTimerSubscription = Disposable.Empty;

        /// <summary>
        /// Completed through TrySetResult only, so later attempts to complete it do nothing.
        /// </summary>
        private TaskCompletionSource<bool> _processingTask = new TaskCompletionSource<bool>();
        public Task<bool> Task { get { return _processingTask.Task; } }

        private ActionableItemDialog _dlg;
        
        public ObservableCollection<IActionableItem> UnresponsivePlugins { get; set; }

        /// <summary>
        /// Set under _executedLock so that only the first caller of ExecuteShutdownAction runs the
        /// shutdown action.
        /// </summary>
        private bool _executed;
        private object _executedLock = new object();

        public ShutdownTask(IDispatcher dispatcher, ISchedulerFactory schedulerFactory)
        {
            _dispatcher = dispatcher;
            _scheduler = schedulerFactory.GetUIScheduler();
        }

        public void Init()
        {
            // A null Plugins throws here; the handler added next drives completion as plugins are
            // removed.
            UnresponsivePlugins = SynchronizedObservableCollection<IActionableItem>.Create(_dispatcher, Plugins);
            UnresponsivePlugins.CollectionChanged += UnresponsivePlugins_CollectionChanged;

            foreach (var plugin in Plugins)
            {
                plugin.ReadyForShutdown += HandlePluginReadyForShutdown;
            }
        }

        private void StartShutdownTimer()
        {
            // Disposing the pending timer first means a repeated call restarts the five-second
            // wait instead of adding a second timer.
            _shutdownTimerSubscription.Dispose();
            _shutdownTimerSubscription = _scheduler.Schedule(PluginWaitTime, ShutdownTimerElapsed);
        }

        public Task SendCloseToPlugins()
        {
            StartShutdownTimer();

            if (Plugins.Count > 1 && SwapObject != null)
            {
                Log.Warn("The swap object should only be used with a single Plugin Cell.");
            }

            Log.Debug("Sending Shutdown to Plugins.");

            var tasks = new List<Task>();
            // A snapshot is taken because plugins can report ready and be removed from
            // UnresponsivePlugins while this loop runs.
            var innerPlugins = new List<IActionableItem>(UnresponsivePlugins);
            foreach (var plugin in innerPlugins)
            {
                tasks.Add(plugin.PrimaryAction(CancelClose));
            }

            return System.Threading.Tasks.Task.WhenAll(tasks);
        }

        private Task ForceClose(IList<IActionableItem> pluginCells)
        {
            Log.Debug("Sending Force Close to plugins.");
            // The copy fixes the list before the work moves to the thread pool, where each
            // SecondaryAction runs in parallel and off the dispatcher.
            var plugins = new List<IActionableItem>(pluginCells);

            return System.Threading.Tasks.Task.Run(() => Parallel.ForEach(plugins, plugin => plugin.SecondaryAction(CancelClose)));
        }

        private void HandlePluginReadyForShutdown(object sender, ShutdownObjectEventArgs e)
        {
            var plugin = e.ShutdownObject;

            // A null object is only logged; the Remove call below still runs with null.
            if (plugin == null)
            {
                Log.Warn("Shutdown object is not valid.");
            }

            Log.Debug(string.Format("Plugin: {0} ready for close.", plugin?.Name ?? "-No name-"));
            // A successful removal raises CollectionChanged, which may finish the whole shutdown.
            UnresponsivePlugins?.Remove(plugin);
        }

        private async void UnresponsivePlugins_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Log.Debug(string.Format("Count: {0}.", UnresponsivePlugins.Count));
            // Any change that leaves plugins in the collection returns early; only an empty
            // collection proceeds.
            if (UnresponsivePlugins.Count > 0)
            {
                return;
            }

            // Stopping the timer keeps the unresponsive-plugins dialog from appearing after every
            // plugin has closed.
            _shutdownTimerSubscription.Dispose();

            Log.Debug("All plugins shut down for this object.");
            await ExecuteShutdownAction(true);
        }

        private async Task ExecuteShutdownAction(bool success)
        {
            // The check and the set happen together under the lock, so if the empty-collection
            // handler and the Cancel button race, only one runs the action.
            lock (_executedLock)
            {
                if (_executed)
                {
                    return;
                }

                _executed = true;
            }

            if (ShutdownAction != null)
            {
                try
                {
                    // The result is set only after ShutdownAction returns on the dispatcher; if it
                    // throws, the catch below completes the task with false.
                    await _dispatcher.InvokeAsync(() =>
                    {
                        ShutdownAction(success);
                        _processingTask.TrySetResult(success);
                    });
                }
                catch (Exception e)
                {
                    Log.WarnException(e);
                    _processingTask.TrySetResult(false);
                }
            }
            else
            {
                _processingTask.TrySetResult(success);
            }
        }

        private void ShutdownTimerElapsed()
        {
            Log.Debug("Timer expired.");

            // If every plugin reported ready before the timer fired, nothing happens here.
            if (UnresponsivePlugins.Count > 0)
            {
                // Force Shutdown only calls SecondaryAction on the remaining plugins; it neither
                // runs the shutdown action nor completes Task itself.
                var retryButton = new DialogButtonModel("Force Shutdown", new RelayCommand(async () =>
                {
                    try
                    {
                        await ForceClose(UnresponsivePlugins);
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }
                }));

                var ignoreButton = new DialogButtonModel("Cancel", new RelayCommand(async () =>
                {
                    // Each reset has its own try, so one failing plugin does not stop the others
                    // from being reset.
                    foreach (var plugin in UnresponsivePlugins)
                    {
                        try
                        {
                            plugin.ResetState();
                        }
                        catch (Exception e)
                        {
                            Log.DebugException(e);
                        }
                    }

                    try
                    {
                        // false tells ShutdownAction and Task that the shutdown was cancelled;
                        // this does nothing if the action already ran.
                        await ExecuteShutdownAction(false);
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }
                }));

                ShowDialogBox(retryButton, ignoreButton);
            }
        }

        private void ShowDialogBox(DialogButtonModel button1, DialogButtonModel button2)
        {
            ShowConfirmationDialog(new ActionableItemDialogViewModel(PhoenixStrings.PluginsUnresponsiveDlgText, UnresponsivePlugins, null, new []{button1, button2}));
        }

        private void ShowConfirmationDialog(ActionableItemDialogViewModel viewModel)
        {
            // The dialog is built and shown modally through the dispatcher; Topmost keeps it above
            // other windows.
            _dispatcher.Dispatch(() =>
            {
                _dlg = new ActionableItemDialog(viewModel) {Topmost = true};
                _dlg.ShowDialog();
            });
        }

        public void OnSwapped()
        {
        }

        public virtual bool CanSwap { get { return false; }}

        public virtual bool Equals(ShutdownTask other)
        {
            if (other == null)
            {
                return false;
            }

            // ObjectToShutdown and ShutdownAction must be non-null on both tasks. Only the
            // delegates' Method is compared, so the same method bound to different targets counts
            // as equal; SwapObject is compared by reference.
            var objectEqual = ObjectToShutdown.Equals(other.ObjectToShutdown);
            var actionEqual = (ShutdownAction.Method == other.ShutdownAction.Method);
            var swapEqual = (SwapObject == other.SwapObject);
            var cancelEqual = (CancelClose == other.CancelClose);

            return objectEqual && actionEqual && swapEqual && cancelEqual;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ShutdownTask);
        }

        public override int GetHashCode()
        {
            // Folds fields with the 13/23 multiply-add pattern, e.g. 13*23 + h = 299 + h after the
            // first field. SwapObject contributes only when it is non-null.
            var hash = 13;
            hash = hash * 23 + ObjectToShutdown.GetHashCode();
            hash = hash * 23 + ShutdownAction.Method.GetHashCode();
            if (SwapObject != null)
            {
                hash = hash * 23 + SwapObject.GetHashCode();
            }
            hash = hash * 23 + CancelClose.GetHashCode();

            return hash;
        }

        public void Dispose()
        {
            // Cancels any pending unresponsive-plugins timer and removes this instance from the
            // default Messenger.
            _shutdownTimerSubscription.Dispose();
            Messenger.Default.Unregister(this);
        }

	}
}
