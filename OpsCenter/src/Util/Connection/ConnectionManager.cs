using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Serenity.Messages;
using System;
using System.Linq;

namespace Dranetia.Phoenix.UI.Util.Connection
{

   /// <summary>
   /// Tracks whether the server is reachable and decides when to show the connection-lost dialog,
   /// suppressing it for a while after the user dismisses it.
   /// </summary>
   public class ConnectionManager : IConnectionManager
   {

      #region Members

      private readonly Lazy<IGlobalWindowManager> _globalWindowManagerProvider;
      private readonly IMessenger _messenger;
      private readonly IDispatcher _dispatcher;
      private readonly ILoginManager _loginManager;
      /// <summary>
      /// Null means no suppression is active; otherwise lost-connection dialogs are skipped until
      /// this UTC time.
      /// </summary>
      private DateTime? _hideConnectionLostWarningUntil;

      private readonly TimeSpan DISMISS_HIDE_TIMEOUT = TimeSpan.FromSeconds(60);

      #endregion

      #region Properties

      public bool IsConnected { get; private set; }

      #endregion

      #region Constructors

      public ConnectionManager(Lazy<IGlobalWindowManager> globalWindowManager, IMessenger messenger, IDispatcher dispatcher, ILoginManager loginManager)
      {
         // Lazy is needed because GlobalWindowManager initialization requires a couple things that
         // might not be initialized by Unity yet, which would cause a crash during bootstrapping.
         _globalWindowManagerProvider = globalWindowManager;
         // The rest can be injected normally
         _messenger = messenger;
         _dispatcher = dispatcher;
         _loginManager = loginManager;
      }

      #endregion

      #region Methods

      // Called when a [successful] message to/from server is seen
      public void OnConnected()
      {
         // A successful exchange clears any suppression, so the next failure warns the user
         // immediately.
         IsConnected = true;
         _hideConnectionLostWarningUntil = null;
      }

      public void OnDisconnected()
      {
         IsConnected = false;
      }

      public void ListenForSerenityExceptions()
      {
         // Starting or stopping listening clears suppression so a fresh session starts with
         // warnings enabled.
         _hideConnectionLostWarningUntil = null;
         _messenger.Register<SerenityHttpRequestExceptionMessage>(this, SerenityHttpRequestExceptionMessageReceived);
      }

      public void StopListeningForSerenityExceptions()
      {
         _messenger.Unregister<SerenityHttpRequestExceptionMessage>(this);
         _hideConnectionLostWarningUntil = null;
      }

      private void SerenityHttpRequestExceptionMessageReceived(SerenityHttpRequestExceptionMessage msg)
      {
         // Notify listeners so that they can stop making calls to server
         _messenger.Send(new ConnectionLostMessage(msg?.Uri?.Host));

         // Show the "You've lost the connection!" dialog if it needs to be displayed
         // Don't display it if the user has already dismissed recently
         if (_hideConnectionLostWarningUntil.HasValue && DateTime.UtcNow <= _hideConnectionLostWarningUntil.Value)
            return;

         // Resolved here rather than in the constructor because the window manager cannot be built
         // during bootstrapping.
         IGlobalWindowManager globalWindowManager = _globalWindowManagerProvider.Value;

         IsConnected = false;

         // An open login window already tells the user to reconnect, so no dialog is stacked on
         // top of it.
         bool loginWindowAlreadyOpen = (globalWindowManager.GetOpenedWindows<Login.LoginWindow>().FirstOrDefault() != null);
         if (loginWindowAlreadyOpen)
            return;

         // Only one connection-lost dialog is shown at a time, however many failures arrive.
         bool connectionLostDialogAlreadeyOpen = (globalWindowManager.GetOpenedWindows<ConnectionLostDialog>().FirstOrDefault() != null);
         if (connectionLostDialogAlreadeyOpen)
            return;

         // Prefers the innermost exception's message because the outer HTTP exception usually
         // wraps the real cause.
         string exceptionReason = string.Empty;
         if (msg.Exception != null)
         {
            exceptionReason = msg.Exception.Message;
            Exception innerException = msg.Exception.GetInnerMostException();
            if (innerException != null)
               exceptionReason = innerException.Message;
         }

         Log.Warn($"Showing Connection Lost Dialog: Reason={exceptionReason}, Failed Call={msg.Uri}");

         // Failures can be reported off the UI thread, so the window is opened through the
         // dispatcher.
         _dispatcher.Dispatch(() => globalWindowManager.ShowWindow<ConnectionLostDialog>());
      }

      public void OnUserDismissedWarning()
      {
         // Ignore any connection lost messages for a bit so we don't spam user with dialog
         _hideConnectionLostWarningUntil = DateTime.UtcNow.Add(DISMISS_HIDE_TIMEOUT);
         Log.Info($"User dismissed Connection Lost Dialog which will be be hidden until {_hideConnectionLostWarningUntil.Value}.");
      }

      #endregion

   }
}
