/*
 * Backs the certificate warning dialog. Continue and Disconnect each close the window passed as
 * the command parameter, setting DialogResult to true or false first. A third command opens the
 * application behind IDrareDorManager. That command is enabled only while the manager reports
 * AppExists.
 */
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class CertificateWarningDialogViewModel : SeViewModelBase
    {
        public RelayCommand<ICloseable> ContinueCommand { get; private set; }
        public RelayCommand<ICloseable> DisconnectCommand { get; private set; }
        public RelayCommand OpenVxToolboxCommand { get; private set; }

        private IDrareDorManager _drareDorManager;

        public CertificateWarningDialogViewModel()
        {
            _drareDorManager = ServiceLocator.Current.GetInstance<IDrareDorManager>();
            ContinueCommand = new RelayCommand<ICloseable>(ExecuteContinueCommand);
            DisconnectCommand = new RelayCommand<ICloseable>(ExecuteDisconnectCommand);
            OpenVxToolboxCommand = new RelayCommand(ExecuteOpenVxToolboxCommand, CanExecuteOpenDrareDorCommand);
        }

        public string System { get; set; }

        private void ExecuteContinueCommand(ICloseable window)
        {
            window.DialogResult = true;
            window.Close();

        }
        private void ExecuteDisconnectCommand(ICloseable window)
        {
            window.DialogResult = false;
            window.Close();
        }

        private bool CanExecuteOpenDrareDorCommand()
        {
            // Returns false when the service locator gave no manager.
            return _drareDorManager?.AppExists ?? false;
        }

        private void ExecuteOpenVxToolboxCommand()
        {
            // Resolves the manager again from the locator instead of using the cached field.
            ServiceLocator.Current.GetInstance<IDrareDorManager>().Open();
        }
    }
}
