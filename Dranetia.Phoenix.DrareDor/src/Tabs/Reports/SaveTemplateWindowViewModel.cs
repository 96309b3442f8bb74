using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// The view model for the template naming window.
    /// </summary>
    public class SaveTemplateWindowViewModel : CommonViewModelBase
    {
        private string _name;
        private readonly FileNameValidationAttribute _fileNameValidator = new FileNameValidationAttribute();

        private readonly ReportsManager _reportsManager;
        private readonly ISiteListManager _siteListManager;
        private readonly IGlobalWindowManager _globalWindowManager;

        /// <summary>
        /// The constructor of the template naming view model.
        /// </summary>
        /// <param name="reportManager">A referance to the VxReports manager providing access to all the current
        /// report templates and the functions to save a template.</param>
        /// <param name="siteListManager">A reference to the site list manager used to determine the currently selected site.</param>
        /// <param name="globalWindowManager">A reference to the window manager used to request confirmation dialogs.</param>
        public SaveTemplateWindowViewModel(ReportsManager reportManager, ISiteListManager siteListManager, IGlobalWindowManager globalWindowManager)
        {
            _reportsManager = reportManager;
            _siteListManager = siteListManager;
            _globalWindowManager = globalWindowManager;
            // Save is enabled only while CanExecuteSaveCommand returns true; the window to close
            // arrives as the command parameter.
            SaveCommand = new RelayCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
        }

        /// <summary>
        /// The command to be executed when the save button is clicked.
        /// </summary>
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// The command to be executed when the cancel button is clicked.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// The name that will be provided to a given template.
        /// </summary>
        [FileNameValidation]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Values that fail the file name rule are dropped silently, so Name keeps its
                // previous value rather than holding invalid text.
                if (_fileNameValidator.IsValid(value))
                {
                    Set(ref _name, value);
                }
            }
        }

        /// <summary>
        /// The template id of a template that is being edited.  Used to allow saving a template with the same
        /// name as the one being edited.
        /// </summary>
        public string TemplateId { get; set; }

        private bool CanExecuteSaveCommand(ICloseable window)
        {
            // A name of only whitespace disables Save, matching the trimmed name used for the
            // duplicate check.
            return !string.IsNullOrEmpty(Name?.Trim());
        }

        private void ExecuteSaveCommand(ICloseable window)
        {
            try
            {
                // Check to see if the name provided is already in use on this site.
                // If so give the user the opportunity to change it.
                if (_reportsManager.ReportTemplates.Where(template =>
                    (template.SiteId == _siteListManager.SelectedSite?.SystemId) &&
                    template.ReportSchema.Title.Equals(Name.Trim()) &&
                    !template.TemplateId.Equals(TemplateId)
                    ).Count() > 0)
                {
                    // The name is already in use on this site show a dialog so that
                    // the user can change the name.
                    _ = _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel( // Disable S4462, this dialog is supposed to be modal
                        PhoenixStrings.SaveChangesLabel,
                        PhoenixStrings.ReportTemplateNameExistsText,
                        new DialogButtonDefault()));
                    // Returning leaves the dialog open with the name intact, so the user can edit
                    // it and try Save again.
                    return;
                }
                else
                {
                    // Closing with a non-empty Name signals success; the caller reads Name
                    // afterwards to do the actual save.
                    window?.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the duplicate check is logged and reported, and the dialog stays
                // open.
                Log.Error("Error occurred while saving report templates", ex);
                // Show an error message.
                _globalWindowManager.ShowErrorDialog(
                    PhoenixStrings.FailedDialogTitle,
                    PhoenixStrings.SaveTemplateFailedMessage);
            }
        }

        private void ExecuteCancelCommand(ICloseable window)
        {
            // Clearing Name on cancel tells the caller nothing should be saved. An empty string
            // passes through the setter only if the file name validator accepts it.
            Name = string.Empty;
            window?.Close();
        }
    }
}
