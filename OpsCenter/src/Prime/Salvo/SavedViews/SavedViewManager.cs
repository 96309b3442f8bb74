/*
 * Sends saved views (tabs and workspaces) to remote workstations and handles views pushed to this
 * workstation over the client-push event channel. On the sending side, destinations are grouped by
 * system, one SerLaunchViews request is published per system, and the request ids keyed by system
 * id are returned so replies can be matched. On the receiving side, a push event is filtered down
 * to the destinations that name this workstation on a connected system. Each such destination gets
 * a Launched ack, then an accept/deny prompt or automatic acceptance, and a later Accepted or
 * Denied ack under the same request id. Ack events from receivers are handed to the
 * LaunchReplyWaiter, and the permission flag for launching remote views is re-checked on login and
 * whenever system connections change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.ClientPush;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViews
{
    public class SavedViewManager : ClientPushManager, ISavedViewManager
    {

        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ILoginManager _loginManager;
        private readonly LaunchReplyWaiter _launchReplyWaiter;
        private readonly ISendToHelper _sendToHelper;
        /// <summary>
        /// Backing field for HasLaunchRemoteViewsPermissions; it starts false and is reset to false
        /// on each login until the asynchronous permission check finishes.
        /// </summary>
        private bool _hasLaunchTabsPermissions = false;
        private readonly IDispatcher _dispatcher;
        private readonly IMonitorManager _monitorManager;
        private readonly ISchedulerFactory _schedulerFactory;
        /// <summary>
        /// Shared by every handled destination in HandleClientPushEvent, so all monitor layout
        /// refresh requests go through this one delayer.
        /// </summary>
        private IActionDelayer _updateMonitorDelayer;

        /// <summary>
        /// Constructor for all of the parameters
        /// </summary>
        public SavedViewManager(ISecurityManager securityManager, IWorkspaceManager workspaceManager,
            IGlobalWindowManager globalWindowManager, ILoginManager loginManager, ISendToHelper sendToHelper, LaunchReplyWaiter launchReplyWaiter,
            IClientPushEventPublisher eventPublisher, IDispatcher dispatcher, IMonitorManager monitorManager, ISchedulerFactory schedulerFactory)
            : base(eventPublisher, workspaceManager, securityManager)
        {
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;
            _sendToHelper = sendToHelper;
            _launchReplyWaiter = launchReplyWaiter;
            _dispatcher = dispatcher;
            _monitorManager = monitorManager;
            _schedulerFactory = schedulerFactory;
            // Created once with a one-second delay; the delayer's timing rules come from the
            // scheduler factory, not from this class.
            _updateMonitorDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(1000));
        }

        /// <summary>
        /// This method sends the tabs and/or workspaces passed into it to the destinations, one request per destination system.
        /// </summary>
        /// <param name="tabs"></param>
        /// <param name="workspaces"></param>
        /// <param name="destinations"></param>
        /// <param name="forceAcceptance"></param>
        /// <returns></returns>
        public async Task<Dictionary<string, Guid>> LaunchViews(IList<ISerTab> tabs, IList<ISerWorkspace> workspaces, IList<ISerDestination> destinations, bool forceAcceptance, IHandlesLaunchReplyStatus statusAcceptor)
        {
            // FriendlyName becomes the originator's name shown in the receiver's prompt, while
            // acks use Name and history events use UPN.
            string currentUserName = (await SecurityManager.SerSystem.GetUserAsync()).FriendlyName;

            Dictionary<string, Guid> requestIds = new Dictionary<string, Guid>();
            List<Task> launchViewReplyTasks = new List<Task>();

            // Create a launch view structure that contains the sources (workspace/tab) and the destinations of one system
            // we will then create and send a launch view request for each destination system
            foreach (SerLaunchViews launchViews in CreateLaunchViews(tabs, workspaces, destinations, currentUserName, forceAcceptance))
            {
                //Generate a guid, and save it so we know which destinations are handling the view
                Guid requestId = Guid.NewGuid();
                // CreateLaunchViews groups destinations by SystemId, so every destination in this
                // group shares the first one's system id. For example, destinations on systems A,
                // A and B produce two requests, and the result maps "A" and "B" to their own
                // request ids.
                string systemId = launchViews.ViewsToDestinations?.DestinationList?.FirstOrDefault()?.SystemId;
                if (!string.IsNullOrEmpty(systemId))
                {
                    // A null or empty system id is not recorded in the result, although its
                    // request is still published below.
                    requestIds.Add(systemId, requestId);
                }


                // The publish tasks are only collected here. They are not awaited, so this method
                // does not wait for any acknowledgement.
                launchViewReplyTasks.Add(EventPublisher.PublishWithAckWait(launchViews, DataType.SerLaunchViews, requestId, statusAcceptor, systemId));
            }

            //The following are only for the client event history table.
            if (workspaces.Count > 0)
            {
                // History records only the first workspace's name, and the call is fire-and-forget
                // because PushClientSavedViewEvents is async void.
                PushClientSavedViewEvents(workspaces.First().Name, "Workspace", forceAcceptance, "client/saved_view_sent");
            }

            if (tabs.Count > 0)
            {
                PushClientSavedViewEvents(tabs.First().Name, "Tab", forceAcceptance, "client/saved_view_sent");
            }

            // Run the tasks without blocking the main thread
            // Note - we need to attach an error handler to avoid unobserved exceptions.
            Task.WhenAll(launchViewReplyTasks.ToArray()).RunAsync();
            // Returned before any reply arrives; callers use these ids to match later Launched,
            // Accepted or Denied acks to each system.
            return requestIds;
        }

        /// <summary>
        /// This is async void, so callers cannot await it; each history event is written
        /// fire-and-forget. A failure while looking up the user or saving the event is caught
        /// and logged.
        /// </summary>
        private async void PushClientSavedViewEvents(string savedViewName, string savedViewType, bool forceAcceptance, string situation, string monitorNumber = null)
        {
            // Everything sits inside the try because an exception escaping an async void method
            // cannot be observed by a caller.
            try
            {
                // The event is recorded under the user's UPN, unlike the Name and FriendlyName
                // used elsewhere in this class.
                var user = (await SecurityManager.SerSystem.GetUserAsync()).UPN;

                SerClientSavedViewEvent serClientSavedViewEvent = new SerClientSavedViewEvent(
                    savedViewName,
                    savedViewType,
                    forceAcceptance,
                    situation,
                    _loginManager.GetWorkstationId(),
                    user,
                    DateTime.Now
                );

                await Repository.Events.AddClientEvent2(serClientSavedViewEvent);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Returns false for events this manager does not handle. It returns true once a
        /// launch-views push has been processed, including one that targets no destination on this
        /// workstation.
        /// </summary>
        public override async Task<bool> HandleClientPushEvent(ISerEvent evnt)
        {
            if (!evnt.Situation_Type.Equals("system/client_push"))
            {
                Log.Debug("Not a client push event.");
                return false;
            }

            // Only pushes whose client_id matches SerLaunchViews.ClientId are handled; other
            // client-push payloads are left to other handlers.
            string clientId = evnt.Properties["client_id"]?.ToString();
            if (clientId == null || !clientId.Equals(SerLaunchViews.ClientId))
            {
                return false;
            }

            //Get the request id. request id is used when replying to the event acknowledging that they wish to accept the workspace
            if (!evnt.TryGetRequestId(out Guid requestId))
            {
                // The request id is needed for every ack sent back, so an event without one is
                // rejected.
                return false;
            }

            // If the payload type cannot be read, processing continues. Only a readable type other
            // than SerLaunchViews causes rejection.
            if (evnt.TryGetPayloadDataType(out DataType dataType) && dataType != DataType.SerLaunchViews)
            {
                return false;
            }

            //Get data containing the serTabDefinition list, serWorkspaceDefinition list and destination list.
            string data = evnt.Properties["data"]?.ToString();
            // The parsed payload carries the tab list, the workspace list, the destinations, the
            // originator's name and the force-acceptance flag.
            var launchViews = SerLaunchViews.ParseData(data);

            var viewsToDestinations = launchViews.ViewsToDestinations;
            var destinationsList = viewsToDestinations.DestinationList;
            var workspaceList = viewsToDestinations.WorkspaceSourceList;
            var tabsList = viewsToDestinations.TabSourceList;

            //Verify that the event is targeting this monitor
            IList<ISerDestination> validDestinationsList = null;
            // A destination counts only if it is a Workstation whose uuid equals this workstation
            // id and its system id is empty or belongs to a connected site. For example,
            // destinations W1 on S1 and W2 on S1, received by W1 connected to S1, leave only the
            // first.
            if (destinationsList != null)
            {
                string workstationID = _loginManager.GetWorkstationId();
                var systemIDs = SecurityManager.Repository.ConnectionStore
                    .GetConnectedSites().Select(site => site.SystemId).ToList();

                try
                {
                    // A null element in the destination list throws inside the predicate, and the
                    // catch below turns that into a false result.
                    validDestinationsList = destinationsList.Where(d =>
                        d.DestinationType == DestinationTypeEnum.Workstation &&
                        string.Equals(d.DestinationUuid, workstationID) &&
                        (string.IsNullOrEmpty(d.SystemId) || systemIDs.Contains(d.SystemId))).ToList();
                }
                catch
                {
                    Log.Warn("Client push event contained null destinations.");
                    return false;
                }
            }
            else
            {
                Log.Warn("Client push event was sent with no destinations.");
                return false;
            }

            // The event is consumed with true even though nothing here is launched, and the
            // destinations' system ids are logged.
            if (validDestinationsList.Count == 0)
            {
                Log.Debug($"{destinationsList.Select(d => d.SystemId).ToDelimitedString(",")}");
                return true;
            }

            //Get Force acceptance
            bool forceAcceptance = launchViews.ForceAcceptance || _globalWindowManager.IsSharedDisplayMode;

            //Proceed only if a destination is a Workstation and has the same ID as this machine
            foreach (var destination in validDestinationsList)
            {
                //Send Ack
                try
                {
                    // The Launched status tells the sender the view reached this workstation. The
                    // user's decision follows later as Accepted or Denied under the same request
                    // id.
                    await SendClientPushAck(requestId, LaunchReplyStatus.Launched, destination);

                    //The following are only for the client event history table.
                    if (workspaceList?.Count > 0)
                    {
                        PushClientSavedViewEvents(workspaceList.FirstOrDefault().Name, "Workspace", forceAcceptance,
                            "client/saved_view_received");
                    }

                    if (tabsList?.Count > 0)
                    {
                        PushClientSavedViewEvents(tabsList.FirstOrDefault().Name, "Tab", forceAcceptance,
                            "client/saved_view_received");
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException("Error sending ACK", ex);
                    // A failed ack stops processing at once, so later destinations in the list are
                    // not handled.
                    return false;
                }

                //Handle the launch views event
                bool workspaceSent = false;
                // Only the first workspace is loaded, and its handling is marshalled through the
                // dispatcher.
                if (launchViews.ViewsToDestinations.WorkspaceSourceList != null && launchViews.ViewsToDestinations.WorkspaceSourceList.Any())
                {
                    workspaceSent = true;
                    ISerWorkspace workspace = launchViews.ViewsToDestinations.WorkspaceSourceList.First();
                    _dispatcher.Dispatch(() => HandleWorkspaceSentToUs(workspace, launchViews.OriginatorsName, forceAcceptance, requestId, destination));
                }

                if (launchViews.ViewsToDestinations.TabSourceList != null && launchViews.ViewsToDestinations.TabSourceList.Any())
                {
                    // The flag is set for tabs as well, so it means anything was sent, not only a
                    // workspace.
                    workspaceSent = true;
                    // Tabs are handled on the current thread; only the opening of tabs inside an
                    // existing container is dispatched later.
                    HandleTabsSentToUs(launchViews.ViewsToDestinations.TabSourceList, launchViews.OriginatorsName, forceAcceptance, requestId, destination);
                }

                // A layout refresh is requested for each destination, even when it carried nothing
                // to load.
                _updateMonitorDelayer.Execute(() => messengerInstance.Send(new UpdateMonitorsLayoutMessage()));

                // Returns false at the first destination that carries no tabs and no workspace,
                // skipping any that follow.
                if (!workspaceSent)
                {
                    Log.Debug("This PC is a destination for the event but it contains no workspace(s) or tab(s).");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Receivers' acks are routed to the LaunchReplyWaiter by request id. A reply that fails to
        /// parse is still passed on as null.
        /// </summary>
        public bool HandleClientPushAckEvent(ISerEvent evnt)
        {
            if (!evnt.Situation_Type.Equals("system/client_push_ack"))
            {
                return false;
            }

            if (!evnt.TryGetRequestId(out Guid requestId))
            {
                Log.Warn(
                    "Could not get request id from event. This should never happen.");
                return false;
            }

            ISerLaunchReply launchReply = GetLaunchReply(evnt);
            _launchReplyWaiter.ReceivedReply(requestId, launchReply);
            return true;
        }

        private ISerLaunchReply GetLaunchReply(ISerEvent evnt)
        {
            string data = evnt.Properties["data"]?.ToString();
            ISerLaunchReply launchReply = SerLaunchReply.ParseData(data);
            if (launchReply == null)
            {
                Log.Debug("Bad launch reply");
            }

            return launchReply;
        }

        /// <summary>
        /// Method to construct and send a ClientPush Ack event to the event server. Called differently if we cared about knowing whether the event actually got saved
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="launchReplyStatus"></param>
        /// <returns></returns>
        private async Task<bool> SendClientPushAck(Guid requestId, LaunchReplyStatus launchReplyStatus, ISerDestination destination = null)
        {
            //Get the current user name (the one who's accepting)
            string currentUserName = (await SecurityManager.SerSystem.GetUserAsync()).Name;

            // Without a destination, the ack names this workstation with no system or monitor id.
            if (destination == null)
            {
                destination = new SerDestination()
                {
                    DestinationType = DestinationTypeEnum.Workstation,
                    DestinationUuid = _loginManager.GetWorkstationId()
                };
            }

            var launchReply = new SerLaunchReply()
            {
                RequestId = requestId.ToString(),
                Destination = destination,
                Status = launchReplyStatus
            };

            SerNewClientPushAckEvent newAckEvent = new SerNewClientPushAckEvent(
                launchReply,
                _loginManager.GetWorkstationId(),
                currentUserName,
                requestId,
                DateTime.Now,
                SerLaunchViews.ClientId
                );

            Log.DebugFormat("Adding client push Ack for reqeust {0}", requestId);
            return await Repository.Events.AddClientEvent2(newAckEvent);
        }

        /// <summary>
        /// Opens the provided tabs in the target tab container or in a new tab window.
        /// </summary>
        /// <param name="tabsList"></param>
        /// <param name="originatorsName"></param>
        private void HandleTabsSentToUs(IList<ISerTab> tabsList, string originatorsName, bool forceAcceptance, Guid requestId, ISerDestination destination = null)
        {
            // In shared display mode, incoming tabs are dropped when there is no active tab or it
            // is still loading. In that case no further ack is sent and no prompt is shown.
            var activeTab = WorkspaceManager.GetActiveTabViewModel();
            var isActiveTabFinishedLoading = activeTab?.IsFinishedLoading ?? false;
            if (_globalWindowManager.IsSharedDisplayMode && !isActiveTabFinishedLoading)
            {
                return;
            }

            int? monitorNumber = null;
            // MonitorId must parse as an integer to pick a monitor; a null or non-numeric value
            // leaves monitorNumber null and selects the active tab container instead.
            if (int.TryParse(destination?.MonitorId, out int mnumber))
            {
                monitorNumber = mnumber;
            }

            // If sending the Accepted ack fails, the error is only logged and the tabs are still
            // opened.
            ICommand acceptCommand = new StrongActionRelayCommand(async () =>
            {
                try
                {
                    await SendClientPushAck(requestId, LaunchReplyStatus.Accepted, destination);

                    //The following are only for the client event history table.
                    PushClientSavedViewEvents(tabsList.FirstOrDefault().Name, "Tab", forceAcceptance,
                        "client/saved_view_accepted");
                }
                catch (Exception ex)
                {
                    Log.DebugException("Error sending ACK", ex);
                }

                Rect? targetSourceMonitorRect = null;

                TabContainerViewModelBase tabContainerViewModel = null;
                // With a monitor number, the tabs go to that monitor's tab container. If it has
                // none, the monitor's rectangle is kept to place a new tab window there.
                if (monitorNumber != null)
                {
                    tabContainerViewModel =
                        _monitorManager.LocalMonitorService.GetTabContainerViewModelForMonitorNumber(monitorNumber);
                    if (tabContainerViewModel == null)
                    {
                        targetSourceMonitorRect =
                            _monitorManager.LocalMonitorService.GetRectForMonitorNumber(monitorNumber);
                    }
                }
                else
                {
                    tabContainerViewModel = _globalWindowManager.GetActiveTabContainerViewModel(_globalWindowManager.IsSharedDisplayMode);
                }

                if (tabContainerViewModel != null)
                {
                    // Each tab is wrapped as a tab definition. NewTabCommand then runs on the
                    // dispatcher, once per definition and in list order.
                    var tabDefinitionsList = _sendToHelper.WrapSerTabsInTabDefinitionModels(tabsList);
                    _dispatcher.Dispatch(()=>
                    {
                        foreach (var tabDefinition in tabDefinitionsList)
                        {
                            tabContainerViewModel.NewTabCommand.Execute(tabDefinition);
                        }
                    });

                }
                else
                {
                    // A new tab window is opened when no container was found; the rectangle is
                    // null unless a monitor number was given.
                    WorkspaceManager.OpenNewTabWindow(tabsList, targetSourceMonitorRect,  true, LaunchContentSourceTriggerType.SAVED_VIEW_LAUNCHER);
                }
            });

            ICommand denyCommand = new StrongActionRelayCommand(async () =>
            {
                try
                {
                    await SendClientPushAck(requestId, LaunchReplyStatus.Denied, destination);
                }
                catch (Exception ex)
                {
                    Log.DebugException("Error sending ACK", ex);
                }
            });

            // A monitor set to accept all incoming video loads tabs without asking. Missing
            // monitor config counts as false.
            var autoLoadTabs = false;
            if (monitorNumber != null)
            {
                autoLoadTabs = _monitorManager.LocalMonitorService.GetMonitorConfigForMonitorNumber(monitorNumber)
                    ?.AcceptAllIncomingVideo ?? false;
            }

            if (forceAcceptance || autoLoadTabs)
            {
                acceptCommand.Execute(null);
            }
            else
            {
                // The singular or plural text is chosen from the tab count. For example, three
                // tabs give the plural title and a message filled with the originator's name and
                // 3.
                string title = tabsList.Count > 1
                    ? PhoenixStrings.AcceptIncomingTabsTitle
                    : PhoenixStrings.AcceptIncomingTabTitle;
                string message = tabsList.Count > 1
                    ? string.Format(PhoenixStrings.AcceptIncomingTabsText, originatorsName, tabsList.Count)
                    : string.Format(PhoenixStrings.AcceptIncomingTabText, originatorsName);

                // Deny is the dialog's cancel button, so dismissing the dialog maps to the deny
                // command as far as the dialog treats cancel that way.
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(title, message, new DialogButtonCancel(
                            PhoenixStrings.DenyButtontext, denyCommand),
                        new DialogButtonModel(PhoenixStrings.AcceptButtonText, acceptCommand)));
            }
        }

        /// <summary>
        /// This method is async void and is run through the dispatcher. Its exceptions outside the
        /// try blocks are not seen by HandleClientPushEvent.
        /// </summary>
        private async void HandleWorkspaceSentToUs(ISerWorkspace workspace, string originatorsName,
            bool forceAcceptance, Guid requestId, ISerDestination destination = null)
        {
            //Get the current user name (the one who's accepting)
            string currentUserName = (await SecurityManager.SerSystem.GetUserAsync()).Name;

            // Workspaces are refused in shared display mode. The early return happens only after
            // the Denied ack and history event succeed; if they throw, the catch logs and
            // execution continues into the acceptance flow below.
            if (_globalWindowManager.IsSharedDisplayMode)
            {
                try
                {
                    await SendClientPushAck(requestId, LaunchReplyStatus.Denied, destination);

                    this.PushClientSavedViewEvents(workspace.Name, "Workspace", forceAcceptance,
                    "shared_display_mode/saved_view_denied");
                    return;
                }
                catch (Exception ex)
                {
                    Log.DebugException("Error sending ACK", ex);
                }
            }

            // The current time is formatted into a temporary name used both in the prompt text and
            // in the save message sent on Accept.
            string tempWSname = string.Format(PhoenixStrings.TempWorkspaceName, DateTime.Now);

            // The Accept path, also used for forced acceptance, announces a save under the
            // temporary name with NewWorkspaceSavingMessage before loading the incoming workspace.
            ICommand acceptCommand1 = new StrongActionRelayCommand(async (object a) =>
            {
                try
                {
                    await SendClientPushAck(requestId, LaunchReplyStatus.Accepted, destination);

                    //The following are only for the client event history table.
                    PushClientSavedViewEvents(workspace.Name, "Workspace", forceAcceptance,
                        "client/saved_view_accepted");

                    Messenger.Default.Send(
                        new NewWorkspaceSavingMessage(tempWSname, currentUserName));

                    await WorkspaceManager.LoadWorkspace(workspace, false);


                }
                catch (Exception ex)
                {
                    // The same log text also covers failures from the history event, the message
                    // or LoadWorkspace, and any of these failures stops the load.
                    Log.DebugException("Error sending ACK", ex);
                }
            });
            // The Replace path loads the incoming workspace without sending the save message
            // first.
            ICommand acceptCommand2 = new StrongActionRelayCommand(async (object a) =>
            {
                try
                {
                    await SendClientPushAck(requestId, LaunchReplyStatus.Accepted, destination);

                    //The following are only for the client event history table.
                    PushClientSavedViewEvents(workspace.Name, "Workspace", forceAcceptance,
                        "client/saved_view_accepted");

                    await WorkspaceManager.LoadWorkspace(workspace, false);
                }
                catch (Exception ex)
                {
                    Log.DebugException("Error sending ACK", ex);
                }
            });

            ICommand denyCommand = new StrongActionRelayCommand(async () =>
            {
                try
                {
                    await SendClientPushAck(requestId, LaunchReplyStatus.Denied, destination);
                }
                catch (Exception ex)
                {
                    Log.DebugException("Error sending ACK", ex);
                }
            });

            if (forceAcceptance)
            {
                acceptCommand1.Execute(null);
            }
            else
            {
                string title = PhoenixStrings.AcceptIncomingWorkspaceTitle;
                string message = string.Format(PhoenixStrings.AcceptIncomingWorkspaceText, originatorsName, tempWSname);

                // Three buttons are shown: Replace runs acceptCommand2, Deny is the cancel button,
                // and Accept runs acceptCommand1.
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(title, message, new DialogButtonModel(PhoenixStrings.ReplaceButtonText, acceptCommand2),
                        new DialogButtonCancel(
                            PhoenixStrings.DenyButtontext, denyCommand),
                        new DialogButtonModel(PhoenixStrings.AcceptButtonText, acceptCommand1)));
            }
        }

        /// <summary>
        /// Raises a change notification on every set, even when the value does not change.
        /// </summary>
        public bool HasLaunchRemoteViewsPermissions
        {
            get { return _hasLaunchTabsPermissions; }
            set
            {
                _hasLaunchTabsPermissions = value;
                NotifyPropertyChanged(nameof(HasLaunchRemoteViewsPermissions));
            }
        }

        protected override void OnUserLoggedIn(UserLoginMessage msg)
        {
            base.OnUserLoggedIn(msg);
            // The flag is cleared before the check runs, and the check is not awaited, so it stays
            // false until the repository answers.
            HasLaunchRemoteViewsPermissions = false;
            SetHasLaunchRemoteViewsPermissions().RunAsync();
        }

        protected override async Task SystemConnectionsChanged(IList<SystemConnectionChangedMessage> msgs)
        {
            // Permissions are refreshed before the base class handles the connection changes.
            await SetHasLaunchRemoteViewsPermissions();
            await base.SystemConnectionsChanged(msgs);
        }

        private async Task SetHasLaunchRemoteViewsPermissions()
        {
            // Launching remote views depends only on whether the current user may add client
            // events.
            var canAddPermission = await Repository.Events.HasAddClientEventPermission();
            HasLaunchRemoteViewsPermissions = canAddPermission;
        }

        /// <summary>
        /// Every group receives the full tab and workspace lists; only the destinations are split
        /// by SystemId. For example, destinations on S1, S1 and S2 yield two SerLaunchViews. An
        /// exception, such as a null destination, is logged and produces an empty list, so nothing
        /// is published.
        /// </summary>
        private IList<SerLaunchViews> CreateLaunchViews(IList<ISerTab> tabs, IList<ISerWorkspace> workspaces,
            IList<ISerDestination> destinations, string currentUserName, bool forceAcceptance)
        {
            var retVal = new List<SerLaunchViews>();
            try
            {
                retVal = destinations
                    .GroupBy(dest => dest.SystemId)
                    .Select(group =>
                        new SerLaunchViews(tabs, workspaces, group.ToList(), currentUserName, forceAcceptance)).ToList();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return retVal;
        }

    }
}
