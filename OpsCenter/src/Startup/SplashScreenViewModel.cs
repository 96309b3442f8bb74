/*
 * View model for the splash screen. It reads the product version once, at construction, from a
 * registry key through the given version identifier. It raises change notifications for the
 * startup stage and the product version so that bindings update.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Startup
{
    /// <summary>
    /// Triggers animations for the splash screen.
    /// </summary>
    public class SplashScreenViewModel : NotifyPropertyChangedBase, INotifyStartupStageChanged
    {
        private string _productVersion;
        private StartupStages _startupStage;

        private readonly string registryVersionSubKey = $@"SOFTWARE\Dranetia\OpsCenter";
        private readonly string registryVersionValueName = "OpsCenterVersion";

        public SplashScreenViewModel(IVersionIdentifier versionIdentifier)
        {
            // The version is read only here, so it stays fixed unless ProductVersion is set later.
            _productVersion = versionIdentifier.GetVersionInfo(registryVersionSubKey, registryVersionValueName);
        }

        /// <summary>
        /// Changes the stage.
        /// </summary>
        /// <value>The stage.</value>
        public StartupStages StartupStage
        {
            get { return _startupStage; }
            set { Set(ref _startupStage, value); }
        }

        /// <summary>
        /// Goes through the StartupStage setter so that bound views receive the change
        /// notification.
        /// </summary>
        public void ChangeStage(StartupStages newStage)
        {
            StartupStage = newStage;
        }

        /// <summary>
        /// Produce version infomation from registry
        /// </summary>
        public string ProductVersion { get { return _productVersion; } set { _productVersion = value; NotifyPropertyChanged(); } }
    }
}
