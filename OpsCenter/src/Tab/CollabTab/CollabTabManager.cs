/*
 * Connects local collaborative tabs to the client push channel in both directions. Incoming push
 * events carrying tab update data are rebuilt into a TabDefinitionModel and sent as a
 * CollabTabChangedMessage for each tab's change processor to filter. Outgoing changes from a
 * TabViewModel enter a subject, and each tab registered through Register gets its own throttled
 * subscription that publishes it. Publishing from a view model needs the collab tab permission,
 * which is loaded when the workspace manager reports it has loaded; without it, the user is
 * offered a private copy through a confirmation dialog.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.ClientPush;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    public class CollabTabManager : ClientPushManager, ICollabTabManager
    {
        private readonly IMessenger _messenger;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Changes to one tab closer together than this collapse into a single publish; e.g.
        /// changes at 0, 100 and 200 ms publish once, about 250 ms after the last.
        /// </summary>
        private readonly TimeSpan _sendThrottleTimeSpan = TimeSpan.FromMilliseconds(250);
        private readonly ISubject<TabViewModel> _tabChangedSubject;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly ILoginManager _loginManager;
        /// <summary>
        /// Keeps the save-a-copy dialog to one at a time; only the dialog's own buttons clear it.
        /// </summary>
        private bool _isSaveLocalDialogOpen;
        /// <summary>
        /// Stays false until the permission check after workspace load completes, so earlier view
        /// model publishes take the dialog path.
        /// </summary>
        private bool _userHasSavePermission;

        public CollabTabManager(IClientPushEventPublisher eventPublisher,
            IWorkspaceManager workspaceManager,
            ISecurityManager securityManager,
            IMessenger messenger,
            IGlobalWindowManager globalWindowManager,
            IDispatcher dispatcher,
            IKeyboardShortcutManager keyboardShortcutManager,
            ILoginManager loginManager)
                : base(eventPublisher, workspaceManager, securityManager)
        {
            _tabChangedSubject = new Subject<TabViewModel>();
            _messenger = messenger;
            _dispatcher = dispatcher;
            _globalWindowManager = globalWindowManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _loginManager = loginManager;
            _messenger.Register<NotificationMessage>(this, ReceiveNotificationMessasge);
        }

        public override async Task<bool> HandleClientPushEvent(ISerEvent evnt)
        {
            // Returns false for anything that is not a push event of type UpdateTabData with
            // readable tab data, and true once the message is sent.
            if (!evnt.IsClientPushEvent())
            {
                return false;
            }

            DataType dataType;
            if (!evnt.TryGetPayloadDataType(out dataType) || dataType != DataType.UpdateTabData)
            {
                return false;
            }

            ISerTabUpdate update;
            if (!evnt.TryGetTabUpdateData(out update))
            {
                return false;
            }

            // The incoming tab and layout are wrapped with this session's current user and
            // managers.
            var tabDefinition = new TabDefinitionModel(
                update.Tab, update.CellGridDefinition, WorkspaceManager.CurrentUser, SecurityManager, WorkspaceManager, _keyboardShortcutManager, _loginManager);

            Log.Debug("Received collabtab event.");

            //process new tab requests
            var requestMessage = new CollabTabChangedMessage(update.OriginatorTabInstanceId, tabDefinition);
            // Processors registered for this message drop it unless the tab ID matches theirs and
            // the originator is another instance.
            _messenger.Send(requestMessage);

            return true;
        }

        public IDisposable Register(TabViewModel tabViewModel)
        {
            var tabInstanceId = tabViewModel.TabDefinition.TabInstanceId;
            // Each registration watches only its own tab instance, on the thread pool, and
            // publishes the captured view model rather than the emitted one; disposing the result
            // stops publishing for that tab.
            return _tabChangedSubject
                .ObserveOn(System.Reactive.Concurrency.ThreadPoolScheduler.Instance)
                .Where(tabVM => tabVM.TabDefinition.TabInstanceId == tabInstanceId)
                .Throttle(_sendThrottleTimeSpan)
                .Subscribe(tab => { PublishUpdate(tabViewModel); });
        }

        public void NotifyTabChanged(ITabDefinitionModel tabDefinition)
        {
            if (tabDefinition == null)
            {
                return;
            }

            // Publishes at once, skipping both the throttle and the permission check applied to
            // view model changes.
            PublishUpdate(tabDefinition);
        }

        public void NotifyTabChanged(TabViewModel tabViewModel)
        {
            if (tabViewModel?.TabDefinition == null)
            {
                return;
            }

            // Has no effect unless Register has been called for this tab instance and its
            // subscription has not been disposed.
            _tabChangedSubject.OnNext(tabViewModel);
        }

        private Task PublishUpdate(TabViewModel tabViewModel)
        {
            if (!_userHasSavePermission)
            {
                ShowSaveLocalTabOption(tabViewModel);
                // Returns a completed task so callers do not wait on the dialog.
                return Task.FromResult(false);
            }

            // Not awaited; the returned task covers only the push publish.
            WorkspaceManager.UpdateCollabTabAsync(tabViewModel);
            return PublishUpdate(tabViewModel.TabDefinition);
        }

        private Task PublishUpdate(ITabDefinitionModel tabDefinition)
        {
            // OriginatorTabInstanceId is what receiving processors compare against their own
            // instance ID to skip their own update.
            var tabUpdateData = new SerTabUpdate
            {
                TabId = tabDefinition.TabID,
                OriginatorTabInstanceId = tabDefinition.TabInstanceId,
                OriginatorsName = SecurityManager.SerUser?.Name,
                Tab = tabDefinition.Tab,
                CellGridDefinition = tabDefinition.Layout
            };

            Log.Debug($"CollabTab update published for {tabDefinition.Name}/{tabDefinition.TabID}");

            return EventPublisher.Publish(tabUpdateData, DataType.UpdateTabData);
        }

        private async void ReceiveNotificationMessasge(NotificationMessage msg)
        {
            if (msg.Notification != Constants.WorkspaceManagerLoadedMessage)
            { return; }

            // Rechecked on every workspace-loaded notification, overwriting the previous result.
            _userHasSavePermission = await Repository.HasCollabTabPermission();
        }

        public void ShowSaveLocalTabOption(TabViewModel tabViewModel)
        {
            if (_isSaveLocalDialogOpen)
            {
                return;
            }

            // Set before the dialog is queued so calls arriving meanwhile return at once.
            _isSaveLocalDialogOpen = true;

            var confirmViewModel = new ConfirmationDialogViewModel(
                PhoenixStrings.CollabTabSavePrivateCopyDialogTitle,
                PhoenixStrings.CollabTabSavePrivateCopyDialogText,
                new DialogButtonModel(PhoenixStrings.YesButtonContent, new RelayCommand(() =>
                {
                    tabViewModel.ExecuteTabSaveAsCommand();
                    _isSaveLocalDialogOpen = false;
                })),
                new DialogButtonCancel(PhoenixStrings.CancelButton, new RelayCommand(() =>
                {
                    _isSaveLocalDialogOpen = false;
                }))
                );

            // Shown through the dispatcher because this can be reached from the thread-pool
            // subscription created in Register.
            _dispatcher.InvokeAsync(() =>
            {
                _globalWindowManager.ShowConfirmationDialog(confirmViewModel);
            }, DispatcherPriority.Normal);
        }
    }
}
