/*
 * View model contract for editing the client configuration: it holds the edited model beside the
 * last saved one, reports dirty, valid and monitor-number-unique state, and saves asynchronously
 * or cancels. MustLogout and SharedDisplayToNormalMode let the caller see what a save implies.
 */
using Dranetia.Phoenix.UI.Login;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    public interface IEditConfigurationViewModel
    {
        ConfigurationModel ConfigurationModel { get; }

        RelayCommand ConfigureMonitorCommand { get; }

        bool IsDirty { get; }

        bool IsValid { get; }

        bool IsMonitorNumberUnique { get; set; }

        bool IsSharedDisplayUserNameFocused { get; set; }

        ILoginManager LoginManager { get; }

        string MonitorCurrentConfiguration { get; }

        bool ShowWorkstationMode { get; }

        string WorkstationId { get; }

        void Cancel();

        bool CanExecuteApplyConfigurationCommand(object parameter);

        bool CanExecuteSaveConfigurationCommand(object parameter);

        void Cleanup();

        /// <summary>
        /// Task is fully qualified because this file does not import System.Threading.Tasks.
        /// </summary>
        System.Threading.Tasks.Task<bool> SaveConfigurationAsync(object parameter);

        void RaiseShowWorkstationModeChanged();

        ConfigurationModel LastSavedConfigurationModel { get; }

        bool MustLogout { get; }

        bool IsInitialConfiguration { get; set; }

        bool SharedDisplayToNormalMode { get; }

    }
}
