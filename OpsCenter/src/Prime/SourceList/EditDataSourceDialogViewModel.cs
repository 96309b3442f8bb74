/*
 * Backs the edit dialog: it keeps the last saved data source and an editable copy, enables saving
 * only when the copy is valid and differs, and writes changes back through the underlying
 * ISerDataSource. Each CanExecute query also hands a check to _uniqueCheckDelayer that tests
 * whether the edited number is used by another source in the security manager's last request
 * results. A successful save replaces both copies, broadcasts a clone in a
 * DataSourceChangedMessage and closes the window. A failure restores the old name and number on
 * the source and sets an error message.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Shared.Util;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class EditDataSourceDialogViewModel : SeViewModelBase
    {
        private OccDataSourceModel _savedDataSource;
        private EditDataSourceModel _editedDataSource;
        private bool _isSaveInProgress;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISecurityManager _securityManager;
        private bool _isDataSourceNumberAlreadyInUse;
        private string _errorMessage;

        public RelayCommand SaveCommand { get; private set; }
        /// <summary>
        /// The number last checked, so repeated queries skip the lookup; -1 means none and is
        /// restored whenever a new source is set or the number no longer needs checking.
        /// </summary>
        private int _lastNumberUniqueCheck = -1;
        /// <summary>
        /// Used by CanExecuteSaveCommand to run the uniqueness check through a 300 ms delayer
        /// rather than inline.
        /// </summary>
        private readonly ActionDelayer _uniqueCheckDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(300), false, true);


        public EditDataSourceDialogViewModel(IGlobalWindowManager globalWindowManager, ISecurityManager securityManager) : base()
        {
            SaveCommand = new RelayCommand(ExecuteSaveCommand, CanExecuteSaveCommand);
            _globalWindowManager = globalWindowManager;
            _securityManager = securityManager;
        }

        public OccDataSourceModel SourceDataSource
        {
            // Write-only entry point from the dialog: null clears both copies, and otherwise the
            // edited copy starts as an EditDataSourceModel of the saved one; resetting the
            // remembered number forces a fresh uniqueness check.
            set
            {
                SavedDataSource = value;
                EditedDataSource = SavedDataSource != null ? new EditDataSourceModel(SavedDataSource) : null;
                _lastNumberUniqueCheck = -1;
            }
        }

        /// <summary>
        /// Example: with no save running, a loaded source, a valid edited copy and a changed name,
        /// this returns true; Equals compares only name, ID and number, so other changes do not
        /// enable saving. With no source loaded, the null test ends evaluation before
        /// EditedDataSource is used.
        /// </summary>
        private bool CanExecuteSaveCommand()
        {
            _uniqueCheckDelayer.Execute(() => { HandleUniqueNumberCheck(); });
            return !IsSaveInProgress &&
                   SavedDataSource != null &&
                   EditedDataSource.ValidateObject() &&
                   !EditedDataSource.Equals(SavedDataSource);
        }

        /// <summary>
        /// Checks only a non-negative number that differs from the saved one, and only when results
        /// are available. Example: saved 5, edited 7, and another source holding number 7 set the
        /// flag true and remember 7, so the next call with 7 returns at once. Any other case clears
        /// both the flag and the remembered number.
        /// </summary>
        private void HandleUniqueNumberCheck()
        {
            if (EditedDataSource?.Number != null && EditedDataSource.Number >= 0 &&
                !Equals(SavedDataSource.Number, EditedDataSource.Number) &&
                _securityManager.Repository.LastDataSourceRequestResults != null)
            {
                int newNumber = EditedDataSource.Number.Value;
                if (_lastNumberUniqueCheck == newNumber)
                {
                    return;
                }
                // Sources with the edited source's own ID are excluded, so a source never
                // conflicts with itself.
                IsDataSourceNumberAlreadyInUse = _securityManager.Repository.LastDataSourceRequestResults.Any(sds => sds.ID != EditedDataSource.ID && sds.Number == newNumber && sds.Number != null);
                _lastNumberUniqueCheck = newNumber;
            }
            else
            {
                IsDataSourceNumberAlreadyInUse = false;
                _lastNumberUniqueCheck = -1;
            }
        }

        /// <summary>
        /// async void: an exception thrown by SaveAsync is caught here and treated as a failed save;
        /// the finally block still clears the busy flag.
        /// </summary>
        private async void ExecuteSaveCommand()
        {
            // Set first so that any CanExecute query during the await returns false.
            IsSaveInProgress = true;
            ErrorMessage = null;

            try
            {
                // The edited values are written onto the live ISerDataSource before saving, which
                // is why both failure paths copy the saved values back.
                var serDataSource = EditedDataSource.SerDataSource;
                serDataSource.Name = EditedDataSource.Name;
                serDataSource.Number = EditedDataSource.Number;

                bool saveStatus = await serDataSource.SaveAsync();

                if (saveStatus)
                {
                    // The edited copy becomes the saved one and a fresh copy is built from it, so
                    // the two compare equal and saving stays disabled until the next edit; a clone
                    // is broadcast so receivers do not hold the dialog's instance.
                    SavedDataSource = EditedDataSource;
                    EditedDataSource = new EditDataSourceModel(SavedDataSource);
                    Messenger.Default.Send(new DataSourceChangedMessage(SavedDataSource.Clone()));

                    _globalWindowManager.CloseWindow(this);
                }
                else
                {
                    Log.Warn("DataSource Edit Failed.");
                    serDataSource.Name = SavedDataSource.Name;
                    serDataSource.Number = SavedDataSource.Number;

                    ErrorMessage = PhoenixStrings.EditSourceSaveErrorMessage;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("DataSource Edit Failed. " + ex);
                // Guarded because the exception may have come from a missing edited or saved copy.
                var failedSerDataSource = EditedDataSource?.SerDataSource;
                if (failedSerDataSource != null && SavedDataSource != null)
                {
                    failedSerDataSource.Name = SavedDataSource.Name;
                    failedSerDataSource.Number = SavedDataSource.Number;
                }

                ErrorMessage = PhoenixStrings.EditSourceSaveErrorMessage;
            }
            finally
            {
                IsSaveInProgress = false;
                // Makes the command re-evaluate now that the busy flag is off, whatever the
                // outcome.
                SaveCommand.RaiseCanExecuteChanged();
            }
        }

        public OccDataSourceModel SavedDataSource
        {
            get { return _savedDataSource; }
            private set
            {
                // Notifies only when a different reference is assigned.
                if (_savedDataSource != value)
                {
                    _savedDataSource = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public EditDataSourceModel EditedDataSource
        {
            get { return _editedDataSource; }
            private set
            {
                if (_editedDataSource != value)
                {
                    _editedDataSource = value;
                    NotifyPropertyChanged();
                    if (_editedDataSource != null)
                    {
                        // MvvmLight 5's RelayCommand is told of each edit; the CommandManager does not ask it again.
                        _editedDataSource.PropertyChanged += (s, e) => SaveCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        public bool IsSaveInProgress
        {
            get { return _isSaveInProgress; }
            private set
            {
                if (_isSaveInProgress != value)
                {
                    _isSaveInProgress = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsDataSourceNumberAlreadyInUse
        {
            get { return _isDataSourceNumberAlreadyInUse; }
            private set
            {
                if (_isDataSourceNumberAlreadyInUse != value)
                {
                    _isDataSourceNumberAlreadyInUse = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set
            {
                Set(ref _errorMessage, value, false);
            }
        }
    }
}
