/*
 * Lets the user enable or disable the data sources of the chosen devices and sends only the
 * changed ones to the client service. The load command keeps the selected devices that qualify and
 * flattens their data sources into AvailableDataSources and a view sorted by display name. Every
 * selection change toggles the source in a keyed pending list, so a source changed and then
 * changed back sends nothing. The save command sends that pending list, closes the window and
 * lists any sources that failed. Counts and the tri-state select-all value are rebuilt after each
 * change.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;

    using Dranetia.Phoenix.Common.Collections;
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Interfaces;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.ViewModel;
    using Dranetia.Phoenix.DrareDor.Services;
    using Dranetia.Phoenix.DrareDor.Services.WindowManager;

    using GalaSoft.MvvmLight.CommandWpf;

    /// <summary>
    /// Encapsulates the view model for the update data source status window.
    /// </summary>
    public class EnableDataSourcesWindowViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IGrpcClientService _client;

        private string _title;
        private string _countStatusText;
        private bool? _isAllDataSourcesSelected;
        /// <summary>
        /// Starts true so IsDataSourcesFound stays false until the load command has run.
        /// </summary>
        private bool _isLoadingDataSources = true;
        private CollectionView _dataSourcesView;
        private IList<DrareDorDeviceModel> _selectedDevices;
        private IList<DrareDorDataSourceModel> _availableDataSources;
        /// <summary>
        /// Holds at most one entry per DataSourceID; SetUpdateDataSources adds a source on its
        /// first change and removes it on the next, so only sources changed an odd number of times
        /// are saved.
        /// </summary>
        private readonly ObservableKeyedList<string, DrareDorDataSourceModel> _updatedDataSources;
        /// <summary>
        /// Names of the sources the client reports as failed; replaced on each save.
        /// </summary>
        private IList<string> _failedDataSources;
        private ICloseable _window;

        /// <summary>
        /// Initializes a new instance of <see cref="EnableDataSourcesWindowViewModel"/>.
        /// </summary>
        public EnableDataSourcesWindowViewModel(IGrpcClientService client, IGlobalWindowManager windowMgr)
        {
            this._client = client;
            this._windowMgr = windowMgr;

            this.Devices = new List<DrareDorDeviceModel>();
            this._failedDataSources = new List<string>();
            this.AvailableDataSources = new List<DrareDorDataSourceModel>();

            this._updatedDataSources = new ObservableKeyedList<string, DrareDorDataSourceModel>(ds => ds.DataSourceID);
            this.LoadCommand = new RelayCommand(this.ExecuteLoadCommand);
            this.SaveCommand = new RelayCommand<ICloseable>(this.ExecuteSaveCommand, this.CanExecuteSaveCommand);
            
            this.SelectAllDataSourceCommand = new RelayCommand<bool>(this.ExecuteSelectAllDataSourceCommand);
            this.SelectDataSourceCommand = new RelayCommand<DrareDorDataSourceModel>(this.ExecuteSelectDataSourceCommand);
        }

        public RelayCommand LoadCommand { get; private set; }

        public RelayCommand<ICloseable> SaveCommand { get; private set; }
        
        public RelayCommand<bool> SelectAllDataSourceCommand { get; private set; }

        public RelayCommand<DrareDorDataSourceModel> SelectDataSourceCommand { get; private set; }

        public string Title
        {
            get => this._title;
            set => this.Set(ref this._title, value);
        }

        public string SystemId { get; set; }

        public IList<DrareDorDeviceModel> SelectedDevices
        {
            get => this._selectedDevices;
            set => this.Set(ref this._selectedDevices, value);
        }

        public IList<DrareDorDeviceModel> Devices { get; set; }

        public IList<DrareDorDataSourceModel> AvailableDataSources
        {
            get => this._availableDataSources;
            set => this.Set(ref this._availableDataSources, value);
        }

        /// <summary>
        /// Gets or sets <see cref="DataSourcesView"/>.
        /// </summary>
        public CollectionView DataSourcesView
        {
            get
            {
                // Built lazily if the view is read before loading, over whatever list
                // AvailableDataSources holds then; the load command replaces it.
                if (this._dataSourcesView == null)
                {
                    // Live filtering is off, so the view does not refilter items when their
                    // properties change.
                    this._dataSourcesView = new ListCollectionView(this.AvailableDataSources.ToList()) { IsLiveFiltering = false };
                    if (!this._dataSourcesView.SortDescriptions.Any())
                    {
                        this._dataSourcesView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
                    }
                }

                return this._dataSourcesView;
            }

            set => this.Set(ref this._dataSourcesView, value);
        }

        public bool IsLoadingDataSources
        {
            get => this._isLoadingDataSources;
            set
            {
                if (this.Set(ref this._isLoadingDataSources, value))
                {
                    // IsDataSourcesFound depends on this flag, so its change is announced here
                    // too.
                    this.NotifyPropertyChanged(nameof(this.IsDataSourcesFound));
                }
            }
        }

        public bool IsDataSourcesFound => !this.IsLoadingDataSources && this.AvailableDataSources.Any();

        public bool? IsAllDataSourcesSelected
        {
            get => this._isAllDataSourcesSelected;
            set => this.Set(ref this._isAllDataSourcesSelected, value);
        }

        public string CountStatusText
        {
            get => this._countStatusText;
            set => this.Set(ref this._countStatusText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model is currently saving changes.
        /// </summary>
        public bool IsSaving { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the window was sucessfully saved.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Maps enabled states to the tri-state select-all value: all enabled gives true, some
        /// gives null, none gives false. With 3 sources and 1 enabled the result is null; an empty
        /// list gives true, because All is true for no elements.
        /// </summary>
        private bool? GetDataSourceSelectionType()
        {
            if (this.AvailableDataSources.All(ds => ds.Enabled))
            {
                return true;
            }

            return this.AvailableDataSources.Any(ds => ds.Enabled) ? (bool?)null : false;
        }

        private void ExecuteLoadCommand()
        {
            foreach (var selectedDevice in this.SelectedDevices)
            {
                // A device is kept only if its type is listed in DEVICE_TYPES_WITH_DATASOURCES,
                // IsAdded is set and SiteId equals SystemId. string.Equals compares ordinally and
                // case-sensitively, and two null ids count as equal.
                if (!ManageDevicesViewModel.DEVICE_TYPES_WITH_DATASOURCES.Contains(selectedDevice.DeviceType) || !selectedDevice.IsAdded ||
                    !string.Equals(this.SystemId, selectedDevice.SiteId))
                {
                    continue;
                }

                this.Devices.Add(selectedDevice);
            }

            // With exactly one device the title is its name; zero or several devices use
            // MultipleDevicesTitle formatted with the count, e.g. 3.
            if (this.Devices.Count == 1)
            {
                this.Title = this.Devices.FirstOrDefault().DisplayName;
            }
            else
            {
                this.Title = string.Format(PhoenixStrings.MultipleDevicesTitle, this.Devices.Count);
            }
            
            // Flattens every kept device's DataSources, each passed through Copy(), into one list
            // in device order; devices with 2 and 3 sources give 5 entries.
            this.AvailableDataSources = (from DeviceDetails in this.Devices select DeviceDetails)
                .SelectMany(deviceInfo => deviceInfo.DataSources, (deviceInfo, dataSource) => dataSource.Copy()).ToList();

            // The view is rebuilt over the sources just loaded, and the DisplayName sort is added
            // again because a new view starts without one.
            this.DataSourcesView = new ListCollectionView(this.AvailableDataSources.ToList());

            if (!this.DataSourcesView.SortDescriptions.Any())
            {
                this.DataSourcesView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            }

            // Cleared only after the list is assigned, so the announced IsDataSourcesFound reads
            // the loaded sources.
            this.IsLoadingDataSources = false;
            this.RefreshStatus();
            this.DataSourcesView.Refresh();
        }

        /// <summary>
        /// Save is enabled only while no save runs and at least one source is pending; undoing
        /// every change disables it again.
        /// </summary>
        private bool CanExecuteSaveCommand(ICloseable window) =>
            !this.IsSaving && this._updatedDataSources != null && this._updatedDataSources.Any();

        private async void ExecuteSaveCommand(ICloseable window)
        {
            try
            {
                this.IsSaving = true;
                this._window = window;
                // Sends only the pending sources; if this call throws, the window stays open and
                // the catch shows the error dialog instead.
                this._failedDataSources = await this._client.UpdateDataSourcesStatus(this._updatedDataSources);
                // The window closes before any failure list is shown, so that dialog appears on
                // its own.
                this._window.Close();
                this.IsSaving = false;

                if (this._failedDataSources.Any())
                {
                    this._windowMgr.ShowBulletedListConfirmationDialog(new BulletedListConfirmationDialogViewModel(PhoenixStrings.UpdateEnableDataSourceFailedTitle, PhoenixStrings.UpdateEnableDataSourceMessage,
                        this._failedDataSources.ToArray(), new DialogButtonDefault(PhoenixStrings.OkButton)) { IsHighlightedDialogText = true });
                }

                // Result is set even when some sources failed; it stays false only when the update
                // threw.
                this.Result = true;
            }
            catch (Exception ex)
            {
                Log.Error("Enable/Disable data sources Failed.", ex);
                this._windowMgr.ShowErrorDialog(PhoenixStrings.UpdateEnableDataSourceFailedTitle,
                    PhoenixStrings.UpdateEnableDataSourceMessage);
            }
        }

        /// <summary>
        /// Example: A is enabled and B disabled. Checking all changes only B, so B becomes pending.
        /// Unchecking all then changes both: B is removed from the pending list and A is added,
        /// leaving only A.
        /// </summary>
        private void ExecuteSelectAllDataSourceCommand(bool isChecked)
        {
            foreach (DrareDorDataSourceModel availableDataSource in this.AvailableDataSources)
            {
                // Writes only the sources that change, so unchanged items raise no change
                // notifications. Each change made here toggles its entry in the pending update list.
                if (availableDataSource.Enabled != isChecked)
                {
                    availableDataSource.Enabled = isChecked;
                    this.SetUpdateDataSources(availableDataSource);
                }
            }

            this.RefreshStatus();
        }
        private void ExecuteSelectDataSourceCommand(DrareDorDataSourceModel selectedDataSource)
        {
            try
            {
                if (this.AvailableDataSources == null || selectedDataSource == null)
                {
                    return;
                }

                // Finds the list entry by DataSourceID and toggles it in the pending list; Enabled
                // itself is not written here. If no entry matches, the null result makes the key
                // lookup throw, and the catch below logs it.
                var selectedDataSourceModel = this.AvailableDataSources.FirstOrDefault(ds => string.Equals(ds.DataSourceID, selectedDataSource.DataSourceID));
                this.SetUpdateDataSources(selectedDataSourceModel);
                this.RefreshStatus();
            }
            catch (Exception)
            {
                Log.Error("Error occurred on data source selection changed.");
            }
        }

        /// <summary>
        /// Present in the pending list means remove, absent means add, so two calls for the same
        /// source cancel out.
        /// </summary>
        private void SetUpdateDataSources(DrareDorDataSourceModel dataSource)
        {
            var key = this._updatedDataSources.KeySelector(dataSource);
            if (this._updatedDataSources.TryGetValue(key, out var item))
            {
                this._updatedDataSources.Remove(item);
            }
            else
            {
                this._updatedDataSources.Add(dataSource);
            }
        }

        private void RefreshStatus()
        {
            // Example: 5 sources with 2 enabled format the label with 2 and 5 and set the
            // select-all value to null.
            var totalCount = this.AvailableDataSources.Count;
            var enabledCount = this.AvailableDataSources.Count(ds => ds.Enabled);

            this.CountStatusText = string.Format(PhoenixStrings.EnabledDataSourcesStatusLabel, enabledCount, totalCount);
            this.IsAllDataSourcesSelected = this.GetDataSourceSelectionType();
        }
    }
}
