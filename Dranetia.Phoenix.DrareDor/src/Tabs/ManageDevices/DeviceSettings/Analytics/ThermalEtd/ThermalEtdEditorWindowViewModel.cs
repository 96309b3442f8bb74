/*
 * Backs the dialog that edits a device's ThermalEtd settings. LoadedCommand unpacks a config and
 * device tuple from the setting group's DataObject, records the stored values as originals and
 * puts clamped or default copies into the bound properties. SaveSettingsCommand is enabled only
 * while a bound value differs from its original. It sends a new config through
 * ISerenityClientService and keeps the boolean outcome in ExplicitDialogResult for the window to
 * read on close, then either closes the window or shows an error. The range-limit properties
 * follow SelectedTempScale and stay unbounded until loading finishes.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd
{
    public class ThermalEtdEditorWindowViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Until LoadedCommand runs, each bound value equals its original (0, or true for
        /// DetectionEnabled), so Save stays disabled and the range limits report double.MinValue
        /// and double.MaxValue.
        /// </summary>
        public ICommand LoadedCommand { get; }
        public IAsyncCommand SaveSettingsCommand { get; }
        public ICommand OpenCameraWebUICommand { get ; }

        private const string WEB_CONFIG_PAGE = "/web/setup-temperature.shtml";
        /// <summary>
        /// C and F pick the row, and MIN and MAX the column, of the three temperature tables below.
        /// </summary>
        private const int C = 0;
        private const int F = 1;
        private const int MIN = 0;
        private const int MAX = 1;
        /// <summary>
        /// Thresholds are shown to 1 decimal, rounded to 2 when loaded and to 3 when saved; e.g. a
        /// stored 37.456 loads as 37.46.
        /// </summary>
        private const int THRESHOLD_PRECISION = 1;
        private const int THRESHOLD_PRECISION_IN = 2;
        private const int THRESHOLD_PRECISION_OUT = 3;
        /// <summary>
        /// Limits and default used by SetDetectionTimeout; the limits are also exposed for binding,
        /// and 8 replaces a loaded 0.
        /// </summary>
        private const int DETECTION_TIMEOUT_MIN = 2;
        private const int DETECTION_TIMEOUT_MAX = 15;
        private const int DEFAULT_DETECTION_TIMEOUT = 8;
        private const bool DEFAULT_DETECTION_ENABLED = true;
        /// <summary>
        /// Row 0 holds Celsius limits and row 1 the same limits in Fahrenheit, e.g. 40.3 × 1.8 + 32
        /// = 104.54; UpperTempRange bounds the high threshold and LowerTempRange the low one.
        /// </summary>
        private static readonly double[,] UpperTempRange = new double[,]
        {
            { 37.5, 40.3 },
            { 99.5, 104.54 }
        };
        private static readonly double[,] LowerTempRange = new double[,]
        {
            { 33.4, 35.5 },
            { 92.12, 95.9 }
        };
        /// <summary>
        /// Column MIN holds the default low threshold and column MAX the default high one, used
        /// when a loaded value is 0.
        /// </summary>
        private static readonly double[,] DefaultTempThreshold = new double[,]
        {
            { 35, 37.5 },
            { 95, 99.5 }
        };
        
        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly DeviceSettingGroupModel _settingGroup;

        /// <summary>
        /// Null until a save attempt returns; after that it holds the service's true or false
        /// result.
        /// </summary>
        private bool? _dialogResult = null;
        private bool _isLoading;
        private bool _isWebUrlSet;
        private string _subtitle;
        private TemperatureScale _selectedTempScale;
        private double _highTempThreshold;
        private double _lowTempThreshold;
        private int _detectionTimeout;
        private bool _detectionEnabled;

        /// <summary>
        /// Baseline for IsDirty, set only when settings are loaded; these keep the stored values
        /// before clamping.
        /// </summary>
        private double _originalHighTempThreshold;
        private double _originalLowTempThreshold;
        private int _originalDetectionTimeout;
        private bool _originalDetectionEnabled;

        private DrareDorDeviceModel _selectedDevice;

        public ThermalEtdEditorWindowViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient, DeviceSettingGroupModel settingGroup)
        {
            _globalWindowManager = windowMgr;
            _serClient = serClient;
            _settingGroup = settingGroup;

            // Writes the field directly, so the SelectedTempScale setter's range-check toggling
            // does not run during construction.
            _selectedTempScale = IsMetric ?  TemperatureScale.CELSIUS : TemperatureScale.FARENHEIT;
            // Zeros mark that nothing is loaded yet; the Set helpers later replace a 0 with a
            // default.
            _originalHighTempThreshold = _highTempThreshold = 0;
            _originalLowTempThreshold = _lowTempThreshold = 0;
            _originalDetectionTimeout = _detectionTimeout = 0;
            _originalDetectionEnabled = _detectionEnabled = true;

            // CanSave supplies the enabled state, and the command's parameter is the ICloseable
            // window that a successful save closes.
            SaveSettingsCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveSettingsCommand, CanSave);
            OpenCameraWebUICommand = new RelayCommand(ExecuteOpenCameraWebUICommand);
            LoadedCommand = new RelayCommand(ExecuteLoadedCommand);
        }

        private void ExecuteLoadedCommand()
        {
            try
            {
                // IsLoading is reset in finally, so a failed load still clears the busy state;
                // errors are only logged and the dialog keeps whatever values were already set.
                IsLoading = true;
                LoadThermalEtdSetting();
                // Null when DataObject did not hold the expected tuple or the tuple carried no
                // device.
                Subtitle = _selectedDevice?.Name;
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while loading thermal etd settings", ex);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private bool IsMetric => TemperatureUtil.IS_METRIC;

        /// <summary>
        /// While false, the four range properties return double.MinValue and double.MaxValue
        /// instead of table values.
        /// </summary>
        private bool IsMinMaxEnabled { get; set; }

        /// <summary>
        /// Any scale other than CELSIUS selects the Fahrenheit row.
        /// </summary>
        private int SelectedScaleIndex { get { return SelectedTempScale == TemperatureScale.CELSIUS ? C : F; } }

        public double UpperMinTemperature { get { return IsMinMaxEnabled ? UpperTempRange[SelectedScaleIndex, MIN] : double.MinValue; } }
        public double UpperMaxTemperature { get { return IsMinMaxEnabled ? UpperTempRange[SelectedScaleIndex, MAX] : double.MaxValue; } }
        public double LowerMinTemperature { get { return IsMinMaxEnabled ? LowerTempRange[SelectedScaleIndex, MIN] : double.MinValue; } }
        public double LowerMaxTemperature { get { return IsMinMaxEnabled ? LowerTempRange[SelectedScaleIndex, MAX] : double.MaxValue; } }
        public int DetectionTimeoutMin { get { return DETECTION_TIMEOUT_MIN; } }
        public int DetectionTimeoutMax { get { return DETECTION_TIMEOUT_MAX; } }
        public int ThresholdPrecision { get { return THRESHOLD_PRECISION; } }

        public bool IsWebUrlSet { get { return _isWebUrlSet; } set { Set(ref _isWebUrlSet, value, logError: false); } }
        public TemperatureScale SelectedTempScale
        {
            get { return _selectedTempScale; }
            // When the value differs, the limits are widened to unbounded before the scale is
            // stored and, once Set reports a change, narrowed to the new scale's row.
            set
            {
                if (_selectedTempScale != value)
                {
                    DisableTemperatureRangeCheck();
                }

                if (Set(ref _selectedTempScale, value, logError: false))
                {
                    EnableTemperatureRangeCheck();
                }
            }
        }
      
        public double HighTempThreshold { get { return _highTempThreshold; } set { Set(ref _highTempThreshold, value, logError: false); } }
        public double LowTempThreshold { get { return _lowTempThreshold; } set { Set(ref _lowTempThreshold, value, logError: false); } }
        public int DetectionTimeout { get { return _detectionTimeout; } set { Set(ref _detectionTimeout, value, logError: false); } }
        public bool DetectionEnabled { get { return _detectionEnabled; } set { Set(ref _detectionEnabled, value, logError: false); } }
        /// <summary>
        /// Read by ThermalEtdEditorWindow.OnClosing to set the window's DialogResult; only a save
        /// attempt assigns it.
        /// </summary>
        public bool? ExplicitDialogResult { get { return _dialogResult; } private set { Set(ref _dialogResult, value, logError: false); } }
        public bool IsLoading { get { return _isLoading; } set { Set(ref _isLoading, value, logError: false); } }
        public string Subtitle { get { return _subtitle; } set { Set(ref _subtitle, value, logError: false); } }

        /// <summary>
        /// Only a Tuple&lt;ConfigThermalEtdModel, DrareDorDeviceModel&gt; is accepted. Any other
        /// DataObject leaves the originals at 0 and true, so the dialog shows defaults 37.5, 35 and
        /// 8 with detection on, and because 37.5 differs from the original 0, Save is enabled at
        /// once.
        /// </summary>
        private void LoadThermalEtdSetting()
        {
            if (_settingGroup.DataObject is Tuple<ConfigThermalEtdModel, DrareDorDeviceModel> thermalEtdData)
            {
                var thermalEtdSetting = thermalEtdData.Item1;
                if (thermalEtdSetting != null)
                {
                    // Originals keep the rounded stored values, not the clamped ones, so a stored
                    // 41.0 is shown as 40.3 and already counts as a change.
                    _originalHighTempThreshold = Math.Round(thermalEtdSetting.NormalRangeUpperBound, THRESHOLD_PRECISION_IN);
                    _originalLowTempThreshold = Math.Round(thermalEtdSetting.NormalRangeLowerBound, THRESHOLD_PRECISION_IN);
                    _originalDetectionTimeout = thermalEtdSetting.Timeout;
                    _originalDetectionEnabled = thermalEtdSetting.Enabled;
                }

                _selectedDevice = thermalEtdData.Item2;
                // IsWebUrlSet gates the web UI command and is true only when _selectedDevice is
                // non-null.
                IsWebUrlSet = !string.IsNullOrEmpty(_selectedDevice?.WebUrl);
            }

            SetHighTempThreshold(_originalHighTempThreshold);
            SetLowTempThreshold(_originalLowTempThreshold);
            SetDetectionTimeout(_originalDetectionTimeout);
            DetectionEnabled = _originalDetectionEnabled;
            // The limits are published only after the values are in place.
            EnableTemperatureRangeCheck();
        }

        /// <summary>
        /// Raises change notifications so bindings re-read the four limit properties under the new
        /// flag.
        /// </summary>
        private void EnableTemperatureRangeCheck()
        {
            IsMinMaxEnabled = true;
            NotifyPropertyChanged(nameof(UpperMinTemperature));
            NotifyPropertyChanged(nameof(UpperMaxTemperature));
            NotifyPropertyChanged(nameof(LowerMinTemperature));
            NotifyPropertyChanged(nameof(LowerMaxTemperature));
        }

        /// <summary>
        /// Counterpart of EnableTemperatureRangeCheck; after it, the same four properties report
        /// unbounded limits.
        /// </summary>
        private void DisableTemperatureRangeCheck()
        {
            IsMinMaxEnabled = false;
            NotifyPropertyChanged(nameof(UpperMinTemperature));
            NotifyPropertyChanged(nameof(UpperMaxTemperature));
            NotifyPropertyChanged(nameof(LowerMinTemperature));
            NotifyPropertyChanged(nameof(LowerMaxTemperature));
        }
        
        /// <summary>
        /// Maps a loaded value into the high range, always using the Celsius row: 0 becomes the
        /// 37.5 default, 36.0 becomes 37.5, 41.0 becomes 40.3 and 38.2 is kept. The comparison with
        /// 0 is exact, so 0.001 is treated as below range, not as missing.
        /// </summary>
        private void SetHighTempThreshold(double value)
        {
            if(value == 0)
            {
                HighTempThreshold = DefaultTempThreshold[C, MAX];
            }
            else if (value < UpperTempRange[C, MIN])
            {
                HighTempThreshold = UpperTempRange[C, MIN];
            }
            else if (value > UpperTempRange[C, MAX])
            {
                HighTempThreshold = UpperTempRange[C, MAX];
            }
            else
            {
                HighTempThreshold = value;
            }            
        }

        /// <summary>
        /// Same scheme for the low threshold: 0 becomes the 35 default, 33.0 becomes 33.4, 36.0
        /// becomes 35.5 and 34.2 is kept.
        /// </summary>
        private void SetLowTempThreshold(double value)
        {
            if(value == 0)
            {
                LowTempThreshold = DefaultTempThreshold[C, MIN];
            }
            else if (value < LowerTempRange[C, MIN])
            {
                LowTempThreshold = LowerTempRange[C, MIN];
            }
            else if (value > LowerTempRange[C, MAX])
            {
                LowTempThreshold = LowerTempRange[C, MAX];
            }
            else
            {
                LowTempThreshold = value;
            }
        }

        /// <summary>
        /// 0 becomes the default 8, any other value below 2 (negatives included) becomes 2,
        /// anything above 15 becomes 15, and the rest is kept.
        /// </summary>
        private void SetDetectionTimeout(int value)
        {
            if (value == 0)
            {
                DetectionTimeout = DEFAULT_DETECTION_TIMEOUT;
            }
            else if (value < DETECTION_TIMEOUT_MIN)
            {
                DetectionTimeout = DETECTION_TIMEOUT_MIN;
            }
            else if (value > DETECTION_TIMEOUT_MAX)
            {
                DetectionTimeout = DETECTION_TIMEOUT_MAX;
            }
            else
            {
                DetectionTimeout = value;
            }
        }

        /// <summary>
        /// Exact comparison of each bound field against its original; e.g. a high threshold edited
        /// from 37.5 to 37.6 and back to 37.5 counts as clean again.
        /// </summary>
        public bool IsDirty()
        {
            return _highTempThreshold != _originalHighTempThreshold || _lowTempThreshold != _originalLowTempThreshold
                || _detectionTimeout != _originalDetectionTimeout || _detectionEnabled != _originalDetectionEnabled;
        }

        /// <summary>
        /// The window argument is not used; the decision rests solely on IsDirty.
        /// </summary>
        private bool CanSave(ICloseable window)
        {
            return IsDirty();
        }

        /// <summary>
        /// Sends all four values as a fresh model, with thresholds rounded to 3 decimals, to the
        /// selected device's ID, which is null if no device was loaded.
        /// </summary>
        private async Task ExecuteSaveSettingsCommand(ICloseable window)
        {
            try
            {
                var configThermalEtd = new ConfigThermalEtdModel
                {
                    Enabled = DetectionEnabled,
                    NormalRangeLowerBound = Math.Round(LowTempThreshold, THRESHOLD_PRECISION_OUT),
                    NormalRangeUpperBound = Math.Round(HighTempThreshold, THRESHOLD_PRECISION_OUT),
                    Timeout = DetectionTimeout
                };

                var result = await _serClient.SetThermalEtdConfigAsync(configThermalEtd, _selectedDevice?.ID);
                // Not reached when the call throws, so ExplicitDialogResult keeps its earlier
                // value, which is null before any save.
                ExplicitDialogResult = result;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            // Only true closes the window; false, or null after an exception, shows the
            // save-failed dialog and does not close it.
            if (ExplicitDialogResult == true)
            {
                window.Close();
            }
            else
            {
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.EditThermalEtdSaveFailedTitle,
                                                     PhoenixStrings.EditThermalEtdSaveFailedMessage);
            }
        }

        /// <summary>
        /// Opens the device's WebUrl with WEB_CONFIG_PAGE appended through Process.Start. Nothing
        /// happens when no URL is set, and a start failure is logged and shown as an error dialog.
        /// </summary>
        private void ExecuteOpenCameraWebUICommand()
        {
            try
            {
                if (IsWebUrlSet)
                {
                    try
                    {
                        Process.Start(_selectedDevice.WebUrl + WEB_CONFIG_PAGE);
                    }
                    catch (Exception ex)
                    {
                        Log.WarnException("Could not open web browser.", ex);
                        _globalWindowManager.ShowErrorDialog(PhoenixStrings.ErrorCouldNotStartDefaultWebBrowserDialogTitle, PhoenixStrings.ErrorCouldNotStartDefaultWebBrowser);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
