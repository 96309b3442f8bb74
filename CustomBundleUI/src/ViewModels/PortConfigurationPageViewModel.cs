/*
 * Backs the port configuration page by holding the RTSP and HTTPS ports as bound text, with parsed
 * integer copies. The integers keep the last value that parsed, while the text shows whatever was
 * typed. Validation runs through IDataErrorInfo, and each port is checked against the other's
 * integer. OnNavigateTo loads the model's ports on the first visit, picks the button caption and
 * refreshes the conflict flag. Next writes the integers to the model and goes to the component
 * upgrade page, the MSA warning page or the progress page, in that order of preference.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using CustomBundleUI.Core;
using Microsoft.Practices.Prism.Commands;
using CustomBundleUI.Controls;


namespace CustomBundleUI.ViewModels {
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PortConfigurationPageViewModel : WizardPageViewModel, IDataErrorInfo {
        /// <summary>
        /// The int fields hold the last successfully parsed value; the Str fields hold the raw text
        /// shown in the text boxes.
        /// </summary>
        private int _rtspPort;
        private int _httpsPort;
        private bool _initialized;
        private string _rtspPortStr;
        private string _httpsPortStr;
        private string primaryButtonText;
        private bool _detectedConflicts;
        private ApplicationProcessControlViewModel _appsControViewModel;

        [ImportingConstructor]
        public PortConfigurationPageViewModel(IUIInteractionService uiService, 
                                                ViewNavigator nav, 
                                                ApplicationProcessControlViewModel controlVm,
                                                BundleModel model) : base(uiService, nav, model) {
            _initialized = false;

            RtspPort = model.RtspPort.ToString();
            HttpsPort = model.HttpsPort.ToString();

            _appsControViewModel = controlVm;

            NextCommand = new DelegateCommand(Next);
            CancelCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(Back);
            AutoResolvePortsCommand = new DelegateCommand(AutoResolvePortConflicts);
        }

        public string RtspPort {
            get {  return _rtspPortStr; }
            set {
                // The int is updated before SetProperty raises the change notice, so validation of
                // the other port already sees the new number.
                SetInt(ref _rtspPort, value);
                SetProperty(ref _rtspPortStr, value);
            }
        }

        public string HttpsPort {
            get { return _httpsPortStr; }
            set {
                SetInt(ref _httpsPort, value);
                SetProperty(ref _httpsPortStr, value);
            }
        }

        public bool DetectedConflicts {
            get => _detectedConflicts;
            set {
                if(_detectedConflicts != value) {
                    SetProperty(ref _detectedConflicts, value);
                }
            }
        }

        /// <summary>
        /// Any failure to parse, such as empty or non-numeric text, and any exception from the
        /// availability check are treated as a conflict.
        /// </summary>
        public bool ContainsPortConflicts {
            get {

                try {
                    return !NetworkUtils.IsTcpPortAvailable(Int32.Parse(HttpsPort))
                        || !NetworkUtils.IsTcpPortAvailable(Int32.Parse(RtspPort));
                }
                catch (Exception) {
                    return true;
                }
            }
        }

        public string PrimaryButtonTxt {
            get {
                return primaryButtonText;
            }
            set {
                if(primaryButtonText != value) {
                    SetProperty(ref primaryButtonText, value);
                }
            }
        }


        public System.Windows.Input.ICommand AutoResolvePortsCommand { get; private set; }

        public System.Windows.Input.ICommand BackCommand { get; private set; }

        public System.Windows.Input.ICommand NextCommand { get; private set; }

        public System.Windows.Input.ICommand CancelCommand { get; private set; }

        /// <summary>
        /// RTSP is searched from 5544 while skipping the current HTTPS port. HTTPS is then searched
        /// from 443 while skipping the RTSP value just assigned, because the RtspPort setter has
        /// already updated _rtspPort.
        /// </summary>
        private void AutoResolvePortConflicts() {
            lock(this) {
                RtspPort = NetworkUtils.FindNextAvailableTcpPort(5544, new [] { _httpsPort }).ToString();
                HttpsPort = NetworkUtils.FindNextAvailableTcpPort(443, new [] { _rtspPort }).ToString();
            }
        }

        private void Next() {
            // The int fields are written, so if the text did not parse, the last valid number is
            // what reaches the model.
            Model.HttpsPort = _httpsPort;
            Model.RtspPort = _rtspPort;

            // Refresh runs first so the running-applications check reflects the current process
            // state.
            _appsControViewModel.Refresh();
            if(_appsControViewModel.AreAnyApplicationsRunning) {
                ViewNavigator.ShowComponentUpgradePage();
            }
            else if(Model.ShowMSAWarningView(false)) {
                ViewNavigator.ShowMSAWarningPage();
            }
            else {
                ViewNavigator.ShowProgressPage();
            }
        }

        private void Back() {
            ViewNavigator.ShowPreviousPage();
        }

        private void Cancel() {
            UIService.ShowExitDialog();
        }

        /// <summary>
        /// Returning null reports no object-level error; errors are reported per property through
        /// the indexer.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Called by binding validation with a property name; any name other than the two ports
        /// returns null, meaning valid.
        /// </summary>
        public string this[string columnName] {
            get {
                string errorMessage = null;

                switch (columnName) {
                    case "HttpsPort": errorMessage = ValidatePort(443, HttpsPort, new[] { _rtspPort }); break;
                    case "RtspPort": errorMessage = ValidatePort(554, RtspPort, new[] { _httpsPort }); break;
                    default: errorMessage = null; break;
                }

                return errorMessage;
            }
        }

        public override void OnNavigateTo() {
            
            // Loads the model's ports only on the first visit, so text the user entered survives
            // going back and returning.
            if(!_initialized) {
                HttpsPort = Model.HttpsPort.ToString();
                RtspPort = Model.RtspPort.ToString();
                _initialized = true;
            }

            // Uses the same conditions as Next, so the caption reads "Next" whenever another page
            // will follow, and install or upgrade otherwise.
            if(_appsControViewModel.AreAnyApplicationsRunning || Model.ShowMSAWarningView(false)) {
                PrimaryButtonTxt = Properties.Resources.strNextButtonText;
            }
            else {
                PrimaryButtonTxt = Model.InstallMode == InstallationMode.Upgrade ? Properties.Resources.strUpgradeButtonText : Properties.Resources.strInstallButtonText;
            }

            DetectedConflicts = ContainsPortConflicts;
        }

        /// <summary>
        /// Checks run in order and the first failure wins; null means valid. For example, "80" for
        /// HTTPS gives "Port must be &gt;= 443 and &lt;= 65535", and a port bound by another
        /// process is reported before a clash with the other configured port.
        /// </summary>
        private string ValidatePort(int minPort, string portStr, int[] used) {
            var port = 0;
            string message = null;

            if(string.IsNullOrEmpty(portStr)) {
                message = "Port cannot be empty";
            }
            else if (!int.TryParse(portStr, out port))
            {
                message = $"Unable to convert '{portStr}' to integer";
            }
            else if (!IsValidPortNumber(minPort, port)) {
                message = $"Port must be >= {minPort} and <= 65535";
            }
            else if (!NetworkUtils.IsTcpPortAvailable(port))
            {
                message = $"Port '{port}' is already in use by another application";
            }
            else if(Array.Exists(used, p => p == port)) {
                message = $"Port conflicts with another configured port";
            }

            return message;
        }

        private bool IsValidPortNumber(int min, int port) {
            return port >= min && port <= 65535; 
        }

        /// <summary>
        /// Leaves target unchanged when source is null, empty or not an integer.
        /// </summary>
        private void SetInt(ref int target, string source) {
            int value;
            if(int.TryParse(source, out value)) {
                target = value;
            }
        }

    }
}
