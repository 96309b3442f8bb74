/*
 * Confirmation dialog with Cancel and Refresh buttons for the PTZ preset refresh. As soon as its
 * content is rendered, it starts a process for the given url. If that fails, it logs a warning and
 * shows an error dialog through the global window manager.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN
{
    /// <summary>
    /// Manage the cameras presets
    /// </summary>
    internal class ManagePresetsConfirmationDialogViewModel : ConfirmationDialogViewModel
    {
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly string _url;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="globalWindowManager"></param>
        /// <param name="url"></param>
        public ManagePresetsConfirmationDialogViewModel(IGlobalWindowManager globalWindowManager, string url)
            : base(PhoenixStrings.AdvancedAnalyticsRefreshPTZPresetsTitle,
                PhoenixStrings.AdvancedAnalyticsRefreshPTZPresetsMessage,
                    new DialogButtonCancel(),
                    new DialogButtonDefault(PhoenixStrings.RefreshLabel))
        {
            _globalWindowManager = globalWindowManager;
            _url = url;
        }

        public override void OnContentRendered()
        {
            base.OnContentRendered();

            try
            {
                // This runs when the dialog first renders, before the user has chosen a button.
                System.Diagnostics.Process.Start(_url);
            }
            catch (System.Exception ex)
            {
                // The exception is logged and the user is shown an error dialog; the confirmation
                // dialog itself stays open.
                Common.Logging.Log.WarnException("Could not open presets in web browser.", ex);
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.ErrorCouldNotStartDefaultWebBrowserDialogTitle, PhoenixStrings.ErrorCouldNotStartDefaultWebBrowser);
            }
        }
    }
}
