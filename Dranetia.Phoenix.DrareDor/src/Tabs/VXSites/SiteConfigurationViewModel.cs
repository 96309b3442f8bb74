/*
 * Backs a hidden tab that shows the site currently selected in the shared site list manager and
 * lets the user edit it. Editing opens the window manager's edit window, and only an UPDATED
 * result triggers a site list refresh through the gRPC client, after which bindings on ActiveSite
 * are told to re-read it.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class SiteConfigurationViewModel : TabViewModelBase
    {
        #region Private Data

        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly IGrpcClientService _grpcClient;
        #endregion

        #region Constructor

        public SiteConfigurationViewModel(IGlobalWindowManager windowMgr, ISiteListManager siteManager, IGrpcClientService client)
            : base(null)
        {
            _windowMgr = windowMgr;
            _siteManager = siteManager;
            _grpcClient = client;
            ShowEditVxSiteCommand = new AsyncDelegateCommand(ExecuteShowEditVxSiteCommand, CanExecuteShowEditVxSiteCommand);
            
        }
        #endregion

        #region ICommands

        public IAsyncCommand ShowEditVxSiteCommand { get; private set; }

        #endregion // ICommands

        #region Public Properties

        /// <summary>
        /// Reads the manager's selected site on every access with no cached copy, so bindings see a
        /// new selection only when a change notification for ActiveSite is raised, as Reload and a
        /// successful edit do.
        /// </summary>
        public DrareDorSiteModel ActiveSite => _siteManager.SelectedSite;

        public override bool ShowTab => false;

        #endregion

        public override void Cleanup()
        {
            base.Cleanup();
            
            IsCleanedUp = true;
        }

        public override void Reload()
        {
            NotifyPropertyChanged(nameof(ActiveSite));
        }

        private async Task ExecuteShowEditVxSiteCommand()
        {
            var result = _windowMgr.ShowEditVxSiteWindow(ActiveSite);
            // Any other result skips the refresh, so a cancelled edit makes no server call.
            if (result == UpdateSiteResponseType.UPDATED)
            {
                await LoadAvailableVxSites();
                // Raised only after the awaited refresh completes, so bindings re-read the site
                // once the list has been reloaded.
                NotifyPropertyChanged(nameof(ActiveSite));
            }
        }

        private bool CanExecuteShowEditVxSiteCommand()
        {
            // Keeps the command from running without a selected site, which would hand null to the
            // edit window.
            return this.ActiveSite != null;
        }

        /// <summary>
        /// Load all available sites
        /// Load all available Vx Sites (including the one, if any, that has been selected to be connected to).
        /// </summary>
        private async Task LoadAvailableVxSites()
        {
            await _siteManager.Refresh(_grpcClient);
        }
    }
}
