/*
 * Backs the motion-detection editor dialog. It seeds the mode and contrast sensitivity from the
 * data source's motion configuration and sends each change through a 500 ms action delayer to the
 * preview video view model. It saves through the Serenity client only when the values differ from
 * the last known baseline. The two _server fields are that baseline: they start as the
 * configuration values, are replaced whenever the preview accepts an update, and are what IsDirty
 * compares against. Saving sets ExplicitDialogResult, which the editor window's closing handler
 * prefers over the base dialog result, and the window closes only on success.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Serenity.Enums;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public class DeviceMotionEditorWindowViewModel : DialogViewModelBase
    {
        private readonly DrareDorDataSourceModel _dataSource;
        private readonly ISerenityClientService _serenityClient;
        private readonly DeviceMotionVideoViewModel _videoViewModel;
        private readonly IActionDelayer _videoUpdateDelayer;
        private readonly IGlobalWindowManager _globalWindowManager;
        /// <summary>
        /// These are the edited values; the _server pair below holds the baseline they are compared
        /// with, and that baseline is null when the data source has no motion configuration.
        /// </summary>
        private MotionMode _motionDetectionMode;
        private int _contrastSensitivity = MIN_SENSITIVITY_DEFAULT;
        private bool _hasStreamMismatch;
        private MotionMode? _serverMotionDetectionMode;
        private int? _serverContrastSensitivity;
        private bool? _dialogResult;

        /// <summary>
        /// These are fallback limits, used when the motion configuration does not supply its own
        /// minimum or maximum sensitivity.
        /// </summary>
        private static readonly int MAX_SENSITIVITY_DEFAULT = 100;
        private static readonly int MIN_SENSITIVITY_DEFAULT = 1;

        public DeviceMotionEditorWindowViewModel(
            IGlobalWindowManager windowMgr,
            ISerenityClientService serenityService,
            IList<DeviceSettingGroupModel> settingGroups,
            DrareDorDataSourceModel dataSource,
            IAppEnvironment appEnvironment,
            ICacheManager cacheManager,
            ISchedulerFactory schedulerFactory)
        {
            OpenCameraSettingsInBrowserCommand = new RelayCommand(ExecuteOpenCameraSettingsInBrowserCommand);
            SaveSettingsCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveSettingsCommand, CanExecuteSaveSettingsCommand);

            _serenityClient = serenityService;
            _dataSource = dataSource;
            _videoViewModel = new DeviceMotionVideoViewModel(_serenityClient, _dataSource, schedulerFactory, windowMgr);
            _videoUpdateDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(500));
            _globalWindowManager = windowMgr;
            if (_dataSource?.MotionDetectConfiguration == null)
            {
                Log.Debug($"null ConfigMotion");
            }

            _serverMotionDetectionMode = _dataSource?.MotionDetectConfiguration?.Mode;
            _serverContrastSensitivity = _dataSource?.MotionDetectConfiguration?.ContrastSensitivity;

            // Going through the setters means a value that differs from the field's initial state
            // schedules a preview update, and a configured sensitivity outside
            // MinSensitivity..MaxSensitivity is rejected, leaving the field at 1.
            MotionDetectionMode = _serverMotionDetectionMode.GetValueOrDefault();
            ContrastSensitivity = _serverContrastSensitivity ?? MIN_SENSITIVITY_DEFAULT;
            HasStreamMismatch = _dataSource?.HasStreamMismatch ?? false;
        }

        // Override-only
        public override void Cleanup()
        {
            // The preview video model is created and owned here, so it is cleaned up before the
            // base class.
            _videoViewModel.Cleanup();
            base.Cleanup();
        }

        public string Title => _dataSource?.DisplayName;

        public string IPAddress => _dataSource?.IPAddress;

        public MotionMode MotionDetectionMode
        {
            get => _motionDetectionMode;
            set
            {
                if (Set(ref _motionDetectionMode, value))
                {
                    // The lambda reads both fields when it runs, not when it is scheduled, so
                    // whichever run the delayer performs uses the values current at that moment.
                    _videoUpdateDelayer.Execute(() =>
                    {
                        TryUpdateVideoAsync(_motionDetectionMode, _contrastSensitivity).RunAsync();
                    });
                }
            }
        }

        public bool HasStreamMismatch
        {
            get => _hasStreamMismatch;
            set => Set(ref _hasStreamMismatch, value);
        }

        public int ContrastSensitivity
        {
            get => _contrastSensitivity;
            set
            {
                // Out-of-range values are logged and dropped without raising a change; with the
                // default limits, 0 and 101 are ignored while 1 to 100 are accepted.
                if (value < MinSensitivity || value > MaxSensitivity)
                {
                    Log.Debug($"ContrastSensitivity {value} outside limits ({MinSensitivity}-{MaxSensitivity}");
                    return;
                }
                if (Set(ref _contrastSensitivity, value))
                {
                    _videoUpdateDelayer.Execute(() =>
                    {
                        TryUpdateVideoAsync(_motionDetectionMode, _contrastSensitivity).RunAsync();
                    });
                }
            }
        }

        public bool? ExplicitDialogResult
        {
            get => _dialogResult;
            private set => Set(ref _dialogResult, value);
        }

        public DeviceMotionVideoViewModel VideoViewModel => _videoViewModel;

        public bool IsDirty
        {
            get
            {
                // A null baseline never equals an int, so when the data source had no
                // configuration this check fails and the case below decides.
                if (_serverMotionDetectionMode == MotionDetectionMode && _serverContrastSensitivity == ContrastSensitivity)
                {
                    return false;
                }
                // Special case for when there's no configuration in the DS
                if (_serverMotionDetectionMode == null &&
                    _serverContrastSensitivity == null &&
                    MotionDetectionMode == MotionMode.NoMotion)
                {
                    // With no configuration, mode NoMotion counts as clean whatever the
                    // sensitivity, so sensitivity 50 still returns false, while any other mode
                    // returns true.
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Without a motion configuration, both modes are reported as available.
        /// </summary>
        public bool IsRecorderModeAvailable => _dataSource?.MotionDetectConfiguration?.IsRecorderModeAvailable ?? true;
        public bool IsCameraModeAvailable => _dataSource?.MotionDetectConfiguration?.IsCameraModeAvailable ?? true;

        public int MaxSensitivity => _dataSource?.MotionDetectConfiguration?.MaxSensitivity ?? MAX_SENSITIVITY_DEFAULT;

        public int MinSensitivity => _dataSource?.MotionDetectConfiguration?.MinSensitivity ?? MIN_SENSITIVITY_DEFAULT;

        public RelayCommand OpenCameraSettingsInBrowserCommand { get; private set; }

        private void ExecuteOpenCameraSettingsInBrowserCommand()
        {
            try
            {
                // A null or empty address opens nothing; any failure starting the browser is only
                // logged.
                if (!string.IsNullOrEmpty(_dataSource.IPAddress))
                {
                    System.Diagnostics.Process.Start("http://" + _dataSource.IPAddress);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        public IAsyncCommand SaveSettingsCommand { get; private set; }

        private bool CanExecuteSaveSettingsCommand(ICloseable window)
        {
            // The command is always enabled; the dirty check happens inside the save itself.
            return true;
        }

        private async Task ExecuteSaveSettingsCommand(ICloseable window)
        {
            // Starting at false means an exception from the client leaves the result false and
            // leads to the error dialog below.
            ExplicitDialogResult = false;
            try
            {
                if (IsDirty)
                {
                    var configMotion = new DrareDorConfigMotionModel(this.MotionDetectionMode, this.ContrastSensitivity);
                    // The client's return value becomes the dialog result, so a false return is
                    // handled like a failure.
                    bool result = await _serenityClient.UpdateMotionConfiguration(_dataSource.DataSourceID, configMotion);
                    ExplicitDialogResult = result;
                }
                else
                {
                    // If somehow this is called without anything to save, just pretend it was successful 
                    ExplicitDialogResult = true;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            if (ExplicitDialogResult == true)
            {
                // On failure the window stays open and only the error dialog is shown.
                window.Close();
            }
            else
            {
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.EditMotionDetectionSaveFailedTitle, PhoenixStrings.EditMotionDetectionSaveFailedMessage);
            }
        }

        private async Task TryUpdateVideoAsync(MotionMode newMode, int newSensitivity)
        {
            // Only a successful preview update moves the baseline to the values the video model
            // reports, so IsDirty then compares against those rather than the original
            // configuration.
            if (await _videoViewModel.UpdateVideoAsync(newMode, newSensitivity))
            {
                // New mode was applied to video - update saved values
                _serverMotionDetectionMode = _videoViewModel.MotionDetectionMode;
                _serverContrastSensitivity = _videoViewModel.ContrastSensitivity;

                (this.SaveSettingsCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
            }
        }
    }
}
