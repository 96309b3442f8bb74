/*
 * Imports a list of system connections from an XML file chosen by the user into the login
 * manager's configuration. Browsing loads the file, drops repeated addresses and marks imports
 * whose ServerAddress already exists as duplicates. Importing then either replaces the whole site
 * list or merges into it, then saves and closes the dialog. The merge keeps existing entries
 * unless the user selected their duplicate for import.
 */
using GalaSoft.MvvmLight.Command;
using GongSolutions.Wpf.DragDrop.Utilities;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    public class ImportSystemListWindowViewModel : SeViewModelBase
    {
        private const string XML_FILE_EXTENSION = ".xml";

        private string _errorMessage = string.Empty;
        private string _importFilePath = string.Empty;

        /// <summary>
        /// Holds the live ConfigurationModel whose Sites list is edited in place, and saves it once
        /// an import finishes.
        /// </summary>
        private readonly ILoginManager _loginManager;
        private readonly IGlobalWindowManager _globalWindowManager;

        private int _numberOfImportSystems;
        private int _numberOfConflictingImportSystems;
        private int _numberOfCurrentSystems;
        private bool _doMergeImport;
        private bool _showMergeOptions;
        private List<DuplicateSiteModel> _duplicateSystems;
        private List<SystemConfigurationModel> _siteModelList;

        public ImportSystemListWindowViewModel(IGlobalWindowManager globalWindowManager, ILoginManager loginManager)
        {
            _globalWindowManager = globalWindowManager;
            _loginManager = loginManager;

            ImportSystemsCommand = new RelayCommand<ICloseable>(ExecuteImportSystemsCommand, CanExecuteImportSystemsCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
            BrowseCommand = new RelayCommand(ExecuteBrowseCommand);
            ClearImportCommand = new RelayCommand(ExecuteClearImportCommand);
            ToggleAllCommand = new RelayCommand<bool>(ExecuteToggleAllCommand);
        }

        public RelayCommand<ICloseable> ImportSystemsCommand { get; private set; }

        public RelayCommand<ICloseable> CancelCommand { get; private set; }

        public RelayCommand BrowseCommand { get; private set; }

        public RelayCommand ClearImportCommand { get; private set; }

        public RelayCommand<bool> ToggleAllCommand { get; private set; }
        
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // Notifies only on a real change, so setting the same message again raises no
                // PropertyChanged event.
                if (_errorMessage == value)
                    return;

                _errorMessage = value;
                NotifyPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// These annotations limit the path to 200 characters and reject an empty one; HasErrors in
        /// CanExecuteImportSystemsCommand is checked together with the loaded list.
        /// </summary>
        [StringLength(200)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "File Name is required")]
        public string ImportFilePath
        {
            get { return _importFilePath; }
            set
            {
                _importFilePath = value;
                NotifyPropertyChanged(nameof(ImportFilePath));
            }
        }

        public int NumberOfConflictingImportSystems
        {
            get { return _numberOfConflictingImportSystems; }
            set
            {
                _numberOfConflictingImportSystems = value;
                NotifyPropertyChanged(nameof(NumberOfConflictingImportSystems));
            }
        }

        public int NumberOfImportSystems
        {
            get { return _numberOfImportSystems; }
            set
            {
                _numberOfImportSystems = value;
                NotifyPropertyChanged(nameof(NumberOfImportSystems));
            }
        }

        public int NumberOfCurrentSystems
        {
            get { return _numberOfCurrentSystems; }
            set
            {
                _numberOfCurrentSystems = value;
                NotifyPropertyChanged(nameof(NumberOfCurrentSystems));
            }
        }

        public bool DoMergeImport
        {
            get { return _doMergeImport; }
            set
            {
                _doMergeImport = value;
                NotifyPropertyChanged(nameof(DoMergeImport));
            }
        }

        public bool ShowMergeOptions
        {
            get { return _showMergeOptions; }
            set
            {
                _showMergeOptions = value;
                NotifyPropertyChanged(nameof(ShowMergeOptions));
            }
        }

        /// <summary>
        /// Wraps each imported entry that clashes with a current site, giving it a selection flag
        /// for the merge.
        /// </summary>
        public List<DuplicateSiteModel> DuplicateSystems
        {
            get { return _duplicateSystems; }
            private set
            {
                _duplicateSystems = value;
                NotifyPropertyChanged(nameof(DuplicateSystems));
            }
        }

        public List<SystemConfigurationModel> SiteModelList
        {
            get { return _siteModelList; }
            private set
            {
                _siteModelList = value;
                NotifyPropertyChanged(nameof(SiteModelList));
                // The import needs a loaded list; MvvmLight 5's RelayCommand is told, the CommandManager does not ask it.
                ImportSystemsCommand.RaiseCanExecuteChanged();
            }
        }

        private bool CanExecuteImportSystemsCommand(ICloseable closable)
        {
            // A null SiteModelList makes the lifted comparison false, so the command stays
            // disabled until a file has been loaded with at least one entry.
            if (HasErrors || !(SiteModelList?.Count > 0))
            {
                return false;
            }

            return true;
        }

        private void ExecuteImportSystemsCommand(ICloseable closeable)
        {
            // Clears any earlier message before the chosen import path runs.
            ErrorMessage = string.Empty;
            if (DoMergeImport)
            {
                ImportAndMergeSystems(closeable);
                return;
            }

            ImportAndReplaceSystems(closeable);
        }

        /// <summary>
        /// Merge order: replace existing sites that have a selected duplicate, then append imports
        /// whose address is still absent. For example, with current A,B and imports B,C where B is
        /// selected, the result is A, the imported B, C; if B is unselected, the old B stays.
        /// </summary>
        private void ImportAndMergeSystems(ICloseable closeable)
        {
            foreach (var duplicateSiteModel in DuplicateSystems)
            {
                if (duplicateSiteModel.SelectedForImport)
                {
                    //Remove duplicate prior to replace
                    _loginManager.ConfigurationModel.Sites.Remove(_loginManager.ConfigurationModel.Sites.FirstOrDefault(s => s.ServerAddress == duplicateSiteModel.SiteModel.ServerAddress));
                    _loginManager.ConfigurationModel.Sites.Add(duplicateSiteModel.SiteModel); 
                }
            }

            //we must avoid adding duplicates into system list.

            foreach (var sitemodel in SiteModelList)
            {
                var found = _loginManager.ConfigurationModel.Sites.FirstOrDefault(s => s.ServerAddress == sitemodel.ServerAddress);
                if (found == null)
                {
                    _loginManager.ConfigurationModel.Sites.Add(sitemodel);
                }
            }

            // Saves only after all edits are done, so the stored configuration reflects the
            // complete merge.
            _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);

            closeable?.Close();
        }

        private void ImportAndReplaceSystems(ICloseable closeable)
        {
            // The current list is emptied first, so after this call the sites are exactly the
            // deduplicated import.
            _loginManager.ConfigurationModel.Sites.Clear();
            SiteModelList.ForEach(_loginManager.ConfigurationModel.Sites.Add);
            _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);

            closeable?.Close();
        }

        /// <summary>
        /// Returns an empty list when the file does not exist or cannot be deserialized; the
        /// exception is only logged at debug level, so the caller sees no error.
        /// </summary>
        public List<SystemConfigurationModel> Load()
        {
            var importedList = new List<SystemConfigurationModel>();
            if (!File.Exists(ImportFilePath))
            {
                return importedList;
            }

            try
            {
                importedList = SerializationUtils.DeserializeFromFile<List<SystemConfigurationModel>>(ImportFilePath);
                return importedList;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return importedList;
        }

        private void ExecuteCancelCommand(ICloseable closeable)
        {
            closeable?.Close();
        }

        private void ExecuteBrowseCommand()
        {
            // Passes a filter that lists only .xml files and uses .xml as the default extension;
            // the result becomes the path that Load reads.
            ImportFilePath =
                 _globalWindowManager.ShowOpenFileDialog(PhoenixStrings.ImportSitesOpenFileDialogTitle,
                    XML_FILE_EXTENSION, $@"{PhoenixStrings.ImportSitesOpenFileDialogFilterText}|*.xml", null);
            // Loading runs straight after browsing, so the counts and duplicate list follow the
            // newly chosen file.
            LoadAndAnalyze();
        }

        private void ExecuteClearImportCommand()
        {
            // Resets the path, the counters and the merge panel; SiteModelList and
            // DuplicateSystems keep their current values.
            ImportFilePath = string.Empty;
            NumberOfImportSystems = 0;
            NumberOfConflictingImportSystems = 0;
            NumberOfCurrentSystems = 0;
            ShowMergeOptions = false;
        }

        private void ExecuteToggleAllCommand(bool parameter)
        {
            // Selects or clears every duplicate at once; the bound parameter is the new state for
            // all of them.
            DuplicateSystems.ForEach(ds => ds.SelectedForImport = parameter);
        }

        private void LoadAndAnalyze()
        {
            // Assigning SiteModelList re-evaluates whether the import command can run.
            SiteModelList = Load();
            // Deduplicating before the duplicate check makes the counts below refer to unique
            // imported addresses.
            RemoveDuplicatesFromImports();

            if (_loginManager.ConfigurationModel.Sites.Count > 0)
            {
                // An imported entry counts as a duplicate when any current site has the same
                // ServerAddress.
                var duplicateSystemModels = SiteModelList.Where(s => _loginManager.ConfigurationModel.Sites.Any(s2 => s2.ServerAddress == s.ServerAddress)).ToList();
                DuplicateSystems = duplicateSystemModels.Select(s => new DuplicateSiteModel(s)).ToList();
                NumberOfConflictingImportSystems = DuplicateSystems.Count;
            }
            else
            {
                // With no current sites, nothing can clash, so merging is switched off and the
                // import replaces the list; DuplicateSystems is not reassigned here.
                DoMergeImport = false;
            }

            NumberOfImportSystems = SiteModelList.Count;
            NumberOfCurrentSystems = _loginManager.ConfigurationModel.Sites.Count;

            // The merge choice appears only when there is something to import and something to
            // merge into; for example, 3 imports and 0 current sites hide it.
            ShowMergeOptions = NumberOfImportSystems > 0 && NumberOfCurrentSystems > 0;
        }

        private void RemoveDuplicatesFromImports()
        {
            // Distinct relies on how SystemConfigurationModel defines equality, by ServerAddress
            // only, so entries that repeat an address are dropped here and the first of them is
            // kept.
            SiteModelList = SiteModelList.Distinct().ToList();
        }
    }

    /// <summary>
    /// Pairs an imported SystemConfigurationModel with a flag for whether it should overwrite the
    /// current site that has the same address.
    /// </summary>
    public class DuplicateSiteModel : SeObservableObject
    {
        private SystemConfigurationModel _siteModel;

        /// <summary>
        /// Starts unselected, so a merge keeps the existing site unless the user opts in.
        /// </summary>
        private bool _selectedForImport = false;

        public DuplicateSiteModel(SystemConfigurationModel siteModel)
        {
            _siteModel = siteModel;
        }

        public SystemConfigurationModel SiteModel
        {
            get { return _siteModel; }
            set
            {
                _siteModel = value;
                NotifyPropertyChanged(nameof(SiteModel));
            }
        }

        public bool SelectedForImport
        {
            get { return _selectedForImport; }
            set
            {
                _selectedForImport = value;
                NotifyPropertyChanged(nameof(SelectedForImport));
            }
        }
    }
}
