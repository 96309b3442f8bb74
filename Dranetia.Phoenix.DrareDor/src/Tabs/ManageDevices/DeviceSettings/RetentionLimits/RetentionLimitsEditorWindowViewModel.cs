/*
 * Backs a dialog that edits retention limits and pruning thresholds, in days, for one or more data
 * sources taken from a device setting group. When the view raises LoadedCommand, the lowest
 * assigned-recorder limit is read, then each data source's hour-based values are folded into
 * distinct-value sets, so that a shared value loads directly and differing values load as a mixed
 * state, and a sorted per-recorder summary list is built. Load also snapshots the starting mode,
 * flags and values into the _original fields, and IsDirty compares against them to enable
 * SaveSettingsCommand. Saving converts days back to hours, writes them onto every selected data
 * source, awaits each SaveAsync in turn, then closes the window or shows an error dialog. The two
 * reset flags let the tri-state check-box properties hold null, meaning mixed, only when the Reset
 * methods set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions.NumericExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits
{
    /// <summary>
    /// Setters go through Set, whose true result is used to raise change notices for dependent
    /// computed properties such as MaxPruningThreshold and IsDataSourceRetentionLimitValid.
    /// </summary>
    public class RetentionLimitsEditorWindowViewModel : DialogViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly DeviceSettingGroupModel _settingGroup;
        private RetentionModeTypes _retentionMode;
        private int _dataSourceRetentionLimit;
        /// <summary>
        /// Null means no pruning threshold is set; zero is the "no limit" value.
        /// </summary>
        private int? _dataSourcePruningThreshold;
        private int _lowestRecorderRetentionLimit;
        /// <summary>
        /// Starts null and becomes true or false only during a save.
        /// </summary>
        private bool? _dialogResult = null;
        private bool _isLoading;
        /// <summary>
        /// Set by ResetPruningThresholdToMixed so that the IsPruningThresholdSet setter keeps a
        /// null and turns the next non-null write into true; the setter clears it on each write.
        /// </summary>
        private bool _isPruningThresholdReset;
        private bool _isRetentionLimitReset;
        private bool _showPruningThreshold;
        /// <summary>
        /// The _original fields hold values captured at the end of LoadDataSources, and IsDirty
        /// compares the live properties against them.
        /// </summary>
        private RetentionModeTypes _originalRetentionMode;
        private int _originalDataSourceRetentionLimit;
        private int? _originalDataSourcePruningThreshold;
        private bool? _isPruningThresholdSet = false;
        private bool? _isRetentionLimitSet = false;
        private bool? _originalIsPruningThresholdSet = false;
        private bool? _originalIsRetentionLimitSet = false;
        private bool _isPruningThresholdNoLimit;
        /// <summary>
        /// Filled by LoadStorageModels and shown through _recorderSummaryCollectionView, which
        /// wraps this same list, so the view must be refreshed after the list changes.
        /// </summary>
        private readonly List<RecorderSummaryModel> _recorderDetails = new List<RecorderSummaryModel>();
        private readonly ListCollectionView _recorderSummaryCollectionView;
        private RetentionLimitsData _retentionLimitsData;
        private string _subtitle;

        /// <summary>
        /// Filled from the loaded data; its count drives IsMultiSelect and the subtitle, and saving
        /// writes to each source in it.
        /// </summary>
        private List<ISerDataSource> SelectedDataSources { get; set; } = new List<ISerDataSource>();


        public ICommand LoadedCommand { get; }
        public IAsyncCommand SaveSettingsCommand { get; }

        public bool ShowPruningThreshold
        {
            get => _showPruningThreshold;
            set => Set(ref _showPruningThreshold, value);
        }

        /// <summary>
        /// Evaluated on each access; LoadDataSources reads it once into a local before its loop.
        /// </summary>
        private bool IsPruningThresholdSupported => _serClient.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_58);

        public int MaxRetentionLimit => 9999;

        /// <summary>
        /// With the retention limit set above zero the threshold cannot exceed it (set, 30 days
        /// gives 30); set but not positive gives 9999; not set falls back to the lowest recorder
        /// limit.
        /// </summary>
        public int MaxPruningThreshold => IsRetentionLimitGreaterThanZero ? DataSourceRetentionLimit : IsRetentionLimitSet == true ? MaxRetentionLimit : LowestRecorderRetentionLimit;

        private bool IsRetentionLimitGreaterThanZero => IsRetentionLimitSet == true && DataSourceRetentionLimit > 0;

        public ICollectionView RecorderSummaryCollectionView => _recorderSummaryCollectionView;

        /// <summary>
        /// While true the DataSourcePruningThreshold getter returns 0, so a change notice for that
        /// property is raised with it.
        /// </summary>
        public bool IsPruningThresholdNoLimit
        {
            get => _isPruningThresholdNoLimit;
            set
            {
                if (Set(ref _isPruningThresholdNoLimit, value))
                {
                    NotifyPropertyChanged(nameof(DataSourcePruningThreshold));
                }
            }
        }

        public bool? IsPruningThresholdSet
        {
            get => _isPruningThresholdSet;
            // A null write without the reset flag becomes false, so the mixed state cannot be
            // reached by ordinary input; with the flag raised, a null stays null and a true or
            // false write becomes true.
            set
            {
                if (value == null && !_isPruningThresholdReset)
                {
                    value = false;
                }
                else if (value.HasValue && _isPruningThresholdReset)
                {
                    value = true;
                }

                _isPruningThresholdReset = false;
                // Turning the flag on with no threshold yet stores 0 and switches to "no limit",
                // so a checked box always has a value to save.
                if (value == true)
                {
                    if (DataSourcePruningThreshold == null)
                    {
                        DataSourcePruningThreshold = 0;
                        IsPruningThresholdNoLimit = true;
                    }
                }
                Set(ref _isPruningThresholdSet, value);
            }
        }

        public bool? IsRetentionLimitSet
        {
            get => _isRetentionLimitSet;
            // Same tri-state handling as IsPruningThresholdSet, using _isRetentionLimitReset.
            set
            {
                if (value == null && !_isRetentionLimitReset)
                {
                    value = false;
                }
                else if (value.HasValue && _isRetentionLimitReset)
                {
                    value = true;
                }

                _isRetentionLimitReset = false;
                // Enabling the limit when it is zero or negative seeds it with
                // DefaultRecorderRetentionLimit, before the flag changes and MaxPruningThreshold
                // is re-announced.
                if (value == true && DataSourceRetentionLimit <= 0)
                {
                    DataSourceRetentionLimit = DefaultRecorderRetentionLimit;
                }
                if (Set(ref _isRetentionLimitSet, value))
                {
                    NotifyPropertyChanged(nameof(MaxPruningThreshold));
                }
            }
        }

        /// <summary>
        /// The flag is raised before the write so the setter keeps the null, and raised again
        /// afterwards because the setter clears it; the next non-null write then becomes true.
        /// </summary>
        private void ResetPruningThresholdToMixed()
        {
            _isPruningThresholdReset = true;
            IsPruningThresholdSet = null;
            _isPruningThresholdReset = true;
        }

        private void ResetRetentionLimitToMixed()
        {
            _isRetentionLimitReset = true;
            IsRetentionLimitSet = null;
            _isRetentionLimitReset = true;
        }

        public bool IsMultiSelect => SelectedDataSources.Count > 1;

        public bool? ExplicitDialogResult
        {
            get => _dialogResult;
            private set => Set(ref _dialogResult, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => Set(ref _isLoading, value);
        }

        public int LowestRecorderRetentionLimit
        {
            get => _lowestRecorderRetentionLimit;
            set
            {
                if (Set(ref _lowestRecorderRetentionLimit, value))
                {
                    NotifyPropertyChanged(nameof(IsDataSourceRetentionLimitValid));
                    NotifyPropertyChanged(nameof(MaxPruningThreshold));
                }
            }
        }
        /// <summary>
        /// True when the data source limit does not exceed the lowest recorder limit, for example
        /// 30 against 45.
        /// </summary>
        public bool IsDataSourceRetentionLimitValid => DataSourceRetentionLimit <= LowestRecorderRetentionLimit;
        
        /// <summary>
        /// A lowest recorder limit of zero or less counts as none, so 9999 is used instead.
        /// </summary>
        private int DefaultRecorderRetentionLimit => LowestRecorderRetentionLimit <= 0 ? MaxRetentionLimit : LowestRecorderRetentionLimit;

        public int DataSourceRetentionLimit
        {
            get => _dataSourceRetentionLimit;
            set
            {
                if (Set(ref _dataSourceRetentionLimit, value))
                {
                    NotifyPropertyChanged(nameof(MaxPruningThreshold));
                    NotifyPropertyChanged(nameof(IsDataSourceRetentionLimitValid));
                }
            }
        }

        public int? DataSourcePruningThreshold
        {
            // Clamping happens only when a value is written: a write of 50 while
            // MaxPruningThreshold is 30 stores 30, and a later change to the maximum does not
            // re-clamp the stored value.
            get => IsPruningThresholdNoLimit ? 0 : _dataSourcePruningThreshold;
            set
            {
                if (value != null && value > MaxPruningThreshold)
                {
                    value = MaxPruningThreshold;
                }

                Set(ref _dataSourcePruningThreshold, value);
            }
        }

        public RetentionModeTypes RetentionMode
        {
            get => _retentionMode;
            set => Set(ref _retentionMode, value);
        }

        public string Subtitle
        {
            get => _subtitle;
            set => Set(ref _subtitle, value);
        }

        private bool IsMixedPruningThresholdLimits { get; set; }
        private bool IsMixedRetentionLimits { get; set; }

        public RetentionLimitsEditorWindowViewModel(IGlobalWindowManager windowMgr, 
                                                    ISerenityClientService serClient,
                                                    DeviceSettingGroupModel settingGroup)
        {
            _globalWindowManager = windowMgr;
            _serClient = serClient;
            _settingGroup = settingGroup;
            // The collection view wraps the still-empty _recorderDetails list and sorts rows by
            // recorder name ascending.
            _recorderSummaryCollectionView = new ListCollectionView(_recorderDetails);
            _recorderSummaryCollectionView.SortDescriptions.Add(new SortDescription(nameof(RecorderSummaryModel.Name), ListSortDirection.Ascending));
            
            // CanSave calls IsDirty, so the save command is enabled only when something differs
            // from the loaded state.
            SaveSettingsCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveSettingsCommand, CanSave);
            LoadedCommand = new RelayCommand(ExecuteLoadedCommand);
        }

        private void ExecuteLoadedCommand()
        {
            try
            {
                IsLoading = true;
                // The lowest recorder limit arrives as raw text in a sibling child setting;
                // missing or unparsable text leads to 9999.
                string lowestRecorderRetentionLimitText = _settingGroup.ChildSettings.FirstOrDefault(x => x.Name == PhoenixStrings.AssignedRecordersRetentionLimitLabel)?.RawData;
                if (int.TryParse(lowestRecorderRetentionLimitText, out int lowestRecorderRetentionLimit))
                {
                    // It is set before LoadRetentionLimitsSetting because
                    // DefaultRecorderRetentionLimit and MaxPruningThreshold read it while values
                    // load.
                    LowestRecorderRetentionLimit = lowestRecorderRetentionLimit;
                }
                else
                {
                    LowestRecorderRetentionLimit = MaxRetentionLimit;
                }
                LoadRetentionLimitsSetting();
                // With exactly one source its name is shown; any other count, including zero, goes
                // through the multiple-items format string with that count.
                Subtitle = SelectedDataSources.Count == 1
                    ? SelectedDataSources[0].Name
                    : string.Format(PhoenixStrings.MultipleItemsSelectedLabel, SelectedDataSources.Count);
            }
            catch (Exception e)
            {
                // Load failures are only logged, and the finally block still clears IsLoading.
                Log.DebugException("Error occurred while loading retention limits", e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void LoadRetentionLimitsSetting()
        {
            DeviceSettingModel retentionLimitSetting = _settingGroup.ChildSettings.FirstOrDefault(x => x.Name == PhoenixStrings.RetentionLimitLabel);
            if (retentionLimitSetting == null)
            {
                return;
            }

            // If DataObject is not RetentionLimitsData this is null and nothing is loaded, but the
            // view is still refreshed below.
            _retentionLimitsData = retentionLimitSetting.DataObject as RetentionLimitsData;

            if (_retentionLimitsData != null)
            {
                // Data sources must load first because LoadStorageModels reads
                // ShowPruningThreshold, which LoadDataSources decides.
                LoadDataSources(_retentionLimitsData);
                LoadStorageModels(_retentionLimitsData);
            }

            RecorderSummaryCollectionView.Refresh();
            // IsMultiSelect is computed from a plain list with no change notices of its own, so it
            // is announced here once the list is filled.
            NotifyPropertyChanged(nameof(IsMultiSelect));
        }

        private void LoadStorageModels(RetentionLimitsData retentionLimitsData)
        {
            if (retentionLimitsData?.StorageModels == null || retentionLimitsData.StorageModels.Count <= 0)
            {
                return;
            }

            // Iterates the _retentionLimitsData field, which is the object the caller passed in as
            // the parameter checked above.
            foreach (StorageData storageData in _retentionLimitsData.StorageModels)
            {
                ConfigVxStorageModel vxStorageModel = storageData.ConfigVxStorageModel;
                DrareDorDataStorageModel drareDorDataStorageModel = storageData.DrareDorDataStorageModel;
                // Each column shows the "no limit" text unless the recorder has a value above
                // zero; the pruning column also stays "no limit" unless pruning is being shown.
                string pruningThresholdDisplay = PhoenixStrings.RecorderRetentionNoLimit;
                string retentionLimitDisplay = PhoenixStrings.RecorderRetentionNoLimit;
                if (ShowPruningThreshold)
                {
                    if (vxStorageModel.PruningThreshold.HasValue)
                    {
                        if (vxStorageModel.PruningThreshold.Value > 0)
                        {
                            pruningThresholdDisplay = string.Format(PhoenixStrings.RecorderRetentionDaysFormat, vxStorageModel.PruningThreshold.Value);
                        }
                    }
                }
                if (vxStorageModel.RetentionLimit > 0)
                {
                    retentionLimitDisplay = string.Format(PhoenixStrings.RecorderRetentionDaysFormat, vxStorageModel.RetentionLimit);
                }
                _recorderDetails.Add(new RecorderSummaryModel(drareDorDataStorageModel.DisplayName, pruningThresholdDisplay, retentionLimitDisplay));
            }
        }

        private void LoadDataSources(RetentionLimitsData retentionLimitsData)
        {
            if (retentionLimitsData?.DataSources == null || retentionLimitsData.DataSources.Count <= 0)
            {
                return;
            }

            // Each set collects the distinct per-source values in days; exactly one entry means
            // every source agrees, more than one means mixed.
            HashSet<int?> pruningValues = new HashSet<int?>();
            HashSet<int> retentionLimitValues = new HashSet<int>();
            bool anyPruningThresholdCameras = false;

            bool isPruningThresholdSupported = IsPruningThresholdSupported;

            foreach (ISerDataSource dataSource in _retentionLimitsData.DataSources)
            {
                SelectedDataSources.Add(dataSource);

                if (dataSource.RetentionLimit != null && dataSource.RetentionLimit > 0)
                {
                    // Hours are converted to whole days with MidpointRounding.AwayFromZero passed
                    // to Round, so 48 hours becomes 2; a null or non-positive limit counts as 0,
                    // meaning the recorder's limit applies.
                    int rl = TimeSpan.FromHours((int)dataSource.RetentionLimit).TotalDays.Round(MidpointRounding.AwayFromZero);
                    retentionLimitValues.Add(rl);
                }
                else
                {
                    retentionLimitValues.Add(0);
                }

                if (isPruningThresholdSupported)
                {
                    // Pruning values keep three states: days above zero, 0 for no limit, and null
                    // for no threshold set.
                    if (dataSource.PruningThreshold != null && dataSource.PruningThreshold > 0)
                    {
                        int pt = TimeSpan.FromHours((int)dataSource.PruningThreshold).TotalDays.Round(MidpointRounding.AwayFromZero);
                        pruningValues.Add(pt);
                    }
                    else if (dataSource.PruningThreshold != null)
                    {
                        pruningValues.Add(0);
                    }
                    else
                    {
                        pruningValues.Add(null);
                    }
                }

                // if any of the selected datasources are cameras, we show the pruning threshold column
                if (dataSource.DataSourceType == DataSourceType.Camera)
                {
                    anyPruningThresholdCameras = true;
                }
            }

            // The pruning controls appear only when the server version supports them and at least
            // one selected source is a camera.
            ShowPruningThreshold = isPruningThresholdSupported && anyPruningThresholdCameras;

            // With mixed values the original becomes 0, and the editable limit then starts at the
            // recorder default.
            _originalDataSourceRetentionLimit = retentionLimitValues.Count == 1 
                ? retentionLimitValues.First()
                : 0;
            DataSourceRetentionLimit = _originalDataSourceRetentionLimit > 0 
                ? _originalDataSourceRetentionLimit 
                : DefaultRecorderRetentionLimit;

            IsMixedRetentionLimits = retentionLimitValues.Count > 1;

            if (IsMixedRetentionLimits)
            {
                RetentionMode = RetentionModeTypes.Mixed;
                ResetRetentionLimitToMixed();
            }
            else
            {
                // A shared positive limit means manual mode; a shared 0 means the recorder's limit
                // applies.
                RetentionMode = _originalDataSourceRetentionLimit > 0 ? RetentionModeTypes.Manual : RetentionModeTypes.Recorder;
                IsRetentionLimitSet = _originalDataSourceRetentionLimit > 0;
            }

            if (ShowPruningThreshold)
            {
                // Mixed pruning values record an original of 0 and, through the next statement,
                // start the editor in "no limit".
                _originalDataSourcePruningThreshold = pruningValues.Count == 1 
                    ? pruningValues.First() 
                    : 0;
                DataSourcePruningThreshold = _originalDataSourcePruningThreshold;

                IsPruningThresholdNoLimit = _originalDataSourcePruningThreshold != null &&
                                            _originalDataSourcePruningThreshold.Value == 0;

                IsMixedPruningThresholdLimits = pruningValues.Count > 1;

                if (IsMixedPruningThresholdLimits)
                {
                    RetentionMode = RetentionModeTypes.Mixed;
                    ResetPruningThresholdToMixed();
                }
                else
                {
                    // Only recorder mode is upgraded to manual by a set threshold (0 counts as
                    // set); a manual or mixed mode from the retention step is kept.
                    if (RetentionMode == RetentionModeTypes.Recorder)
                    {
                        RetentionMode = _originalDataSourcePruningThreshold == null ? RetentionModeTypes.Recorder : RetentionModeTypes.Manual;
                    }
                    IsPruningThresholdSet = _originalDataSourcePruningThreshold != null;
                }

                _originalIsPruningThresholdSet = IsPruningThresholdSet;
            }
            
            // The snapshot is taken after both steps, because the pruning step can still change
            // RetentionMode.
            _originalRetentionMode = RetentionMode;
            _originalIsRetentionLimitSet = IsRetentionLimitSet;
        }

        public bool IsDirty()
        {
            // A mode change is always dirty; the flag and value comparisons count only while the
            // mode is Manual.
            bool isRetentionModeModified = _originalRetentionMode != RetentionMode;
            bool isRetentionLimitSetModified = _originalIsRetentionLimitSet != IsRetentionLimitSet;
            bool isRetentionLimitModified = IsRetentionLimitSet == true && _originalDataSourceRetentionLimit != DataSourceRetentionLimit;
            bool isPruningThresholdSetModified = ShowPruningThreshold && _originalIsPruningThresholdSet != IsPruningThresholdSet;
            // The threshold value is compared only while the pruning flag is true and pruning is
            // shown; the getter yields 0 under "no limit".
            bool isPruningThresholdModified = ShowPruningThreshold && IsPruningThresholdSet == true && _originalDataSourcePruningThreshold != DataSourcePruningThreshold;

            return isRetentionModeModified 
                   || (RetentionMode == RetentionModeTypes.Manual 
                       && 
                       (isRetentionLimitSetModified || isRetentionLimitModified || 
                        isPruningThresholdSetModified || isPruningThresholdModified));
        }

        private bool CanSave(ICloseable window) { return IsDirty(); }
        private async Task ExecuteSaveSettingsCommand(ICloseable window)
        {
            try
            {
                // Values are captured up front so the per-mode adjustments below change only these
                // locals, not the bound properties.
                int? dataSourcePruningThreshold = DataSourcePruningThreshold;
                int dataSourceRetentionLimit = DataSourceRetentionLimit;
                bool updatePruningThreshold = ShowPruningThreshold;
                bool updateRetentionThreshold = true;

                switch (RetentionMode)
                {
                    case RetentionModeTypes.Recorder:
                        // Recorder mode clears both values: a 0-hour limit, and a null threshold
                        // that is written only if pruning is shown.
                        dataSourceRetentionLimit = 0;
                        dataSourcePruningThreshold = null;
                        break;
                    case RetentionModeTypes.Manual:
                        // A null (mixed) flag in manual mode means that field is left as it is on
                        // every source.
                        updatePruningThreshold &= IsPruningThresholdSet != null;
                        updateRetentionThreshold &= IsRetentionLimitSet != null;

                        if (updateRetentionThreshold && IsRetentionLimitSet != true)
                        {
                            // An unchecked retention limit is saved as 0, handing the limit back
                            // to the recorder.
                            dataSourceRetentionLimit = 0;
                        }

                        if (updatePruningThreshold)
                        {
                            if (IsPruningThresholdSet != true)
                            {
                                dataSourcePruningThreshold = null;
                            }
                            else if (DataSourcePruningThreshold == null)
                            {
                                // A checked threshold with no value is saved as 0, the "no limit"
                                // value.
                                dataSourcePruningThreshold = 0;
                            }
                        }
                        break;
                    case RetentionModeTypes.Mixed:
                        // Mixed mode returns before any save, so neither the close nor the error
                        // dialog runs.
                        return;
                    default:
                        return;
                }

                // Starts as success; any failed SaveAsync sets it to false, and later sources are
                // still saved.
                ExplicitDialogResult = true;
                foreach (ISerDataSource dataSource in SelectedDataSources)
                {
                    if (updateRetentionThreshold)
                    {
                        // Days go back to hours, so 30 days becomes 720.
                        dataSource.RetentionLimit = TimeSpan.FromDays(dataSourceRetentionLimit).TotalHours.Round(MidpointRounding.AwayFromZero);
                    }
                    // Pruning thresholds are written only to camera sources, even when other
                    // source types are selected.
                    if (updatePruningThreshold && dataSource.DataSourceType == DataSourceType.Camera)
                    {
                        if (dataSourcePruningThreshold != null && IsPruningThresholdSet == true)
                        {
                            dataSource.PruningThreshold = TimeSpan.FromDays((int)dataSourcePruningThreshold).TotalHours.Round(MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            dataSource.PruningThreshold = null;
                        }
                    }
                    // Saves run one after another, each awaited before the next source is updated.
                    var result = await dataSource.SaveAsync();
                    ExplicitDialogResult = result ? ExplicitDialogResult : false;
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                ExplicitDialogResult = false;
            }

            // An exception marks the result as failed, which takes the error path.
            if (ExplicitDialogResult == true)
            {
                window.Close();
            }
            else
            {
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.EditRetentionLimitSaveFailedTitle, PhoenixStrings.EditRetentionLimitSaveFailedMessage);
            }
        }
    }
}
