using System;
using System.Linq;

using GalaSoft.MvvmLight.Messaging;

using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Messages;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    /// <summary>
    /// Holds the logged-in system and user on the security manager and reacts to session expiry for
    /// the selected site.
    /// </summary>
    public class UserSession : IUserSession
    {
        private readonly ISiteListManager _siteManager;
        private readonly Lazy<IGlobalWindowManager> _windowMgr;
        private readonly ISecurityManager _securityManager;

        public UserSession(ISiteListManager siteManager, ISecurityManager securityManager, Lazy<IGlobalWindowManager> windowMgr)
        {
            _siteManager = siteManager;
            _windowMgr = windowMgr;
            _securityManager = securityManager;
        }

        public void UserLoggedIn(ISerSystem system, ISerUser user)
        {
            _securityManager.SerSystem = system;
            _securityManager.SerUser = user;

            // The handler unregisters itself on the first expiry message for the selected site, so
            // later expiries are only seen after the next login registers again.
            Messenger.Default.Register<SerenitySessionExpiredMessage>(this, SerenitySessionExpiredMessageReceived);
        }

        private void SerenitySessionExpiredMessageReceived(SerenitySessionExpiredMessage message)
        {
            // Check if the session expired message is for this Site (since it can get sent for other sites)
            if (message.Host?.Equals(_siteManager.SelectedSite?.Address) == true)
            {
                // Unregister it from the SerenitySessionExpiredMessage
                Messenger.Default.Unregister<SerenitySessionExpiredMessage>(this, SerenitySessionExpiredMessageReceived);
                //Show a message and go to site edit page
                if (_windowMgr.Value.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.AuthenticationExpiredTitle,
                        string.Format(PhoenixStrings.UnAuthenticateMessage, _siteManager.SelectedSite.Name),
                        new DialogButtonCancel(PhoenixStrings.CancelChangesLabel) as DialogButtonModel,
                        new DialogButtonDefault(PhoenixStrings.NextLabel))).GetValueOrDefault())
                {
                    // Only a Cancel result from the edit window reverts to the local-network site;
                    // any other result keeps the expired site selected.
                    if (_windowMgr.Value.ShowEditVxSiteWindow(_siteManager.SelectedSite, true)
                        == UpdateSiteResponseType.CANCEL)
                    {
                        //revert it to lnl
                        _siteManager.SelectedSite = _siteManager.MasterList.FirstOrDefault(site => site.ViewContextType.Equals(ViewContexts.LOCAL_NETWORK));
                    }
                }
                else
                {
                    // Declining the dialog also falls back to the first local-network site; if the
                    // master list has none, the selected site becomes null.
                    _siteManager.SelectedSite = _siteManager.MasterList.FirstOrDefault(site => site.ViewContextType.Equals(ViewContexts.LOCAL_NETWORK));
                }
            }
        }

        public void Logout()
        {
            //Remove all connections since they are now invalid
            _securityManager.Repository.ConnectionStore.RemoveAllConnections();

            // Each identity field is cleared only when set, so a logout without a prior login
            // leaves them as they were.
            if (_securityManager.SerSystem != null)
            {
                _securityManager.SerSystem = null;
            }

            if (_securityManager.SerUser != null)
            {
                _securityManager.SerUser = null;
            }

            // Drops the expiry handler so an expiry message arriving after logout cannot open the
            // re-authentication dialog.
            Messenger.Default.Unregister<SerenitySessionExpiredMessage>(this, SerenitySessionExpiredMessageReceived);

            _securityManager.Repository.ClearData();
        }

    }
}
