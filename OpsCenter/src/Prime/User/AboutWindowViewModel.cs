/*
 * Builds the data and commands behind an About dialog: a version string read from a registry key,
 * the list of available plugins, and one entry per connected site. The constructor loads the site
 * list at once, sorted by display name. It then starts a background query that fills in each
 * site's system type and ID from its license. The copy and support actions both use
 * GatherInfoFromDialog, so the clipboard text and the support report are the same. The support and
 * logs commands share LogButtonEnabled as a busy flag, so while either one runs, both buttons are
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using SystemModel = Dranetia.Phoenix.Common.Model.SystemModel;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class AboutWindowViewModel : SeViewModelBase
    {
        private readonly LogToSupportHelper _logToSupportHelper;
        private readonly ISerRepository _serRepository;
        private readonly ICommonGlobalWindowManager _globalWindowManager;
        private readonly IViewModelFactory _viewModelFactory;
        private readonly IList<AboutWindowSystemModel> _systems;
        private string _systemType;
        private bool _logButtonEnabled;
        private bool _useMultipleSites;

        /// <summary>
        /// Registry key and value name passed to the version identifier at construction; Version
        /// shows whatever string it returns for them.
        /// </summary>
        private readonly string registryVersionSubKey = @"SOFTWARE\Dranetia\OpsCenter";
        private readonly string registryVersionValueName = "OpsCenterVersion";
        public AboutWindowViewModel(
            IVersionInformationProvider versionInfoProvider,
            IRegistryUtils registryUtils,
            AvailablePluginList listOfPlugins,
            LogToSupportHelper logToSupportHelper,
            ILoginManager loginManager,
            ISerRepository serRepository,
            IVersionIdentifier versionIdentifier,
            ICommonGlobalWindowManager globalWindowManager,
            IViewModelFactory viewModelFactory)
        {
            _logToSupportHelper = logToSupportHelper;
            _serRepository = serRepository;
            _globalWindowManager = globalWindowManager;
            _viewModelFactory = viewModelFactory;

            ListOfPlugins = listOfPlugins.AvailablePlugins;

            Version = versionIdentifier.GetVersionInfo(registryVersionSubKey,registryVersionValueName);

            // Starts enabled so the support and logs commands can run at once; their handlers
            // clear it while they work and set it back afterwards.
            LogButtonEnabled = true;

            OkayButtonCommand = new RelayCommand<ICloseable>(ExecuteOkayButtonCommand);
            CopyButtonCommand = new RelayCommand(ExecuteCopyButtonCommand);
            // Both CanExecute delegates read LogButtonEnabled, so the two buttons enable and
            // disable together.
            SupportButtonCommand = new RelayCommand(ExecuteSupportButtonCommand, CanExecuteSupportCommand);
            LogsButtonCommand = new RelayCommand<Window>(ExecuteLogsButtonCommand, CanExecuteLogCommand);

            // Failures while reading the configuration or listing connected sites are only logged
            // at debug level, so construction still completes and the dialog can open.
            try
            {
                // A missing configuration model falls back to single-site mode.
                UseMultipleSites = loginManager.ConfigurationModel?.UseMultipleSites ?? false;

                _systems = LoadSystems();
                // Started but not awaited, so the constructor returns before any license details
                // arrive, and the entries are updated in place later.
                QuerySystems().RunAsync();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Makes one model per connected site and gives a site's address only to names that repeat.
        /// Example: two sites both named "Main" at addresses A and B become "Main (A)" and "Main
        /// (B)", while a unique name is kept as it is. string.Equals compares ordinally, so "Main"
        /// and "main" do not count as duplicates. The result is sorted by the final display name.
        /// </summary>
        private IList<AboutWindowSystemModel> LoadSystems()
        {
            var systems = new List<AboutWindowSystemModel>();
            var connected = _serRepository.ConnectionStore.GetConnectedSites().ToList();

            foreach (var system in connected)
            {
                var model = new AboutWindowSystemModel(system);
                if (connected.Any(s => s != system && string.Equals(s.Name, system.Name)))
                {
                    // If names are equal we are connected to multiple systems with the same name
                    // Easy way to differentiate is to append the address
                    model.Name = $"{system.Name} ({system.Address})";
                }
                else
                {
                    model.Name = system.Name;
                }

                // Starts as the site's own SystemId; QuerySystems may later replace it with a
                // value built from the license.
                model.SystemID = system.SystemId;
                systems.Add(model);
            }

            return systems.OrderBy(s => s.Name).ToList();
        }

        public ObservableCollection<Dranetia.Phoenix.PluginHost.Host.PluginMetaData> ListOfPlugins { get; }

        public string Version { get; }

        public string SystemType
        {
            get => _systemType;
            set
            {
                // Raises a change only when the value really differs.
                if (_systemType != value)
                {
                    _systemType = value;
                    NotifyPropertyChanged(nameof(SystemType));
                }
            }
        }

        public bool LogButtonEnabled
        {
            get => _logButtonEnabled;
            // Raises PropertyChanged on every set, even an unchanged one; the commands' enabled
            // state is refreshed separately through RaiseCanExecuteChanged.
            set
            {
                _logButtonEnabled = value;
                NotifyPropertyChanged(nameof(LogButtonEnabled));
            }
        }

        public bool UseMultipleSites
        {
            get => _useMultipleSites;
            set => Set(ref _useMultipleSites, value, nameof(UseMultipleSites));
        }

        public IList<AboutWindowSystemModel> Systems => _systems;

        public RelayCommand<ICloseable> OkayButtonCommand { get; }

        public RelayCommand CopyButtonCommand { get; }

        public RelayCommand SupportButtonCommand { get; }

        public RelayCommand<Window> LogsButtonCommand { get; }

        private void ExecuteOkayButtonCommand(ICloseable closable)
        {
            // The window arrives as the command parameter; a null parameter does nothing.
            closable?.Close();
        }

        private void ExecuteCopyButtonCommand()
        {
            // Clipboard errors are logged and swallowed, so the dialog stays open.
            try
            {
                Clipboard.SetDataObject(GatherInfoFromDialog());
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private string GatherInfoFromDialog()
        {
            StringBuilder reportedText = new StringBuilder();

            reportedText.AppendLine(PhoenixStrings.AboutWindowProductLine);
            reportedText.Append(PhoenixStrings.AboutWindowProductName);

            // With SystemType "X" and Version "1.2", the second line reads as the product name
            // followed by " X v.1.2"; without a type it reads as the name followed by " v.1.2".
            if (SystemType.HasValue())
            {
                reportedText.AppendFormat(" {0}", SystemType);
            }

            reportedText.AppendLine($" v.{Version}");
            reportedText.AppendLine(UseMultipleSites
                ? PhoenixStrings.MultiServerAccessModeLabel
                : PhoenixStrings.SingleServerAccessModeLabel);

            // Shows whatever QuerySystems has filled in at the moment of the call, so an early
            // copy may still show the site-list ID and no type.
            foreach (var system in this.Systems)
            {
                reportedText.AppendLine($"{system.Name}, {system.SystemType}, {system.SystemID}");
            }

            foreach (var plugin in ListOfPlugins)
            {
                reportedText.AppendLine($"{plugin.Name} v.{plugin.Version}");
            }

            reportedText.AppendLine(PhoenixStrings.AboutWindowCopyright);

            return reportedText.ToString().Trim();
        }

        /// <summary>
        /// The optional Window parameter only matches the CanExecute signature of
        /// RelayCommand&lt;Window&gt;; the logs and support commands share one condition.
        /// </summary>
        private bool CanExecuteLogCommand(Window window = null)
        {
            return CanExecuteSupportCommand();
        }

        private bool CanExecuteSupportCommand()
        {
            return LogButtonEnabled;
        }

        private async void ExecuteSupportButtonCommand()
        {
            // Checks the flag again because Execute can be called without first asking CanExecute.
            if (!LogButtonEnabled)
            {
                return;
            }

            LogButtonEnabled = false;
            SupportButtonCommand.RaiseCanExecuteChanged();
            LogsButtonCommand.RaiseCanExecuteChanged();

            // The zip goes to CommonApplicationData\Dranetia\ZippedSupportLogs under the helper's
            // default file name.
            var Folderpath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dranetia");
            var filename = _logToSupportHelper.GetDefaultSupportLogsFileName();

            string filePath = System.IO.Path.Combine(System.IO.Path.Combine(Folderpath, "ZippedSupportLogs"), filename);
            try
            {
                // Server logs are cleared first; then the same report text that Copy produces goes
                // along with the zip path.
                _logToSupportHelper.ClearServerLogs();
                await _logToSupportHelper.ZipAndMailLogs(GatherInfoFromDialog(), filePath);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                // Runs in a finally block, so both buttons are enabled again even if the zip or
                // mail step throws.
                LogButtonEnabled = true;
                SupportButtonCommand.RaiseCanExecuteChanged();
                LogsButtonCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Opens the download-logs dialog with the About window as its owner. The busy flag stays
        /// cleared until ShowDialog returns or throws.
        /// </summary>
        private void ExecuteLogsButtonCommand(Window aboutWindow)
        {
            if (!LogButtonEnabled)
            {
                return;
            }

            LogButtonEnabled = false;
            LogsButtonCommand.RaiseCanExecuteChanged();
            SupportButtonCommand.RaiseCanExecuteChanged();

            try
            {
                var downloadLogsDialog = _viewModelFactory.CreateDownloadLogsDialogViewModel(_logToSupportHelper);
                _globalWindowManager.ShowDialog<LogsDownloadWindow>(downloadLogsDialog, aboutWindow);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                // Besides logging, the user sees an error dialog that has only a close button.
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.LogsErrorTitle,
                        PhoenixStrings.LogsErrorText,
                        new DialogButtonCancel(PhoenixStrings.CloseButton)));
            }
            finally
            {
                LogButtonEnabled = true;
                LogsButtonCommand.RaiseCanExecuteChanged();
                SupportButtonCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Task.Run moves the Parallel.ForEach off the calling thread. Parallel.ForEach runs at
        /// most 16 sites at a time. For each site, the code looks up the repository system and
        /// fetches its license. It sets SystemType to a caption for the license's system type. It
        /// sets SystemID to the company name joined to the system ID; for example, company "North"
        /// and ID 42 give "North42". When the system or license is null, the entry stays as it is.
        /// Exceptions are caught for each site, so one failing site leaves the others running.
        /// </summary>
        private async Task QuerySystems()
        {
            await Task.Run(() =>
            {
                Parallel.ForEach(Systems, new ParallelOptions { MaxDegreeOfParallelism = 16 },
                    async (system, status) =>
                    {
                        try
                        {
                            var serSystem = _serRepository.GetSystem(system.WrappedSystem);
                            if (serSystem != null)
                            {
                                var license = await serSystem.GetLicenseAsync();
                                if (license != null)
                                {
                                    system.SystemType = SystemTypeToCaptionConverter.GetCaption(license.System_Type.ToString());
                                    system.SystemID = license.Company_Name + serSystem.ID;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.DebugException(ex);
                        }
                    });
            });
        }
    }
}
