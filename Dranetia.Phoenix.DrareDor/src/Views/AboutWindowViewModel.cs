/*
 * Backs the About window. It shows the formatted product version and fills the system type and
 * site ID from a license query on the security manager, started from the constructor. Copy puts a
 * text summary built by GatherInfoFromDialog on the clipboard, Support sends that summary along
 * with zipped logs, and Logs zips the log files and lets the user choose where to move the zip.
 * Support and Logs share the LogButtonEnabled flag: each one clears it while running and restores
 * it in its finally block, so neither can start while the other runs.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Shared.Util;
using System.Windows.Forms;
using Dranetia.Phoenix.Common.Converters;

namespace Dranetia.Phoenix.DrareDor.Views
{
    public class AboutWindowViewModel : CommonViewModelBase
    {
        private readonly LogToSupportHelper _logToSupportHelper;
        private readonly ISecurityManager _securityManager;
        private readonly IFileIO _fileIO;
        private readonly IModalDialogService _modalDialogService;
        private string _systemType;
        private bool _logButtonEnabled;
        private string _siteID;

        public AboutWindowViewModel(IVersionInformationProvider versionInfoProvider, LogToSupportHelper logToSupportHelper, ISecurityManager securityManager, IFileIO fileIO, IModalDialogService modalDialogService)
        {
            _securityManager = securityManager;
            _fileIO = fileIO;
            _logToSupportHelper = logToSupportHelper;
            _modalDialogService = modalDialogService;

            Version = versionInfoProvider.GetFormattedVersionForDisplay();
            LogButtonEnabled = true;

            OkayButtonCommand = new RelayCommand<ICloseable>(ExecuteOkayButtonCommand);
            CopyButtonCommand = new RelayCommand(ExecuteCopyButtonCommand);
            SupportButtonCommand = new RelayCommand(ExecuteSupportButtonCommand, CanExecuteLogCommands);
            LogsButtonCommand = new RelayCommand(ExecuteLogsButtonCommand, CanExecuteLogCommands);
            // QuerySystem sets SystemType and SiteID once the license lookup finishes; until then
            // they hold their defaults, and the bindings update through the property-change
            // notifications.
            QuerySystem().RunAsync();
        }

        public string Version { get; }

        public string SystemType
        {
            // Only the raw codes "ent" and "ult" map to a label; any other stored value, including
            // null, shows as an empty string, which also keeps it out of the copied summary.
            get
            {
                // Disply the Capitalized version of the system type
                if (string.Equals(_systemType, "ent"))
                {
                    return PhoenixStrings.EnterpriseLabel;
                }
                else if(string.Equals(_systemType, "ult"))
                {
                    return PhoenixStrings.UltimateLabel;
                }

                return string.Empty;
            }

            private set
            {
                // The comparison is on the raw code, not on the label the getter returns, so
                // setting the same code again raises no notification.
                if(_systemType != value)
                {
                    _systemType = value;
                    NotifyPropertyChanged("SystemType");
                }
            }
        }

        public bool LogButtonEnabled
        {
            get
            {
                return _logButtonEnabled;
            }

            set
            {
                _logButtonEnabled = value;
                NotifyPropertyChanged("LogButtonEnabled");
            }
                
        }

        public string SiteID
        {
            get
            {
                return _siteID;
            }
            set
            {
                if (_siteID.IsDifferent(value))
                {
                    _siteID = value;
                    NotifyPropertyChanged("SiteID");
                }
            }
        }

        public RelayCommand<ICloseable> OkayButtonCommand { get; }

        public RelayCommand CopyButtonCommand { get; }

        public RelayCommand SupportButtonCommand { get; }

        public RelayCommand LogsButtonCommand { get; }

        private void ExecuteOkayButtonCommand(ICloseable closable)
        {
            closable?.Close();
        }

        private void ExecuteCopyButtonCommand()
        {
            try
            {
                // Any exception from the clipboard call is logged and swallowed, so a failed copy
                // gives the user no visible sign.
                System.Windows.Clipboard.SetDataObject(GatherInfoFromDialog());
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Convenience method for info that should be copy/pasteable or zip/sendable.
        /// </summary>
        private string GatherInfoFromDialog()
        {
            var sb = new StringBuilder();

            sb.AppendLine(PhoenixStrings.AboutWindowProductLine);
            sb.Append(PhoenixStrings.AboutWindowVxToolboxName);
            if (SystemType.HasValue())
            {
                sb.AppendFormat(" {0}", SystemType);
            }
            sb.AppendLine(string.Format(" v.{0}", Version));

            if (SiteID.HasValue())
            {
                sb.AppendLine(string.Format("{0} {1}", PhoenixStrings.AboutWindowSiteIDLabel, SiteID));
            }

            sb.AppendLine(PhoenixStrings.AboutWindowCopyright);

            return sb.ToString().Trim();
        }

        private bool CanExecuteLogCommands()
        {
            return LogButtonEnabled;
        }

        private async void ExecuteSupportButtonCommand()
        {
            // Stops the handler from running while the flag is off, even if the command is invoked
            // without checking CanExecute first.
            if (!LogButtonEnabled) { return; }

            LogButtonEnabled = false;
            // Both commands are refreshed because they share the same CanExecute, so the Logs
            // button greys out as well while the support mail is being prepared.
            SupportButtonCommand.RaiseCanExecuteChanged();
            LogsButtonCommand.RaiseCanExecuteChanged();

            var extraInformation = GatherInfoFromDialog();

            // If ZipAndMailLogs throws, the failure is logged and the buttons are re-enabled.
            try
            {
                await _logToSupportHelper.ZipAndMailLogs(extraInformation, _fileIO);
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }
            finally
            {
                LogButtonEnabled = true;
                SupportButtonCommand.RaiseCanExecuteChanged();
                LogsButtonCommand.RaiseCanExecuteChanged();
            }
        }

        private async void ExecuteLogsButtonCommand()
        {
            if (!LogButtonEnabled) { return; }

            LogButtonEnabled = false;
            LogsButtonCommand.RaiseCanExecuteChanged();
            SupportButtonCommand.RaiseCanExecuteChanged();

            try
            {
                // The zip is made before the dialog so its file name can be offered as the default.
                var destination = await _logToSupportHelper.ZipAllLogFiles();

                // The dialog opens in the Downloads folder under the user profile with the zip
                // filter selected, since FilterIndex counts from 1.
                var dialog = new SaveFileDialog
                {
                    InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"),
                    FileName = Path.GetFileName(destination),
                    Filter = $"{PhoenixStrings.ZipFileFilter}|{PhoenixStrings.GZipFileFilter}|{PhoenixStrings.AllFilesFilter}",
                    FilterIndex = 1,
                    RestoreDirectory = true
                };

                if (_modalDialogService.ShowModalDialog(dialog) == DialogResult.OK)
                {
                    var path = dialog.FileName;
                    if (path.HasValue())
                    {
                        // If the user cancels or returns an empty path, the zip is left at the
                        // location ZipAllLogFiles returned.
                        _fileIO.Move(destination, path);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }
            finally
            {
                LogButtonEnabled = true;
                LogsButtonCommand.RaiseCanExecuteChanged();
                SupportButtonCommand.RaiseCanExecuteChanged();
            }
        }

        public async Task QuerySystem()
        {
            if (_securityManager.SerSystem != null)
            {
                // siteId starts as the bare system ID, so SiteID gets that value when the license
                // is null or the lookup throws.
                string siteId = _securityManager.SerSystem.ID;
                try
                {
                    var license = await _securityManager.SerSystem.GetLicenseAsync();
                    if (license != null)
                    {
                        SystemType = SystemTypeToCaptionConverter.GetCaption(license.System_Type.ToString());

                        // The company name is joined directly to the system ID with no separator;
                        // for example, company "North" and ID "42" give "North42".
                        siteId = license.Company_Name + _securityManager.SerSystem.ID;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // This is set in finally so that a failed license lookup, whose exception is
                    // swallowed, still publishes the fallback ID; when SerSystem is null nothing
                    // is set and SiteID stays null.
                    SiteID = siteId;
                }
            }
        }
    }
}
