/*
 * Applies tab updates pushed by other collaborators to one local tab. While the tab's definition
 * is collaborative, it registers the tab with the collab tab manager and listens on the messenger
 * for CollabTabChangedMessage. Each relevant message is turned into control orders by
 * CollabTabOrderFactory, and those orders run on the dispatcher. A BooleanGateResource marks when
 * an update is being applied, and messages that arrive meanwhile wait in a single pending slot and
 * are replayed afterwards. OnTabDefinitionChanged must be called with the current definition
 * before any listening starts.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.ControlOrder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    public class CollabTabChangeProcessor : IDisposable
    {
        private readonly TabViewModel _tabViewModel;
        private readonly CollabTabOrderFactory _collabTabOrderFactory;
        /// <summary>
        /// In use for the whole of ProcessCollabTabChanged, including its awaits; IsProcessing and
        /// the queuing in ReceiveCollabTabChanged both read it.
        /// </summary>
        private readonly BooleanGateResource _collabTabChangingResource;
        private readonly ICollabTabManager _collabTabManager;
        private readonly IMessenger _messenger;
        private IDispatcher _dispatcher;

        /// <summary>
        /// Starts empty so the first HandleTabIsCollaborativeChanged and Dispose can dispose it
        /// without a null check.
        /// </summary>
        IDisposable _collabTabRegistration = Disposable.Empty;

        /// <summary>
        /// Only tabViewModel is null-checked; the other dependencies are stored as given.
        /// </summary>
        public CollabTabChangeProcessor(TabViewModel tabViewModel, ICollabTabManager collabTabManager, IMessenger messenger, IPluginFactory pluginFactory, IDispatcher dispatcher)
        {
            if (tabViewModel == null)
            {
                throw new ArgumentNullException(nameof(tabViewModel));
            }
            _tabViewModel = tabViewModel;

            _messenger = messenger;
            _dispatcher = dispatcher;
            _collabTabManager = collabTabManager;
            _collabTabChangingResource = new BooleanGateResource();
            _collabTabOrderFactory = new CollabTabOrderFactory(pluginFactory);
        }

        public void OnTabDefinitionChanged(ITabDefinitionModel oldDefinition, ITabDefinitionModel newDefinition)
        {
            if (oldDefinition != null)
            {
                oldDefinition.IsCollaborativeChanged -= TabDefinition_IsCollaborativeChanged;
            }

            if (newDefinition != null)
            {
                // Removing before adding keeps the handler attached once even if the same
                // definition is passed again.
                newDefinition.IsCollaborativeChanged -= TabDefinition_IsCollaborativeChanged;
                newDefinition.IsCollaborativeChanged += TabDefinition_IsCollaborativeChanged;
                // Applies the definition's current state now rather than waiting for its
                // IsCollaborativeChanged event.
                HandleTabIsCollaborativeChanged(newDefinition.IsCollaborative);
            }
        }

        public bool IsProcessing => _collabTabChangingResource.IsInUse;

        /// <summary>
        /// Holds at most one message: a newer one arriving while busy replaces the older, so only
        /// the latest tab definition is applied.
        /// </summary>
        private CollabTabChangedMessage PendingCollabTabChangedMessage { get; set; }

        public void Dispose()
        {
            _collabTabRegistration.Dispose();
            _messenger.Unregister<CollabTabChangedMessage>(this, ReceiveCollabTabChanged);
            // Detaches from the definition the tab holds at disposal time.
            _tabViewModel.TabDefinition.IsCollaborativeChanged -= TabDefinition_IsCollaborativeChanged;
        }

        private void TabDefinition_IsCollaborativeChanged(object sender, EventArgs<bool> args)
        {
            HandleTabIsCollaborativeChanged(args.Parameter);
        }

        private void HandleTabIsCollaborativeChanged(bool isCollaborative)
        {
            // Tearing down first means repeated true values never leave two registrations or two
            // messenger handlers.
            _collabTabRegistration.Dispose();

            _messenger.Unregister<CollabTabChangedMessage>(this, ReceiveCollabTabChanged);

            if (isCollaborative)
            {
                _collabTabRegistration = _collabTabManager.Register(_tabViewModel);
                _messenger.Register<CollabTabChangedMessage>(this, ReceiveCollabTabChanged);
            }
        }

        private async void ReceiveCollabTabChanged(CollabTabChangedMessage msg)
        {
            // Skips echoes of this tab instance's own publishes and updates meant for a different
            // tab ID.
            if (msg.OriginatorTabId == _tabViewModel.TabDefinition.TabInstanceId
                || msg.NewTab.TabID != _tabViewModel.TabDefinition.TabID)
            {
                return;
            }

            //Store new tab changes 
            if (_collabTabChangingResource.IsInUse)
            {
                // An update is already being applied, so this message waits in the pending slot
                // instead of running alongside it.
                Log.Debug($"{_tabViewModel.TabDefinition.TabInstanceId} storing msg from {msg.OriginatorTabId}.");
                PendingCollabTabChangedMessage = msg;
            }
            else
            {
                //See if there are any new tab changes while updating
                if (PendingCollabTabChangedMessage != null)
                {
                    Log.Debug($"{_tabViewModel.TabDefinition.TabInstanceId} processing stored message {msg.OriginatorTabId}.");
                    // Cleared before awaiting so that a message stored during processing is
                    // neither lost nor applied twice.
                    var storedMsg = PendingCollabTabChangedMessage;
                    PendingCollabTabChangedMessage = null;
                    await ProcessCollabTabChanged(storedMsg.NewTab);
                }

                Log.Debug($"{_tabViewModel.TabDefinition.TabInstanceId} processing msg from {msg.OriginatorTabId}.");
                await ProcessCollabTabChanged(msg.NewTab);

                // Drains messages that arrived during the awaits above; e.g. if A is being applied
                // while B and then C arrive, only C is left in the slot and is applied here.
                while (PendingCollabTabChangedMessage != null && !_collabTabChangingResource.IsInUse)
                {
                    var nextMsg = PendingCollabTabChangedMessage;
                    PendingCollabTabChangedMessage = null;
                    await ProcessCollabTabChanged(nextMsg.NewTab);
                }
            }
        }

        private async Task ProcessCollabTabChanged(TabDefinitionModel newTab)
        {
            using (_collabTabChangingResource.BeginUse())
            {
                List<TabControlOrder> orders;
                try
                {
                    // Orders are built from the current definition, the incoming one and the
                    // current cell count; if building throws, the update is dropped and the using
                    // block releases the gate.
                    orders = _collabTabOrderFactory.BuildOrders(_tabViewModel.TabDefinition, newTab, _tabViewModel.CellViewModels.Count);
                }
                catch (Exception ex)
                {
                    Log.DebugException("Exception occurred while building collabtab orders.", ex);
                    return;
                }
                var allTasks = new List<Task>();

                Log.Debug($"Received {orders.Count} CollabTab orders.");
                foreach (var order in orders)
                {
                    Log.Debug($"    {order}");
                    try
                    {
                        // The catch only sees failures thrown while dispatching; an order that
                        // fails later leaves its task faulted instead.
                        allTasks.Add(_dispatcher.Dispatch(() => { return order.Execute(_tabViewModel); }));
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException($"CollabTab order {order} failed.", ex);
                    }    
                }

                //Wait until all tasks complete or a fixed timeout elapses
                await Task.WhenAny(Task.WhenAll(allTasks), Task.Delay(TimeSpan.FromSeconds(3)));
                // Counts every task that did not finish successfully, so faulted or cancelled
                // orders are logged as timed out too, and unfinished ones keep running; e.g. with
                // 5 orders and 4 done within 3 seconds, 1 is logged.
                var timedOutTasks = allTasks.Where(t => t.Status != TaskStatus.RanToCompletion).ToList();
                if (timedOutTasks.Count > 0)
                {
                    Log.Debug($"{timedOutTasks.Count} CollabTab tasks timed out.");
                }

                // Runs even when some orders are unfinished, so the tab is marked saved after
                // about three seconds at most.
                _tabViewModel.OnSaved(); //No unsaved changes after the tab status has been evaluated
            }
        }
    }
}
