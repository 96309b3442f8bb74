using System;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    /// <summary>
    /// Models the User Activation Instructions Window.
    /// </summary>
    public class ActivationInstructionsWindowViewModel : CommonViewModelBase
    {
        private readonly IAppEnvironment _appEnvironment;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="appEnvironment"> An interface specifying App Environment related services.</param>
        public ActivationInstructionsWindowViewModel(IAppEnvironment appEnvironment)
        {
            _appEnvironment = appEnvironment;
            OpenFlexnetLoginInBrowserCommand = new RelayCommand(ExecuteOpenFlexnetLoginInBrowserCommand);
        }

        /// <summary>
        /// Command fired when the Flexnet Login hyperlink is clicked.
        /// </summary>
        public RelayCommand OpenFlexnetLoginInBrowserCommand { get; private set; }

        /// <summary>
        /// Any failure to launch the browser is logged as a warning and swallowed, so the click
        /// leaves the window open and shows the user nothing.
        /// </summary>
        private void ExecuteOpenFlexnetLoginInBrowserCommand()
        {
            try
            {
                // Process.Start hands the link to the shell, so the default browser opens it; the
                // call returns without waiting for the page to load.
                System.Diagnostics.Process.Start(_appEnvironment.LicensingServerLoginLink);
            }
            catch (Exception ex)
            {
                Log.WarnException("Error while loading the licensing server.", ex);
            }
        }
    }
}
