/*
 * Tab view model that is shown while the selected site is not authorized, and keeps its
 * ViewContextType matched to the selected site's view context. It starts in the local-network
 * context. A property observer on the site manager's SelectedSite then re-reads the context
 * whenever the selection changes, and OnActivated re-reads it each time the tab is activated.
 * Cleanup must run to unregister that observer, so that later selection changes no longer reach
 * this instance.
 */
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Empty
{
    /// <summary>
    /// ViewModel for the system connecting view.
    /// </summary> 
    public class SystemConnectingViewModel : TabViewModelBase
    {
        public SystemConnectingViewModel(
            ISiteListManager siteManager,
            ISerenityClientService serClient,
            IDeviceListManager deviceListManager,
            ILoginInitializer loginInitializer,
            ISchedulerFactory schedulerFactory)
            : base(siteManager)
        {
            _serClient = serClient;
            _siteManager = siteManager;
            _loginInitializer = loginInitializer;
            _deviceListManager = deviceListManager;

            // This starting value lasts only until a selection change or an activation replaces
            // it.
            ViewContextType = ViewContexts.LOCAL_NETWORK;
            // With a null site manager no observer is created, so the context stays LOCAL_NETWORK
            // until OnActivated sets it to UNKNOWN.
            if (_siteManager != null)
            {
                _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager)
                    .RegisterHandler(x => x.SelectedSite, x => SelectedSiteChanged());
            }
        }

        /// <summary>
        /// The tab is visible when there is no site manager, no selected site, or IsAuthorized is
        /// false or null; only IsAuthorized true hides it.
        /// </summary>
        public override bool ShowTab => _siteManager?.SelectedSite?.IsAuthorized != true;

        public override bool SupportsMultipleViewContexts => true;
        public override bool SaveAsPreviousState => false;

        /// <summary>
        /// Gives an empty string rather than null when no site is selected, so bindings always
        /// receive text.
        /// </summary>
        public string SelectedSiteName => _siteManager?.SelectedSite?.Name ?? string.Empty;

        internal override void OnActivated()
        {
            base.OnActivated();
            // With no site manager or no selected site this falls back to UNKNOWN rather than
            // keeping the previous context.
            ViewContextType = _siteManager?.SelectedSite?.ViewContextType ?? ViewContexts.UNKNOWN;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // The null check and the reset below make a repeated Cleanup skip this block instead
            // of unregistering twice.
            if (_siteManagerPropertyObserver != null)
            {
                _siteManagerPropertyObserver.UnregisterHandler(x => x.SelectedSite);
                _siteManagerPropertyObserver = null;
            }
        }

        /// <summary>
        /// Uses the same UNKNOWN fallback as OnActivated, so clearing the selection also clears the
        /// context.
        /// </summary>
        private void SelectedSiteChanged()
        {
            ViewContextType = _siteManager?.SelectedSite?.ViewContextType ?? ViewContexts.UNKNOWN;
        }

        public ViewContexts _viewContextType;
        private PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;
        private readonly ISiteListManager _siteManager;
        private readonly ILoginInitializer _loginInitializer;
        private readonly ISerenityClientService _serClient;
        private readonly IDeviceListManager _deviceListManager;
    }
}
