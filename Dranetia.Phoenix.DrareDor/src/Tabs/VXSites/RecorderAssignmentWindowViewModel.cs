/*
 * Loads every data storage as soon as the view model is built, wraps each in a selection list, and
 * shows them through a default collection view sorted by name. Ticks in the list and changes in
 * the view refresh the status texts and rebuild SelectedRecorders.
 * InitializeRecorderAssignmentWindow must supply the devices before saving, because Save sends one
 * assignment call per ticked recorder, each carrying every device ID. Remove unticks a recorder,
 * Cancel only closes, and Save closes the window whatever the outcome.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

//Resources
using Log = Dranetia.Phoenix.Common.Logging.Log;
using Phoenix_Strings = Dranetia.Phoenix.DrareDor.Resources.DrareDorStrings;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class RecorderAssignmentWindowViewModel : CommonViewModelBase
    {
        #region PRIVATE MEMBERS
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serClient;
        private readonly ISiteListManager _siteManager;
        private string _windowHeader;
        /// <summary>
        /// Each storage is wrapped in a SelectionItem whose IsSelected tick marks it for
        /// assignment; this list is the source of RecordersView.
        /// </summary>
        private SelectionList<DrareDorDataStorageModel> _recordersList;
        private CollectionView _recordersView;
        private bool _isLoadingRecorders = false;
        /// <summary>
        /// Stays null until UpdateSelectionDetail first runs, and CanExecuteSaveCommand treats null
        /// the same as an empty selection.
        /// </summary>
        private ObservableCollection<DrareDorDataStorageModel> _selectedRecorders = null;
        /// <summary>
        /// Set only by InitializeRecorderAssignmentWindow; Save reads the IDs from it, so that call
        /// has to happen before saving.
        /// </summary>
        private List<DrareDorDeviceModel> _devicesToAssign = null;
        private string _filterStatusText;
        private string _rowCountStatusText;
        private string _selectionStatusText;

        #endregion

        #region PUBLIC MEMBERS
        public RecorderAssignmentWindowViewModel(IGlobalWindowManager windowMgr
            , ISerenityClientService serClient
            , ISiteListManager siteManager)
        {
            _serClient = serClient;
            _siteManager = siteManager;
            _windowMgr = windowMgr;

            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
            SaveCommand = new RelayCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
            RemoveRecorderCommand = new RelayCommand<DrareDorDataStorageModel>(ExecuteRemoveRecorderCommand);

            // Loading starts here and is not awaited, so the constructor returns before any
            // recorders arrive; IsLoadingRecorders tells the view when the list is ready.
            LoadRecordersList().RunAsync();
        }
        public RelayCommand<ICloseable> CancelCommand { get; private set; }
        public RelayCommand<ICloseable> SaveCommand { get; private set; }
        public RelayCommand<DrareDorDataStorageModel> RemoveRecorderCommand { get; private set; }

        public string WindowHeader
        {
            get
            {
                return _windowHeader;
            }
            set
            {
                if (_windowHeader != value)
                {
                    _windowHeader = value;
                    NotifyPropertyChanged(nameof(WindowHeader));
                }
            }
        }

        public SelectionList<DrareDorDataStorageModel> RecordersList
        {
            get
            {
                return _recordersList;
            }
            set
            {
                if (_recordersList != value)
                {
                    _recordersList = value;
                    NotifyPropertyChanged(nameof(RecordersList));
                }
            }
        }

        public CollectionView RecordersView
        {
            get
            {
                return _recordersView;
            }
            private set
            {
                if (_recordersView != value)
                {
                    // The handler moves from the old view to the new one, so only changes in the
                    // current view refresh the status texts.
                    if (_recordersView is INotifyCollectionChanged incc)
                        incc.CollectionChanged -= RecordersView_CollectionChanged;

                    _recordersView = value;

                    if (_recordersView is INotifyCollectionChanged incc2)
                        incc2.CollectionChanged += RecordersView_CollectionChanged;


                    NotifyPropertyChanged(nameof(RecordersView));
                }
            }
        }

        public ObservableCollection<DrareDorDataStorageModel> SelectedRecorders
        {
            get
            {
                return _selectedRecorders;
            }
            set
            {
                if (_selectedRecorders != value)
                {
                    _selectedRecorders = value;
                    NotifyPropertyChanged(nameof(SelectedRecorders));
                }
            }
        }

        /// <summary>
        /// Runs when the view's visible set changes, not when an item is ticked; ticks reach
        /// UpdateSelectionDetail through the item handlers.
        /// </summary>
        private void RecordersView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateSelectionDetail();
        }

        public string FilterStatusText
        {
            get
            {
                return _filterStatusText;
            }
            set
            {
                Set(ref _filterStatusText, value, false);
            }
        }

        public string RowCountStatusText
        {
            get
            {
                return _rowCountStatusText;
            }
            set
            {
                Set(ref _rowCountStatusText, value, false);
            }
        }

        public string SelectionStatusText
        {
            get
            {
                return _selectionStatusText;
            }
            set
            {
                Set(ref _selectionStatusText, value, false);
            }
        }

        public bool IsLoadingRecorders
        {
            get
            {
                return _isLoadingRecorders;
            }

            set
            {
                if (_isLoadingRecorders != value)
                {
                    _isLoadingRecorders = value;
                    NotifyPropertyChanged(nameof(IsLoadingRecorders));
                }
            }
        }

        /// <summary>
        /// Must be called with a non-null list before Save. The header is formatted with the device
        /// count, so three devices put 3 into the header string's placeholder.
        /// </summary>
        public void InitializeRecorderAssignmentWindow(List<DrareDorDeviceModel> devicesToAssign)
        {
            _devicesToAssign = devicesToAssign;
            WindowHeader = string.Format(Phoenix_Strings.AssignDataSourcesToRecorderHeader, _devicesToAssign.Count);
        }

        private async Task LoadRecordersList()
        {
            IsLoadingRecorders = true;
            var allDataStorages = await _serClient.GetAllDataStorages(false, false);

            // A null result ends loading with RecordersList and RecordersView still unset, so
            // UpdateSelectionDetail returns early, SelectedRecorders stays null and Save stays
            // disabled.
            if (allDataStorages == null)
            {
                IsLoadingRecorders = false;
                return;
            }

            // OfType drops entries that are not DrareDorDataStorageModel, including nulls, and the
            // result is copied into a list before it is wrapped.
            RecordersList = new SelectionList<DrareDorDataStorageModel>(allDataStorages.OfType<DrareDorDataStorageModel>().ToList());
            // The default view is the shared view for this list instance, so any other binding to
            // RecordersList sees the same sort.
            RecordersView = (CollectionView)CollectionViewSource.GetDefaultView(RecordersList);
            // A list raises no collection change when an item is ticked: each tick updates the selection.
            RecordersList.ForEach(item => item.PropertyChanged += (s, e) => UpdateSelectionDetail());

            /* sorting */
            if (RecordersView.SortDescriptions == null || RecordersView.SortDescriptions.Count == 0)
            {
                // The path reaches the storage's Name through the wrapper's Element property. It
                // is added only when the view has no sort yet, so an existing sort is kept.
                RecordersView.SortDescriptions.Add(new SortDescription("Element.Name", ListSortDirection.Ascending));
            }

            NotifyPropertyChanged(nameof(RecordersList));
            NotifyPropertyChanged(nameof(RecordersView));

            IsLoadingRecorders = false;
        }

        /// <summary>
        /// SelectionStatusText counts the ticked items in the view, while SelectedRecorders is
        /// rebuilt from the whole list, so a ticked item hidden by a filter is still saved but is
        /// not counted. Both row-count arguments are the view's count. For example, with ten
        /// recorders all visible and three ticked, the row text is formatted with 10 and 10 and the
        /// selection text with 3.
        /// </summary>
        private void UpdateSelectionDetail()
        {
            if (RecordersList == null || RecordersView == null)
                return;

            int totalDevices = RecordersView.Count;
            int selectedIdx = 0;

            var selectedDevice = RecordersView.OfType<SelectionItem<DrareDorDataStorageModel>>().Where(s => s.IsSelected).Select(s => s.Element);
            if (selectedDevice != null)
                selectedIdx = selectedDevice.Count();

            var allSel = RecordersView.Count;

            var sels = RecordersList.OfType<SelectionItem<DrareDorDataStorageModel>>().Where(s => s.IsSelected).Select(s => s.Element);
            // A new collection replaces the old one on every call, so bindings see a property
            // change on SelectedRecorders rather than item changes.
            SelectedRecorders = sels.ToObservableCollection();

            RowCountStatusText = string.Format(Phoenix_Strings.RowCountStatusLabel, allSel, totalDevices);
            SelectionStatusText = string.Format(Phoenix_Strings.SelectionStatusLabel, selectedIdx);
        }

        /// <summary>
        /// Closes without calling the service, and does nothing when no window is passed.
        /// </summary>
        private void ExecuteCancelCommand(ICloseable closable)
        {
            if (closable != null)
                closable.Close();
        }

        /// <summary>
        /// Because this is async void, any exception has to be handled inside it; the try, catch
        /// and finally below keep failures from escaping the command.
        /// </summary>
        private async void ExecuteSaveCommand(ICloseable closable)
        {
            try
            {
                // The ID list is built once and reused for every recorder. Two devices and three
                // ticked recorders make three calls, each carrying both IDs.
                List<string> deviceIdsToAssign = new List<string>();
                foreach (var item in _devicesToAssign)
                {
                    deviceIdsToAssign.Add(item.ID);
                }
                bool assignmentRefused = false;
                foreach (var item in SelectedRecorders)
                {
                    // Calls run one after another; a recorder that refuses the devices doesn't stop
                    // the others, and the user is told once all have been tried.
                    if (!await _serClient.AssignDeviceToDataStorage(item.StorageId, deviceIdsToAssign))
                    {
                        assignmentRefused = true;
                    }
                }
                if (assignmentRefused)
                {
                    _windowMgr.ShowErrorDialog(Phoenix_Strings.DeviceRecorderAssignmentErrorTitle, Phoenix_Strings.DeviceRecorderAssignmentErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // An exception from any call ends the loop, so later recorders get no call and no
                // error dialog is shown.
                Log.DebugException("Error occured while assigning recorders", ex);
            }
            finally
            {
                // The window closes whether or not the assignment succeeded; a refused assignment
                // has been shown by then, other failures only in the log.
                if (closable != null)
                    closable.Close();
            }
        }

        /// <summary>
        /// Enabled only when at least one recorder is ticked; before the first selection update the
        /// collection is null, which also disables Save.
        /// </summary>
        private bool CanExecuteSaveCommand(ICloseable arg)
        {
            if (SelectedRecorders == null || SelectedRecorders.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Finds the first entry whose wrapped storage has the same ID and unticks it; the
        /// PropertyChanged handler attached during loading handles any change the item raises.
        /// RecordersList must already be loaded.
        /// </summary>
        private void ExecuteRemoveRecorderCommand(DrareDorDataStorageModel obj)
        {
            SelectionItem<DrareDorDataStorageModel> item = RecordersList.FirstOrDefault(r => r.Element != null && r.Element.ID == obj.ID);
            if (item != null)
                item.IsSelected = false;
        }
        #endregion
    }
}
