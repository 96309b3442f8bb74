using Dranetia.Phoenix.DrareDor.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// The view model for the managing sites view.
    /// </summary>
    public class ManageVXSitesViewModel : TabViewModelBase
    {
        #region Private Data

        /// <summary>
        /// These three dependencies are stored without a null check, and the constructor
        /// dereferences the site manager at once.
        /// </summary>
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IGrpcClientService _grpcClient;
        private readonly ISiteListManager _siteManager;

        // Filtered collection for display
        private ICollectionView _view;

        // Currently selected site
        private DrareDorSiteModel _selectedSite;

        public ObservableCollection<DrareDorSiteModel> _siteCollection = new ObservableCollection<DrareDorSiteModel>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageVXSitesViewModel" /> class.
        /// </summary>
        /// <param name="windowMgr">Global Window Manager.</param>
        /// <param name="client">Dranetia client.</param>
        public ManageVXSitesViewModel(IGlobalWindowManager windowMgr, IGrpcClientService client, ISiteListManager siteManager)
            : base(null)
        {
            _windowMgr = windowMgr;
            _grpcClient = client;
            _siteManager = siteManager;

            // Subscribe to site list events
            _siteManager.MasterList.CollectionChanged += HandleSiteCollectionChanged;
            LoadAvailableVxSitesCommand = new AsyncDelegateCommand(ExecuteLoadAvailableSitesCommand);
            ShowNewVxSiteCommand = new RelayCommand(ExecuteAddNewVxSiteDialogCommand, CanExecuteAddNewVxSiteDialogCommand);
            DeleteVxSiteCommand = new RelayCommand<IList>(ExecuteDeleteVxSiteCommand, CanExecuteDeleteVxSiteCommand);
            UpdateVxSiteCommand = new RelayCommand<IList>(ExecuteUpdateVxSiteDialogCommand, CanExecuteUpdateVxSiteDialogCommand);
            DevicesGridPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteDevicesGridPreviewKeyDownCommand);
            // The filter hides every entry whose context is not VX_SITE, so NONE, COMMAND,
            // separator and list entries stay in the master list but never reach the grid.
            VxSiteCollection.Filter = site => ((DrareDorSiteModel)site).ViewContextType == ViewContexts.VX_SITE;
        }

        #endregion

        #region ICommands

        /// <summary>
        /// Gets the show vx site dialog command.
        /// </summary>
        public ICommand ShowNewVxSiteCommand { get; private set; }

        /// <summary>
        /// Gets the load sites command.
        /// </summary>
        public IAsyncCommand LoadAvailableVxSitesCommand { get; private set; }

        /// <summary>
        /// Gets the delete vx site command.
        /// </summary>
        public ICommand DeleteVxSiteCommand { get; private set; }

        /// <summary>
        /// Gets the update vx site command.
        /// </summary>
        public ICommand UpdateVxSiteCommand { get; private set; }

        /// <summary>
        /// Gets the preview key down command for the device grid.
        /// </summary>
        public RelayCommand<KeyEventArgs> DevicesGridPreviewKeyDownCommand { get; private set; }

        #endregion ICommands

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether or not to show the tab.
        /// </summary>
        public override bool ShowTab => false;

        /// <summary>
        /// Gets the collection of sites to display in the site list.
        /// </summary>
        public ICollectionView VxSiteCollection
        {
            get
            {
                // The view is created on first access and reused, so the filter and sort
                // descriptions set on it persist for the lifetime of this view model.
                if (_view == null)
                {
                    // When we load the list becomes populated.
                    _view = new ListCollectionView((IList)_siteManager.MasterList);
                }

                return _view;
            }
        }

        /// <summary>
        /// Gets whether to show the view header.
        /// </summary>
        public override bool ShowTabHeader => false;

        /// <summary>
        /// Gets a value indicating whether we can add a new Vx site
        /// If there are no sites we will still add an auto connect site.
        /// </summary>
        public bool AddVxSiteVisibility => VxSiteCollection == null || _siteManager.MasterList == null || !_siteManager.MasterList.Any(site => site.ViewContextType == ViewContexts.VX_SITE);

        /// <summary>
        /// Gets or sets the selected site.
        /// </summary>
        public DrareDorSiteModel SelectedSite
        {
            get => _selectedSite;
            set => Set(ref _selectedSite, value);
        }

        #endregion

        /// <summary>
        /// Detaching the handler matters because the master list is held by the site manager and
        /// would otherwise keep this view model alive and still receiving events.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            // Unsubscribe from site manager events
            _siteManager.MasterList.CollectionChanged -= HandleSiteCollectionChanged;
        }

        /// <summary>
        /// The sort is applied only after the refresh completes, so it runs against the loaded
        /// list.
        /// </summary>
        private async Task ExecuteLoadAvailableSitesCommand()
        {
            await LoadAvailableVxSites();

            ApplySortingToVxSite();
        }

        private bool CanExecuteAddNewVxSiteDialogCommand()
        {
            return true;
        }

        private void ExecuteAddNewVxSiteDialogCommand()
        {
            _windowMgr.ShowAddNewVxSiteWindow();

            ApplySortingToVxSite();
        }

        private bool CanExecuteDeleteVxSiteCommand(IList site)
        {
            return site?.Count > 0;
        }

        /// <summary>
        /// Only the first selected item's name is checked and shown in the confirmation, even when
        /// several sites are selected; an unnamed first item cancels the whole delete silently.
        /// </summary>
        private void ExecuteDeleteVxSiteCommand(IList siteList)
        {
            if (string.IsNullOrEmpty(siteList.OfType<DrareDorSiteModel>().FirstOrDefault()?.Name))
            {
                // We haven't configured this site properly yet.
                return;
            }

            var result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                                         PhoenixStrings.DeleteSystemConfirmationHeader,
                                                         string.Format(PhoenixStrings.DeleteSystemConfirmationDescription, siteList.OfType<DrareDorSiteModel>().FirstOrDefault().Name),
                                                         new DialogButtonModel(PhoenixStrings.OkButton, null, null),
                                                         new DialogButtonDefaultCancel(PhoenixStrings.CancelButton, null, null)));

            // A null result from the dialog is not treated as cancel; only an explicit false stops
            // the delete.
            if (result == false)
            {
                // Cancel
                return;
            }

            // Every selected site's SystemId is collected and removed in one call, not only the
            // one named in the dialog.
            IList<string> removedSiteIds = new List<string>();

            siteList.OfType<DrareDorSiteModel>().ToList().ForEach(site =>
            {
                removedSiteIds.Add(site.SystemId);
            });

            try
            {
                _grpcClient.RemoveSites(removedSiteIds);
                // After removal the selection falls back to the first remaining VX_SITE entry, or
                // null if none are left.
                SelectedSite = _siteManager.MasterList.FirstOrDefault(site => site.ViewContextType == ViewContexts.VX_SITE);
                ApplySortingToVxSite();
            }
            catch (Exception e)
            {
                Dranetia.Phoenix.Common.Logging.Log.Error("Failed to delete Vx System ", e);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxCoreFailedDeleteErrorMessage);
            }
        }

        private bool CanExecuteUpdateVxSiteDialogCommand(IList site)
        {
            return site?.Count > 0;
        }

        private void ExecuteUpdateVxSiteDialogCommand(IList siteList)
        {
            // One edit window is opened per selected site, in sequence, with a sort applied after
            // each.
            foreach (DrareDorSiteModel site in siteList.OfType<DrareDorSiteModel>().ToList())
            {
                _windowMgr.ShowEditVxSiteWindow(site);
                this.ApplySortingToVxSite();
            }
        }

        /// <summary>
        /// Each call adds another Alias sort description to the view, and changing SortDescriptions
        /// makes the view re-sort.
        /// </summary>
        private void ApplySortingToVxSite()
        {
            // Refresh the view so the data grid gets re-sorted.
            this.VxSiteCollection.SortDescriptions.Add(new SortDescription("Alias", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Raised by any change to the master list, including pages added during a refresh.
        /// </summary>
        private void HandleSiteCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Property notifications
            NotifyPropertyChanged(nameof(AddVxSiteVisibility));

            // Ensure our SelectedSite property is never empty
            var selectedSiteCount = _siteManager.MasterList.Where(site => site.ViewContextType == ViewContexts.VX_SITE).Count();
            // When no VX_SITE entries exist the previous selection is discarded even if it is
            // still set.
            var selectedSiteId = selectedSiteCount == 0 ? string.Empty : this.SelectedSite?.SystemId ?? string.Empty;

            if (!string.IsNullOrEmpty(selectedSiteId))
            {
                // Re-finds the selected site by SystemId so the selection points at the instance
                // now in the list; it becomes null if that id is gone.
                SelectedSite = _siteManager.MasterList.FirstOrDefault(site => site.SystemId.Equals(selectedSiteId));
            }

            // Fallback options to avoid leaving sites empty
            if (SelectedSite == null)
            {
                // Chooses the first VX_SITE entry when the previous selection could not be kept;
                // stays null on an empty list.
                SelectedSite = _siteManager.MasterList
                                .Where(site => site.ViewContextType == ViewContexts.VX_SITE)
                                .FirstOrDefault();
            }
        }

        private void ExecuteDevicesGridPreviewKeyDownCommand(KeyEventArgs e)
        {
            // Assumes the event source is a CustomDataGridControl; any other source throws an
            // InvalidCastException.
            var customDataGrid = (CustomDataGridControl)e.Source;

            if (e.Key == Key.Delete)
            {
                DeleteVxSiteCommand.Execute(customDataGrid.SelectedItems);
                e.Handled = true;
            }
            else if (e.Key == Key.Home)
            {
                // Select the first row
                customDataGrid.SelectRowByIndexes(new[] { 0 });
                e.Handled = true;
            }
            else if (e.Key == Key.End)
            {
                // Select the last row
                var lastRowIndex = customDataGrid.Items.Count - 1;
                customDataGrid.SelectRowByIndexes(new[] { lastRowIndex });
                e.Handled = true;
            }
        }

        /// <summary>
        /// Load all available sites
        /// Load all available Vx Sites (including the one, if any, that has been selected to be connected to).
        /// </summary>
        private async Task LoadAvailableVxSites()
        {
            // The selection id is captured before the refresh so it can be restored against the
            // new instances afterwards.
            var selectedSiteCount = _siteManager.MasterList.Where(site => site.ViewContextType == ViewContexts.VX_SITE).Count();
            var selectedSiteId = selectedSiteCount == 0 ? string.Empty : this.SelectedSite?.SystemId ?? string.Empty;

            var currentSiteCount = _siteManager.MasterList.Count;
            // The callback runs per page and raises the visibility notification only when the
            // count has changed since the last page.
            await _siteManager.Refresh(_grpcClient, page =>
            {
                // Check if site count changed and notify property changed if needed
                if (currentSiteCount != _siteManager.MasterList.Count)
                {
                    NotifyPropertyChanged(nameof(AddVxSiteVisibility));
                    currentSiteCount = _siteManager.MasterList.Count;
                };
            });

            if (string.IsNullOrEmpty(selectedSiteId))
            {
                SelectedSite = _siteManager.MasterList
                    .Where(site => site.ViewContextType == ViewContexts.VX_SITE)
                    .FirstOrDefault();
            }
            else
            {
                // A previously selected site that no longer exists leaves SelectedSite null here,
                // with no fallback.
                SelectedSite = _siteManager.MasterList.FirstOrDefault(site => site.SystemId.Equals(selectedSiteId));
            }
        }
    }
}
