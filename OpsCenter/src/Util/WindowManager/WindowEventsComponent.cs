/*
 * Reacts to child windows closing: it detaches Prime from its dock host, announces the closed tab
 * window's active window, and shuts the application down once only the last window remains. The
 * login/logout and exit flags in WindowManagerStateInfo suppress the shutdown while windows are
 * being swapped or the app is already exiting.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Diagnostics;
using System.Windows;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public class WindowEventsComponent : IWindowEventsComponent
    {
        private readonly WindowManagerStateInfo _stateInfo;
        private readonly IApplicationLifecycle _appLifecycleComponent;
        private readonly Lazy<IPrimeDockManager> _primeDockManager;

        public WindowEventsComponent(WindowManagerStateInfo stateInfo, IApplicationLifecycle appLifecycleComponent,
            Lazy<IPrimeDockManager> primeDockManager)
        {
            _stateInfo = stateInfo;
            _appLifecycleComponent = appLifecycleComponent;
            _primeDockManager = primeDockManager;
        }

        /// <summary>
        /// Nothing runs while the app is exiting, so windows closing during exit neither touch
        /// Prime nor trigger another shutdown.
        /// </summary>
        public void ChildWindow_Closed(object sender, EventArgs e)
        {
            if (_stateInfo.AppExiting) return;

            // Reference comparison with the current dock host; when it is the closed window, the
            // shared PrimeView is removed from it.
            if (_primeDockManager.Value.PrimeCurrentWindow == sender)
            {
                _primeDockManager.Value.PrimeCurrentWindow.RemovePrime(_stateInfo.PrimeView);
            }

            var window = sender as TabWindow;
            if (window?.ViewModel != null && window.ViewModel.TabCVM != null)
            {
                Messenger.Default.Send(new CloseSerWindowMessage(window.ViewModel.TabCVM.ActiveWindow));
            }

            ShutdownIfAllWindowsClosed();
        }

        /// <summary>
        /// Returns true only when it asked the lifecycle component to shut down.
        /// </summary>
        public bool ShutdownIfAllWindowsClosed()
        {
            if (!_stateInfo.UserLoginLogoutOperation && !_stateInfo.AppExiting)
            {
                // If we only have 1 window open, or 3 if the debugger is attached, then shutdown the application
                int shutdownWindowCount = Debugger.IsAttached ? 3 : 1;
                if (Application.Current.Windows.Count == shutdownWindowCount)
                {
                    _appLifecycleComponent.ShutdownApplication();
                    return true;
                }
            }
            return false;
        }
    }
}
