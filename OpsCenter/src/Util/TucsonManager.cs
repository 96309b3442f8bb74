/*
 * Drives decoder startup for the client and reports problems to the user as error dialogs. Start
 * runs only while the orchestrator is not yet started. When enhanced decoders are present, it
 * first checks that the VNC service is running. It then obtains the VNC password from the
 * maintenance service, starts the orchestrator with it, and afterwards checks decoder clock drift
 * and screen resolution mismatches. Every finding, together with any DecoderErrorMessage sent over
 * the default messenger, goes to the shared DisplayDecoderError path. That path builds an error
 * view model and shows it through the lazily resolved window manager on the dispatcher.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows;
using System.Globalization;
using Communication.Services;
using GalaSoft.MvvmLight.Messaging;
using NodaTime;
using Duration = NodaTime.Duration;
using Decoder = Dranetia.Phoenix.UI.Tucson.Core.Decoder;
using Humanizer;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Core.Converters;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Startup;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using MVVM = Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Communication.Client;

namespace Dranetia.Phoenix.UI.Util
{
    public class TucsonManager : ITucsonManager
    {
        private readonly IOrchestrator _orchestrator;
        private readonly IServiceClientFactory<IMaintenanceService> _maintenanceServiceFactory;
        private readonly IVncConfigurationManager _vncConfigurationManager;
        private readonly Lazy<IGlobalWindowManager> _globalWindowManagerProvider;
        private readonly IDispatcher _dispatcher;
        private readonly ILoginManager _loginManager;
        private readonly ITucsonControllerFactory _tucsonControllerFactory;

        #region Constructors

        public TucsonManager(IOrchestrator orchestrator,
                             IServiceClientFactory<IMaintenanceService> maintenanceServiceFactory,
                             IVncConfigurationManager vncConfigurationManager,
                             Lazy<IGlobalWindowManager> globalWindowManagerProvider,
                             IDispatcher dispatcher,
                             ILoginManager loginManager,
                             ITucsonControllerFactory tucsonControllerFactory)
        {
            _orchestrator = orchestrator;
            _maintenanceServiceFactory = maintenanceServiceFactory;
            _vncConfigurationManager = vncConfigurationManager;
            _globalWindowManagerProvider = globalWindowManagerProvider;
            _dispatcher = dispatcher;
            _loginManager = loginManager;
            _tucsonControllerFactory = tucsonControllerFactory;

            // From construction onward, any DecoderErrorMessage sent on the default messenger
            // opens an error dialog through this instance.
            Messenger.Default.Register<DecoderErrorMessage>(this, DisplayDecoderError);
        }

        #endregion

        #region Public

        public async Task Start(INotifyStartupStageChanged startUpChangeNotifier)
        {
            // Whole start sequence is skipped when the orchestrator already runs, so a second call
            // does nothing.
            if (!_orchestrator.IsStarted)
            {
                if (_orchestrator.HasEnhancedDecoders)
                {
                    startUpChangeNotifier.ChangeStage(StartupStages.ConnectingToDecoders);

                    bool isVncServiceRunning = await CheckIsVncServiceRunning();
                    // A stopped VNC service only produces a dialog; startup still goes on to fetch
                    // the password and start the orchestrator.
                    if (!isVncServiceRunning)
                    {
                        // Show error for not running TightVNC service
                        DisplayDecoderError(PhoenixStrings.TightVncNotEnabledErrorTitle,
                                            PhoenixStrings.TightVncNotEnabledErrorMessage,
                                            PhoenixStrings.TightVncNotEnabledErrorMessageHint);
                    }
                }

                // The password lookup makes synchronous service calls, so it runs on the thread
                // pool; on failure it yields an empty string and the orchestrator is started with
                // that.
                string plainTextVncPassword = await Task.Run(() => GetPlainTextVncPassword());

                await StartOrchestrator(plainTextVncPassword);

                startUpChangeNotifier.ChangeStage(StartupStages.SynchronizingSystemTime);
                // Both checks query the orchestrator, so they run only after it has started; each
                // may show its own dialog.
                await CheckDecoderTimes();
                await CheckDecoderResolutionMismatches();
            }
        }

        /// <summary>
        /// Determines whether the VNC (TightVNC) service is running.
        /// </summary>
        private async Task<bool> CheckIsVncServiceRunning()
        {
            // Stays false when the check throws, so any exception is treated as the service not
            // running and the caller shows the dialog.
            bool success = false;
            try
            {
                // since this is IO bound, offload it to another thread
                success = await Task.Run(() => _vncConfigurationManager.CheckIsVncServiceRunning());
            }
            catch(Exception ex)
            {
                Log.InfoException(ex);
            }

            return success;
        }

        /// <summary>
        /// Disconnection from the decoder.
        /// </summary>
        public void Stop()
        {
            _orchestrator.Stop();
            // The disposal task is handed to RunAsync rather than awaited, so Stop returns without
            // waiting for the controllers to finish disposing.
            _tucsonControllerFactory.DisposeAsync().RunAsync();
        }

        #endregion

        #region Private

        /// <summary>
        /// Retrieves the decrypted VNC password. If the password cannot be retrieved, an empty string is returned.
        /// </summary>
        private string GetPlainTextVncPassword()
        {
            string plainTextVncPassword = string.Empty;
            try
            {
                byte[] ecryptedPassword;
                
                // When no password is stored yet, a new one is created instead, so the first start
                // on a machine also sets one up; each branch is a separate service call through
                // Run.
                if (_maintenanceServiceFactory.Run(service => service.IsVncPasswordSet()))
                {
                    ecryptedPassword = _maintenanceServiceFactory.Run(service => service.GetVncPassword());
                }
                else
                {
                    ecryptedPassword = _maintenanceServiceFactory.Run(service => service.CreateNewVncPassword());
                }

                // Decryption happens locally, after the service returns only the encrypted bytes.
                plainTextVncPassword = _vncConfigurationManager.DecryptPassword(ecryptedPassword);
            }
            catch (Exception ex)
            {
                // Any failure from the service calls or from decryption is logged as a warning,
                // and the empty default is returned.
                Log.WarnException(ex);
            }

            return plainTextVncPassword;
        }

        /// <summary>
        /// Starts the orchestrator and tries to set the decoder settings.
        /// </summary>
        private async Task StartOrchestrator(string plainTextVncPassword)
        {
            // Collects one user-facing line per failed decoder so all failures appear together in
            // a single dialog.
            StringBuilder messages = new StringBuilder();

            try
            {
                await _orchestrator.StartAsync(plainTextVncPassword);
            }
            catch (AggregateException e)
            {
                // Convert exception to friendly text
                DecoderExceptionToFriendlyMessageConverter converter = new DecoderExceptionToFriendlyMessageConverter();
                // Only DecoderExceptions become user-facing lines. Other inner exceptions are
                // logged and left out of the dialog.
                foreach (Exception innerException in e.InnerExceptions)
                {
                    // To add a new message type that should be display to the user, convert the exception
                    // with the message returned from DecoderExceptionToFriendlyMessageConverter.
                    if (!(innerException is DecoderException))
                    {
                        Log.WarnException(innerException);
                        continue;
                    }

                    // Lines for which the converter gives null or an empty string are dropped by
                    // the HasValue check.
                    string message = converter.Convert(innerException, null, null, CultureInfo.CurrentCulture) as string;
                    if (message.HasValue())
                    {
                        messages.AppendLine(message);
                    }
                }
            }
            catch (DecoderException e)
            {
                // The local decoder is added first and alone, so its failure comes bare, not in an
                // AggregateException. Without it the client still starts (this runs in App's async
                // void OnStartup, where a throw would end it); its video can't play then.
                Log.WarnException("The local decoder could not be started", e);
            }
            finally
            {
                // Placed in finally, so the finished message is sent whether startup succeeds,
                // fails in a handled way, or throws some other exception that keeps propagating.
                Messenger.Default.Send(new SystemUpdatesFinishedMessage());

                // Show the dialog after the message has been sent
                if (messages.Length > 0)
                {
                    // Text is null, so the collected lines show as the detail text under the
                    // decoder-update dialog title.
                    DisplayDecoderError(new DecoderErrorMessage(null, messages.ToString()));
                }
            }
        }

        private async Task CheckDecoderResolutionMismatches()
        {
            IDictionary<Decoder, Size> decodersWithResolutionMismatch = await _orchestrator.GetMismatchedDecoderResolutions();
            // An empty result means no mismatch and no dialog.
            if (!decodersWithResolutionMismatch.Any())
            {
                return;
            }

            StringBuilder output = new StringBuilder();

            foreach (KeyValuePair<Decoder, Size> decoderWithResolutionMismatch in decodersWithResolutionMismatch)
            {
                Monitor monitor = decoderWithResolutionMismatch.Key.Monitor;

                Size size = decoderWithResolutionMismatch.Value;

                // One line per decoder, naming its monitor id and the width and height from the
                // returned size.
                output.AppendLine(string.Format(PhoenixStrings.DecoderResolutionMismatchErrorLine, monitor.Id, size.Width, size.Height));
            }

            // even though this is a warning, we're displaying on the error dialog
            DisplayDecoderError(PhoenixStrings.DecoderResolutionMismatchDialogTitle, PhoenixStrings.DecoderResolutionMismatchErrorMessage, output.ToString());
        }

        private async Task CheckDecoderTimes()
        {
            // The threshold comes from application settings in milliseconds; decoders whose clocks
            // differ by more than the orchestrator's comparison against it are returned keyed by
            // monitor id.
            Duration maxAllowableDivergence = Duration.FromMilliseconds(Settings.Default.MinTimeDivergenceForNotificationInMilliseconds);
            IDictionary<int, Duration> decoderWithDivergentTimes = await _orchestrator.GetDecodersWithDivergentTime(maxAllowableDivergence);
            if (decoderWithDivergentTimes.Any())
            {
                StringBuilder divergentTimeAmounts = new StringBuilder();

                foreach (KeyValuePair<int, Duration> decoderWithDivergentTime in decoderWithDivergentTimes)
                {
                    int monitorId = decoderWithDivergentTime.Key;
                    Duration divergenceAmount = decoderWithDivergentTime.Value;

                    // Humanize renders the TimeSpan as readable words, for example two minutes
                    // becomes "2 minutes".
                    var formattedDivergenceAmount = divergenceAmount.ToTimeSpan().Humanize();
                    // Each line is tab-indented and the block is inserted into the message format,
                    // which fills the detail text while the dialog's main text stays null.
                    string line = "\t" + string.Format(PhoenixStrings.TimeGreaterThanMaxDivergenceDecoderLine, monitorId,
                        formattedDivergenceAmount);
                    divergentTimeAmounts.AppendLine(line);
                }

                DisplayDecoderError(
                    PhoenixStrings.TimeGreaterThanMaxDivergenceTitle,
                    null,
                    string.Format(PhoenixStrings.TimeGreaterThanMaxDivergenceMessage, divergentTimeAmounts.ToString()));
            }
        }

        /// <summary>
        /// Adapter used both for messenger notifications and for the combined orchestrator start
        /// failures; it always uses the decoder-update title.
        /// </summary>
        private void DisplayDecoderError(DecoderErrorMessage message)
        {
            DisplayDecoderError(PhoenixStrings.DecoderUpdateErrorDialogTitle, message.Text, message.ErrorDetailText);
        }

        private void DisplayDecoderError(string title, string text, string detailText)
        {
            var vm = new MVVM.ErrorDialogViewModel(title, text, detailText, 500d);
            // Dispatched so the dialog opens on the UI thread whatever thread reports the error;
            // the window manager is resolved on first use through Lazy.
            _dispatcher.Dispatch(() => _globalWindowManagerProvider.Value.ShowErrorDialog(vm));
        }
        #endregion
    }
}
