/*
 * Drives the start-export dialog. On construction it asks the export manager to build a new export
 * request from the current playlist, collecting clips that were skipped, and derives a view mode
 * from the playlist, the built request and whether the export has started. The start command takes
 * the name box and two masked password boxes, checks them, replaces unsafe characters in the name,
 * attaches the password when tamper validation is on, and sends the request, showing an error
 * dialog on failure. The other commands close the window, and one of them also opens the archive
 * window.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using System.Collections.ObjectModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.Windows;
namespace Dranetia.Phoenix.UI.Exports
{
    public class StartExportDialogViewModel : SeViewModelBase
    {

        #region fields

        private ExportViewModel _exportViewModel;
        private bool _isExportStarted;
        private IGlobalWindowManager _globalWindowManager;
        private string _name;
        private ISerNewExport _serNewExport;
        private ReadOnlyCollection<ExportClipModel> _skippedExportClips;
        private StartExportDialogViewMode _viewMode;
        /// <summary>
        /// Starts true, so the dialog shows as loading until SetSerNewExport finishes.
        /// </summary>
        private bool _isLoading = true;
        private bool _exportTamperValidation;
        private bool _passwordHasError;
        private string _passwordError;
        private bool _canTamperValidation;

        #endregion

        #region commands

        public GalaSoft.MvvmLight.CommandWpf.RelayCommand<object> StartExportCommand { get; private set; }
        public RelayCommand<Window> CancelStartExportCommand { get; private set; }
        public RelayCommand<Window> ExportStartedViewArchivesCommand { get; private set; }
        public RelayCommand<Window> ExportStartedCloseDialogCommand { get; private set; }

        #endregion commands

        #region .ctor

        /// <summary>
        /// Throws before any field is set if the export view model or its playlist is null. The
        /// view mode is first derived from the playlist alone. Building the request is started
        /// without being awaited, so the constructor can return while loading is still in progress.
        /// </summary>
        public StartExportDialogViewModel(IGlobalWindowManager globalWindowManager, ISecurityManager securityManager, ExportViewModel exportViewModel, string initialName = null)
        {
            if (exportViewModel == null || exportViewModel.ExportPlaylist == null)
            {
                throw new NullReferenceException($"{nameof(exportViewModel)} and {nameof(exportViewModel)}.{nameof(exportViewModel.ExportPlaylist)} cannot be null.");
            }

            _exportViewModel = exportViewModel;
            _globalWindowManager = globalWindowManager;
            _name = initialName;

            StartExportCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<object>(ExecuteStartExportCommand, CanExecuteStartExportCommand);
            CancelStartExportCommand = new RelayCommand<Window>(ExecuteCancelStartExportCommand);
            ExportStartedViewArchivesCommand = new RelayCommand<Window>(ExecuteExportStartedViewArchivesCommand);
            ExportStartedCloseDialogCommand = new RelayCommand<Window>(ExecuteExportStartedCloseDialogCommand);

            SetViewMode();

            SetSerNewExport().RunAsync();
            CanTamperValidation = true;
        }

        #endregion

        #region get SerNewExport

        /// <summary>
        /// Passes the playlist and the current Name, together with an empty list that the manager
        /// fills with skipped clips. The finally block rechecks the start command, recomputes the
        /// view mode and clears IsLoading even when the build throws; the exception still leaves
        /// this task.
        /// </summary>
        private async Task SetSerNewExport()
        {
            IsLoading = true;

            try
            {
                var skippedExportClips = new List<ExportClipModel>();

                // With no export manager, SerNewExport keeps its current value. From the
                // constructor that value is null, so the mode stays CONFIRMATION and the start
                // command stays disabled.
                if (_exportViewModel.ExportSerenityManager != null)
                {
                    SerNewExport = await _exportViewModel.ExportSerenityManager.CreateSerNewExportFromExportPlaylistModel(
                        _exportViewModel.ExportPlaylist, Name, skippedExportClips, true); 
                }

                if (skippedExportClips.Count > 0)
                {
                    // An empty skip list is published as null rather than as an empty collection.
                    SkippedExportClips = new ReadOnlyCollection<ExportClipModel>(skippedExportClips);
                }

                else
                {
                    SkippedExportClips = null;
                }
            }
            finally
            {
                StartExportCommand.RaiseCanExecuteChanged();
                SetViewMode();
                IsLoading = false;
            }
        }

        #endregion get SerNewExport

        #region public properties

        public ExportViewModel ExportViewModel
        {
            get { return _exportViewModel; }
        }

        /// <summary>
        /// Every assignment notifies listeners and recomputes the view mode, even when the value is
        /// unchanged.
        /// </summary>
        public ISerNewExport SerNewExport
        {
            get { return _serNewExport; }
            set
            {
                _serNewExport = value;
                NotifyPropertyChanged("SerNewExport");
                SetViewMode();
            }
        }

        /// <summary>
        /// Setting this to true switches the view mode to EXPORT_STARTED whatever the clips are.
        /// </summary>
        public bool IsExportStarted
        {
            get { return _isExportStarted; }
            set
            {
                _isExportStarted = value;
                NotifyPropertyChanged("IsExportStarted");
                SetViewMode();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        //TAMPER_VALIDATION
        public bool ExportTamperValidation
        {
            get { return _exportTamperValidation; }
            set
            {
                Set(ref _exportTamperValidation, value);
            }
        }

        public bool PasswordHasError
        {
            get
            {
                return _passwordHasError;
            }
            set
            {
                Set(ref _passwordHasError, value);
            }
        }

        public string PasswordError
        {
            get
            {
                return _passwordError;
            }
            set
            {
                Set(ref _passwordError, value);
            }
        }

        public bool CanTamperValidation
        {
            get { return _canTamperValidation; }
            set
            {
                Set(ref _canTamperValidation, value);
            }
        }

        /// <summary>
        /// Null means no clips were skipped.
        /// </summary>
        public ReadOnlyCollection<ExportClipModel> SkippedExportClips
        {
            get { return _skippedExportClips; }
            set
            {
                _skippedExportClips = value;
                NotifyPropertyChanged("SkippedExportClips");
            }
        }

        public StartExportDialogViewMode ViewMode
        {
            get { return _viewMode; }
            set
            {
                if (_viewMode != value)
                {
                    _viewMode = value;
                    NotifyPropertyChanged("ViewMode");
                }
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading != value)
                {
                    _isLoading = value;
                    NotifyPropertyChanged("IsLoading");
                }
            }
        }
        #endregion public properties

        #region command execute methods

        /// <summary>
        /// The parameter is an object array holding the name TextBox and two IHaveMaskedText boxes,
        /// in that order; null disables the command. With tamper validation on, both password
        /// fields must be non-empty, but whether they match is checked only on execute. A name for
        /// which HasValue is true and a built request with at least one clip are also required.
        /// </summary>
        private bool CanExecuteStartExportCommand(object parameter)
        {
            if (parameter == null)
                return false;
            var parameters = (object[])parameter;
            var name = ((TextBox)parameters[0]).Text;
            var passwordBox = (IHaveMaskedText)(parameters[1]);
            var confirmPasswordBox = (IHaveMaskedText)(parameters[2]);

            //TAMPER_VALIDATION
            if (ExportTamperValidation) //If Tamper is enabled
            {
                if (string.IsNullOrEmpty(passwordBox.MaskedText) || string.IsNullOrEmpty(confirmPasswordBox.MaskedText))
                    return false; 
            }
            return name.HasValue() && SerNewExport != null && SerNewExport.Export_Clips != null && SerNewExport.Export_Clips.Count > 0;
        }

        /// <summary>
        /// Clears any earlier password error first. With tamper validation on, two non-empty
        /// passwords that differ set the error and stop before anything is sent. Otherwise the
        /// dialog is marked as started before the request is sent.
        /// </summary>
        private async void ExecuteStartExportCommand(object parameter)
        {
            var parameters = (object[])parameter;
            var name = ((TextBox)parameters[0]).Text;
            var passwordBox = (IHaveMaskedText)parameters[1];
            var confirmPasswordBox = (IHaveMaskedText)parameters[2];

            PasswordHasError = false;
            PasswordError = null;

            //TAMPER_VALIDATION
            if (ExportTamperValidation) //If Tamper is enabled
            {
                if (!string.IsNullOrEmpty(passwordBox.MaskedText) && !string.IsNullOrEmpty(confirmPasswordBox.MaskedText) && (passwordBox.MaskedText != confirmPasswordBox.MaskedText))
                {
                    PasswordHasError = true;
                    PasswordError = PhoenixStrings.ExportConfirmPasswordNotMatchWarningLabel;
                    return;
                }
            }
            
            Name = name;
            IsExportStarted = true;

            // Each of the characters \ / : * ? " < > | becomes a hyphen. For example, "Lobby
            // 10:30?" becomes "Lobby 10-30-". Only the request's name is changed; Name keeps the
            // raw text.
            var sanitizedName = Regex.Replace(name, @"[\\/:\*\?""<>|]", "-");
            SerNewExport.Name = sanitizedName;

            //TAMPER_VALIDATION
            if (ExportTamperValidation) //If Tamper is enabled, filling in protect tag as password
            {
                SerNewExport.Protect = confirmPasswordBox.MaskedText;
            }

            // A false result shows the server-failure error dialog, while IsExportStarted stays
            // true and the view stays EXPORT_STARTED.
            if (!(await _exportViewModel.ExportSerenityManager.SendAddExportRequest(SerNewExport, true)))
            {
                var errorDialog = new ErrorDialogViewModel(PhoenixStrings.ExportFailedTitle, PhoenixStrings.ServerFailedMessage);
                _globalWindowManager.ShowErrorDialog(errorDialog);
            }
        }

        /// <summary>
        /// A null window is ignored.
        /// </summary>
        private void ExecuteCancelStartExportCommand(Window window)
        {
            if (window != null)
            {
                window.Close();
            }
        }

        /// <summary>
        /// Closes the dialog and then opens the export archive window. The archive window opens
        /// even when the window argument is null.
        /// </summary>
        private void ExecuteExportStartedViewArchivesCommand(Window window)
        {
            if (window != null)
            {
                window.Close();
            }
            _globalWindowManager.ShowExportArchiveWindow();
        }

        private void ExecuteExportStartedCloseDialogCommand(Window window)
        {
            if (window != null)
            {
                window.Close();
            }
        }

        #endregion command execute methods utility

        #region private methods

        /// <summary>
        /// Checks in priority order. EXPORT_STARTED applies once the export has started.
        /// NO_CLIPS_SELECTED applies when the playlist has no clips. NO_CLIPS_AVAILABLE applies
        /// when a built request holds no clips. Otherwise the mode is CONFIRMATION, which also
        /// covers the time before the request has been built.
        /// </summary>
        private void SetViewMode()
        {
            if (IsExportStarted)
            {
                ViewMode = StartExportDialogViewMode.EXPORT_STARTED;
            }
            else
            {
                if (_exportViewModel.ExportPlaylist == null || _exportViewModel.ExportPlaylist.Clips == null || _exportViewModel.ExportPlaylist.Clips.Count == 0)
                {
                    ViewMode = StartExportDialogViewMode.NO_CLIPS_SELECTED;
                }
                else if (SerNewExport != null)
                {
                    if (SerNewExport.Export_Clips == null || SerNewExport.Export_Clips.Count == 0)
                    {
                        ViewMode = StartExportDialogViewMode.NO_CLIPS_AVAILABLE;
                    }
                    else
                    {
                        ViewMode = StartExportDialogViewMode.CONFIRMATION;
                    }
                }
                else
                {
                    ViewMode = StartExportDialogViewMode.CONFIRMATION;
                }
            }
        }
        #endregion
    }
}
