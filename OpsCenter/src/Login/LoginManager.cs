/*
 * Tracks the logged-in user and the login view state, reacting to login messages sent through the
 * MvvmLight Messenger. On each login it starts a logon audit event and a server-time check without
 * awaiting them, and stores the user. The time check shows a warning dialog when the server and
 * workstation clocks differ too much, then announces the NTP server in use. Logout records an
 * audit event, clears the user, and sets the new view state, which broadcasts
 * LoginViewStateChangedMessage.
 */
using System;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;
using System.Windows;

using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Login.TimeSyncWarning;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Login
{
    public class LoginManager : LoginManagerBase
    {
        private readonly INtpHelper _ntpHelper;
        private readonly IDispatcher _dispatcher;
        private readonly Lazy<IGlobalWindowManager> _globalWindowManagerProvider;

        public LoginManager(IOrchestrator orchestrator, ISecurityManager securityManager, IWorkstationDataRepository workstationDataRepo, INtpHelper ntpHelper, IDispatcher dispatcher, Lazy<IGlobalWindowManager> globalWindowManagerProvider)
            : base(orchestrator, securityManager, workstationDataRepo)
        {
            _ntpHelper = ntpHelper;
            _dispatcher = dispatcher;
            _globalWindowManagerProvider = globalWindowManagerProvider;
            // The registration ties the login handler to this instance as the recipient.
            Messenger.Default.Register<UserLoginMessage>(this, UserLoginMessageReceived);
        }

        public override LoginViewState ViewState
        {
            get
            {
                return _viewState;
            }

            set
            {
                // The message goes out only when Set reports a changed value, so assigning the
                // same state broadcasts nothing.
                if (Set(ref _viewState, value, false, "ViewState"))
                {
                    Messenger.Default.Send(new LoginViewStateChangedMessage());
                }
            }
        }       
     
        public override ISerUser CurrentUser 
        {
            get
            {
                return _currentUser;
            }

            set
            {
                _currentUser = value;
                NotifyPropertyChanged("CurrentUser");
            }
        }
  
        void UserLoginMessageReceived(UserLoginMessage msg)
        {
            // Exceptions inside the async methods are stored in their tasks rather than thrown
            // here, so this catch only sees failures of this method's own steps, such as a null
            // msg.
            try
            {
                // The audit and the time check run without being awaited, so login handling does
                // not wait on either; the UPN is null-propagated for a message that carries no
                // user.
                PushClientAuditEvent(msg.SerenitySystem, "client/logon", msg.SerenityUser?.UPN).RunAsync();
                CurrentUser = msg.SerenityUser;
                CheckServerTime(msg.SerenitySystem).RunAsync();
            }
            catch(Exception e)
            {
                Log.DebugException(e);
            }
        }

        private async Task CheckServerTime(ISerSystem serSystem)
        {
            // No need for checking server time if in shared screen mode.
            if (!_globalWindowManagerProvider.Value.IsSharedDisplayMode)
            {
                TimeSpan? timeDifference = await serSystem.GetServerTimeDifferenceFromWorkstationTime();

                // Duration gives the absolute difference, so a clock that is behind or ahead both
                // count: a server 10 minutes behind yields -10 minutes, which is compared as 10. A
                // null difference shows no warning.
                if (timeDifference.HasValue && timeDifference.Value.Duration() >= SerSystemExtensions.MAX_TIME_DIFFERENCE)
                {
                    var viewModel = new TimeSyncWarningDialogViewModel(timeDifference.Value);
                    // The dialog is opened through the dispatcher rather than directly from this
                    // async continuation.
                    _dispatcher.Dispatch(() => _globalWindowManagerProvider.Value.ShowDialog<TimeSyncWarningDialog>(viewModel, null,
                                                                                                                     WindowStartupLocation.CenterScreen));
                }

                // Runs whether or not a warning was shown. With NtpUseComputerDefault, the Windows
                // setting is read through the NTP helper; otherwise the configured NtpServer is
                // used.
                string ntpServerName = ConfigurationModel.NtpUseComputerDefault
                                           ? _ntpHelper.GetWindowsNtpServer()
                                           : ConfigurationModel.NtpServer;
                // A null or empty name sends no NtpChangedMessage.
                if (!string.IsNullOrEmpty(ntpServerName))
                {
                    Messenger.Default.Send(new NtpChangedMessage(ntpServerName));
                }
            }
        }

        public override void UserLoggedOut(LoginViewState viewState)
        {
            // The audit uses the outgoing user's UPN, so it must run before CurrentUser is
            // cleared.
            PushClientAuditEvent("client/logoff", CurrentUser?.UPN);

            CurrentUser = null;
            // Set last, so the broadcast view-state change already sees no current user.
            ViewState = viewState;
        } 

    }
}
