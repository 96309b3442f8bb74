using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Log = Dranetia.Phoenix.Common.Logging.Log;
using Phoenix_Strings = Dranetia.Phoenix.Common.Resources.PhoenixStrings;
namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// View model for picking one recorder for a device; the chosen recorder is exposed through
    /// MappedRecorder once Assign closes the window.
    /// </summary>
    public class MapDeviceRecorderWindowViewModel : CommonViewModelBase
    {
        #region PRIVATE MEMBERS

        private readonly IClientService _clientService;
        private DrareDorDataStorageModel _selectedRecorder = null;
        private bool _isLoaded;
        private bool _is3rdPartyCameraSelected;
        private bool _isVxSRequiredFor3rdParty;
        private bool _isClosedAuthCameraSelected;
        private bool _isImmersiveCameraSelected;
        /// <summary>
        /// Holds the full filtered list; AssignableRecorders is rebuilt from it on every read.
        /// </summary>
        private List<DrareDorDataStorageModel> _availableRecorders = new List<DrareDorDataStorageModel>();
        private bool _allowNoneOrAssignLater;

        #endregion

        #region PUBLIC MEMBERS
        public MapDeviceRecorderWindowViewModel(ISerenityClientService clientService)
        {
            _clientService = clientService;
            AssignCommand = new RelayCommand<ICloseable>(ExecuteAssignCommand, CanExecuteAssignCommand);
            LoadCommand = new Common.Commands.AsyncDelegateCommand(ExecuteLoadDevicesCommand, CanExecuteLoadDevicesCommand);
        }
        public RelayCommand<ICloseable> AssignCommand { get; private set; }

        public Common.Commands.IAsyncCommand LoadCommand { get; private set; }

        public List<DrareDorDataStorageModel> AvailableRecorders
        {
            get { return _availableRecorders; }
            set
            {
                // Raising AssignableRecorders here keeps the dropdown in step, since that list is
                // derived from this one.
                if (Set(ref _availableRecorders, value, false))
                    NotifyPropertyChanged(nameof(AssignableRecorders));
            }
        }

        /// <summary>
        /// Gets and Sets if the "None" and "Assign Later" options should be displayed
        /// </summary>
        public bool AllowNoneOrAssignLater
        {
            get { return _allowNoneOrAssignLater; }
            set
            {
                if (Set(ref _allowNoneOrAssignLater, value, false))
                    NotifyPropertyChanged(nameof(AssignableRecorders));
            }
        }

        /// <summary>
        /// Allows adding an additional 'None' and Assign Later option to the AssignableRecorders
        /// The reason for this, is that AvailableRecorders contains the complete list of available recorders (Which should be displayed in the map navigator),
        /// while the assignableRecorders is only the list of recorders in the Recorders dropdown
        /// The reason to have this is because in the mapping call, it requires a none/assign later value for no recorders scenario,
        /// but in the map navigator, we shouldn't show a 'none/assign later' value.
        /// </summary>
        public List<DrareDorDataStorageModel> AssignableRecorders
        {
            get
            {
                // A new list on each get.
                var assignableRecorders = new List<DrareDorDataStorageModel>(AvailableRecorders);
                if (AllowNoneOrAssignLater)
                {
                    // The placeholder goes first so it is the top dropdown entry; it is a new
                    // object each time, so reference comparisons against an earlier one fail.
                    assignableRecorders.Insert(0,
                        new DrareDorDataStorageModel(Phoenix_Strings.NoneOrAssignLaterLabel));
                }
                return assignableRecorders;
            }
        }

        public DrareDorDataStorageModel SelectedRecorder
        {
            get { return _selectedRecorder; }
            set
            {
                Set(ref _selectedRecorder, value);
            }
        }

        public DrareDorDataStorageModel MappedRecorder { get; set; } = null;

        /// <summary>
        /// Describes if the view requires a Recorder selection or not
        /// </summary>
        public bool IsVxSRequired
        {
            // True only when both flags are set, so setting IsVxSRequiredFor3rdParty alone has no
            // effect without a 3rd party camera.
            get { return IsVxSRequiredFor3rdParty && Is3rdPartyCameraSelected; }
        }

        /// <summary>
        /// Describes if the view requires a Recorder selection or not
        /// Currently, the only scenario we support for PLC-2716 is adding a 3rd party Camera to Open, while VxS is selected,
        /// so no calls need check this flag (except IsVxSRequired) as it defaults to false for other scenarios
        /// </summary>
        public bool IsVxSRequiredFor3rdParty
        {
            get { return _isVxSRequiredFor3rdParty; }
            set
            {
                if (Set(ref _isVxSRequiredFor3rdParty, value, false))
                {
                    NotifyPropertyChanged(nameof(IsVxSRequired));
                }
            }
        }

        /// <summary>
        /// Allows the files in the shared library to know that the 3rd party camera option is selected
        /// </summary>
        public bool Is3rdPartyCameraSelected
        {
            get { return _is3rdPartyCameraSelected; }
            set
            {
                if (Set(ref _is3rdPartyCameraSelected, value, false))
                {
                    NotifyPropertyChanged(nameof(IsVxSRequired));
                }
            }
        }

        /// <summary>
        /// Allows the files in the shared library to know that an immersive camera is added
        /// </summary>
        public bool IsImmersiveCameraSelected
        {
            get { return _isImmersiveCameraSelected; }
            set
            {
                Set(ref _isImmersiveCameraSelected, value, false);
            }
        }

        /// <summary>
        /// Allows the files in the shared library to know that a Closed Authentication camera is added
        /// </summary>
        public bool IsClosedAuthCameraSelected
        {
            get { return _isClosedAuthCameraSelected; }
            set
            {
                Set(ref _isClosedAuthCameraSelected, value, false);
            }
        }

        /// <summary>
        /// Resets per-use state before the window is shown; MappedRecorder is cleared so a stale
        /// choice from an earlier use is not returned. Does not reset the loaded flag, so recorders
        /// are fetched once per instance.
        /// </summary>
        public void Initialize(bool is3rdPartyCameraSelected = true, bool isClosedAuthCameraSelected= false, bool isImmersiveCameraSelected = false, bool isVxSRequiredFor3rdParty = false)
        {
            Is3rdPartyCameraSelected = is3rdPartyCameraSelected;
            IsClosedAuthCameraSelected = isClosedAuthCameraSelected;
            IsImmersiveCameraSelected = isImmersiveCameraSelected;
            IsVxSRequiredFor3rdParty = isVxSRequiredFor3rdParty;
            MappedRecorder = null;
        }
        #endregion

        #region PRIVATE METHODS
        private bool CanExecuteAssignCommand(ICloseable window)
        {
            // Assign stays disabled when every recorder was filtered out, even if the "None"
            // placeholder is selected.
            return AvailableRecorders.Count > 0 && SelectedRecorder != null;
        }

        private void ExecuteAssignCommand(ICloseable window)
        {
            MappedRecorder = SelectedRecorder;
            // MappedRecorder is set before closing so the caller reads the choice after the window
            // returns.
            window.Close();
        }

        private bool CanExecuteLoadDevicesCommand()
        {
            return true;
        }

        private async Task ExecuteLoadDevicesCommand()
        {
            await LoadDataStorages();
        }
        /// <summary>
        /// Used to filter out the Read Only recorders from the available recorders since it should not be selectable
        /// </summary>
        private async Task LoadDataStorages()
        {
            try
            {
                // Loads once per instance; later load commands do nothing, including after a
                // failed load left the flag unset only if an exception occurred.
                if(_isLoaded == false)
                {
                    var dataStoragesData = await _clientService.GetAllDataStorages(false, true);
                    // A null result becomes an empty list so the RemoveAll and ForEach below never
                    // see null.
                    var recorders = dataStoragesData ?? new List<DrareDorDataStorageModel>();
                    // RemoveAll runs before the setter, so the change notification reflects the
                    // filtered list.
                    recorders.RemoveAll(dataStorage => dataStorage.IsReadOnly == true);
                    AvailableRecorders = recorders;

                    // Must run after the flags are set by Initialize; when a recorder is required,
                    // no "None/Assign Later" choice is offered.
                    AllowNoneOrAssignLater = !IsVxSRequired;

                    //The 'Is3rdPartyCameraSelected' and 'IsImmersiveCameraSelected' check is performed here and not inside the Set method of Is3rdPartyCameraSelected and IsImmersiveCameraSelected properties
                    //in-order to avoid recalling the method when the properties are set, and removing the Hybrid recorder from the list twice.
                    if (Is3rdPartyCameraSelected || IsImmersiveCameraSelected)
                    {
                        // Hybrid recorders stay in the list but are marked unselectable rather
                        // than removed, so they still appear; every other recorder is explicitly
                        // marked selectable.
                        AvailableRecorders.ForEach(recorder => recorder.IsSelectable = (recorder.StorageType != Common.Model.DataStorageType.Hybrid)); //We will only allow IP/VxS recorders to be shown in the list, as a resolution for PLC-2601 VSX Scenario: IP recorder. Removing Hybrids
                    }
                    _isLoaded = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the list stays as it was and the flag stays false, so a
                // later load retries.
                Log.DebugException("Error occured while getting recorders details.", ex);

            }
        }
        #endregion
    }
}
