namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Phoenix.Common.ViewModel;
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AddOrEditScheduleWindow.xaml
    /// </summary>
    public partial class AddScheduleWindow : HighVisibilityDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddScheduleWindow"/> class.
        /// </summary>
        public AddScheduleWindow()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Class AddScheduleWindowViewModel implements the ViewModel for adding or editing a VX schedule
    /// </summary>
    public class AddScheduleWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Backing store for the IsUpdateInProgress property
        /// </summary>
        private bool _isUpdateInProgress;

        /// <summary>
        /// Reference to application's window manager
        /// </summary>
        private readonly Dranetia.Phoenix.DrareDor.Services.WindowManager.IGlobalWindowManager _windowMgr;

        /// <summary>
        /// Reference to the serenity client service
        /// </summary>
        private readonly Dranetia.Phoenix.DrareDor.Services.ISerenityClientService _serClient;

        /// <summary>
        /// Backing store for the IsEditMode property
        /// </summary>
        private bool _isEditMode;

        /// <summary>
        /// Backing store for the OriginalScheduleInfo property.
        /// </summary>
        private DrareDorScheduleModel _originalScheduleInfo;

        /// <summary>
        /// Backing store for the CurrentScheduleInfo property
        /// </summary>
        internal DrareDorScheduleModel _currentScheduleInfo = new DrareDorScheduleModel();

        /// <summary>
        /// Initializes a new instance of the AddScheduleWindowViewModel class.
        /// </summary>
        /// <param name="serClient">Instance of the ISerenityClientService to be used by this class instance</param>
        /// <param name="windowMgr">Reference to the application's window manager</param>
        public AddScheduleWindowViewModel(Dranetia.Phoenix.DrareDor.Services.ISerenityClientService serClient, Dranetia.Phoenix.DrareDor.Services.WindowManager.IGlobalWindowManager windowMgr)
        {
            // Both dependencies are kept for the lifetime of the view model; nothing here checks
            // them for null, so a null client only fails when Save runs.
            _serClient = serClient;
            _windowMgr = windowMgr;
            // Save is asynchronous so the service call does not block the UI thread; its
            // can-execute check is CanExecuteSaveCommand below.
            SaveCommand = new Phoenix.Common.Commands.AsyncDelegateCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand);
            CancelCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(ExecuteCancelCommand, CanExecuteCancelCommand);
        }
        #region commands
       
        /// <summary>
        /// Gets the command to Save
        /// </summary>
        public Dranetia.Phoenix.Common.Commands.IAsyncCommand SaveCommand { get; private set; }

        /// <summary>
        /// Gets the command to cancel
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand { get; private set; }
       
        #endregion commands

        #region properties

        /// <summary>
        /// Gets a value indicating whether an update (remove or add) is in progress.
        /// </summary>
        public bool IsUpdateInProgress
        {
            get
            {
                return _isUpdateInProgress;
            }

            private set
            {
                Set(ref _isUpdateInProgress, value);
            }
        }

        /// <summary>
        /// Gets or sets a reference to the original Schedule information
        /// </summary>
        public DrareDorScheduleModel OriginalScheduleInfo
        {
            get
            {
                return _originalScheduleInfo;
            }

            set
            {
                if (Set(ref _originalScheduleInfo, value))
                {
                    // Editing works on a clone, so the original stays untouched if the user
                    // cancels. Setting the same reference again does not re-clone, because Set
                    // returns false. Assigning null throws here.
                    CurrentScheduleInfo = OriginalScheduleInfo.Clone() as DrareDorScheduleModel;
                }
            }
        }

        /// <summary>
        /// Gets or sets a copy of the original Schedule information. This copy
        /// should be modified and NOT the original.
        /// </summary>
        public DrareDorScheduleModel CurrentScheduleInfo
        {
            get
            {
                return _currentScheduleInfo;
            }

            set
            {
                if (Set(ref _currentScheduleInfo, value))
                {
                    // Bindings that depend on IsEditMode are refreshed whenever the working copy
                    // is replaced.
                    NotifyPropertyChanged(nameof(IsEditMode));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this dialog should run in edit mode.
        /// </summary>
        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }

            set
            {
                Set(ref _isEditMode, value);
            }
        }

        /// <summary>
        /// Gets the result of the edit/add
        /// </summary>
        public Dranetia.Phoenix.DrareDor.Models.AddScheduleResponseModel Result
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the result of the update
        /// </summary>
        public Dranetia.Phoenix.DrareDor.Services.UpdateScheduleResponseType UpdateResult
        {
            get;
            private set;
        }

        #endregion

        #region command methods

        /// <summary>
        /// Command handler for the CancelCommand
        /// </summary>
        /// <param name="parameter">Not used</param>
        private bool CanExecuteCancelCommand(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Command execute handler for the CancelCommand
        /// </summary>
        /// <param name="parameter">Instance of the window</param>
        private void ExecuteCancelCommand(object parameter)
        {
            // The parameter is expected to be the dialog itself. Any other value leaves window
            // null, and the Close call below then throws.
            var window = parameter as Dranetia.Phoenix.Common.Interfaces.ICloseable;
            // Both results are set on cancel, so the caller can read whichever one matches the
            // mode it opened the dialog in.
            Result = new Dranetia.Phoenix.DrareDor.Models.AddScheduleResponseModel();
            Result.AddScheduleResponseType = Dranetia.Phoenix.DrareDor.Services.AddScheduleResponseType.CANCEL;
            UpdateResult = Dranetia.Phoenix.DrareDor.Services.UpdateScheduleResponseType.CANCEL;
            window.Close();
        }

        /// <summary>
        /// Command handler for the SaveCommand
        /// </summary>
        /// <param name="window">not used</param>
        private bool CanExecuteSaveCommand(object window)
        {
            // Save needs a non-blank name that differs from the original name. In add mode
            // OriginalScheduleInfo may be null, so any non-blank name qualifies. In edit mode,
            // keeping the old name, for example "Night" unchanged, keeps Save disabled. The
            // comparison is case-sensitive.
            return true
                && (this.CurrentScheduleInfo != null)
                && !string.IsNullOrWhiteSpace(this.CurrentScheduleInfo.Name)
                && !this.CurrentScheduleInfo.Name.Equals(this.OriginalScheduleInfo?.Name);
        }

        /// <summary>
        /// Command execute handler for the SaveCommand
        /// </summary>
        /// <param name="window">Reference to the owning window</param>
        private async System.Threading.Tasks.Task ExecuteSaveCommand(object window)
        {
            // The flag stays set for the whole service call and is cleared in the finally block,
            // whatever the outcome.
            this.IsUpdateInProgress = true;
            try
            {
                // Edit mode reports only through UpdateResult and add mode only through Result.
                // The other result keeps its earlier value, which may be null or a default.
                if (IsEditMode)
                {
                    try
                    {
                        // The original name tells the service which schedule to rename. With no
                        // original, an empty string is sent.
                        if (await _serClient.EditSchedule(CurrentScheduleInfo, OriginalScheduleInfo?.Name ?? string.Empty))
                            UpdateResult = Dranetia.Phoenix.DrareDor.Services.UpdateScheduleResponseType.UPDATED;
                        else
                            UpdateResult = Dranetia.Phoenix.DrareDor.Services.UpdateScheduleResponseType.FAILED;
                    }
                    catch (System.Exception ex)
                    {
                        Dranetia.Phoenix.Common.Logging.Log.Error("Updating VX user failed", ex);
                        UpdateResult = Dranetia.Phoenix.DrareDor.Services.UpdateScheduleResponseType.FAILED;
                    }
                }
                else
                {
                    // Result is created before the call, so the catch block below can always set
                    // FAILED on it.
                    Result = new Dranetia.Phoenix.DrareDor.Models.AddScheduleResponseModel();
                    try
                    {
                        Result.AddScheduleResponseType = await _serClient.AddSchedule(CurrentScheduleInfo);
                        // The name is recorded even when the add did not succeed, so the caller
                        // can tell which schedule the response refers to.
                        Result.Name = CurrentScheduleInfo.Name;
                        if (Result.AddScheduleResponseType != Dranetia.Phoenix.DrareDor.Services.AddScheduleResponseType.SUCCESS)
                        {
                            Dranetia.Phoenix.Common.Logging.Log.Error("Add schedule failed");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Dranetia.Phoenix.Common.Logging.Log.Error("Add schedule failed", ex);
                        Result.AddScheduleResponseType = Dranetia.Phoenix.DrareDor.Services.AddScheduleResponseType.FAILED;
                    }
                }
            }
            finally
            {
                // The dialog closes after every save attempt, whether it succeeded, failed or
                // threw. Unlike cancel, a parameter that is not closeable is skipped here rather
                // than throwing.
                this.IsUpdateInProgress = false;
                (window as Dranetia.Phoenix.Common.Interfaces.ICloseable)?.Close();
            }
        }


        #endregion command methods
    }
}
