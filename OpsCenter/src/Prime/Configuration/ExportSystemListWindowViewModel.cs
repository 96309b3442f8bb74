using System;
using System.IO;
using System.Linq;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// The view model of the window that exports the configured systems to an XML file, in the form that the import
    /// window reads back. Passwords are left out of the file.
    /// </summary>
    public class ExportSystemListWindowViewModel : SeViewModelBase
    {
        private readonly ILoginManager _loginManager;
        private string _errorMessage = string.Empty;

        public ExportSystemListWindowViewModel(ILoginManager loginManager)
        {
            _loginManager = loginManager;
            ExportSystemsCommand = new RelayCommand<ICloseable>(ExecuteExportSystemsCommand, closeable => NumberOfSystems > 0);
        }

        public RelayCommand<ICloseable> ExportSystemsCommand { get; }

        public int NumberOfSystems => _loginManager.ConfigurationModel?.Sites?.Count ?? 0;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { Set(ref _errorMessage, value); }
        }

        /// <summary>Writes the configured systems, without their passwords, to the file.</summary>
        public void Export(string filePath)
        {
            var systems = _loginManager.ConfigurationModel.Sites
                .Select(site => new SystemConfigurationModel(site) { UserPassword = null })
                .ToList();
            SerializationUtils.SerializeToFile(systems, filePath);
        }

        private void ExecuteExportSystemsCommand(ICloseable closeable)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog { DefaultExt = ".xml", Filter = "XML (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                try
                {
                    Export(dialog.FileName);
                    closeable?.Close();
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Log.DebugException(ex);
                    ErrorMessage = ex.Message;
                }
            }
        }
    }
}
