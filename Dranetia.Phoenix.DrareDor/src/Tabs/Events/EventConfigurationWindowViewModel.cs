/*
 * Loads the selected site's event configuration from the server, copies its limits and Windows
 * logging flag into bindable properties, and saves edits back. A configuration value that is null
 * on the loaded object makes the matching field non-configurable. Each limit and flag setter
 * re-queries Save's CanExecute when its value changes, and the limit setters also refresh the
 * warning. With no ConfigModel loaded, Save stays disabled while the values remain at their 0 and
 * false defaults. Saving writes onto the loaded ConfigModel itself and calls SaveAsync. It closes
 * the window on success; on failure or exception it puts the loaded values back.
 */
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <inheritdoc />
    public class EventConfigurationWindowViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private readonly ISiteListManager _siteManager;
        private string _systemName;
        private int _localEventLimit;
        private int _aggregatedEventLimit;
        private int _maxEvents;
        private bool _isErrorPanelVisible;
        private bool _isSaving;
        private bool _windowsEventLogging;
        private bool _isSaveSuccessful;

        /// <inheritdoc />
        public EventConfigurationWindowViewModel(ISerenityClientService serClient, ISiteListManager siteManager)
        {
            _serClient = serClient;
            _siteManager = siteManager;
            // Null when there is no site manager or no selected site.
            _systemName = _siteManager?.SelectedSite?.Name;

            // Loading is a separate command, so ConfigModel stays null until the view runs it.
            LoadConfigurationDetailsCommand = new AsyncDelegateCommand(ExecuteLoadEventConfiguration);
            SaveEventConfigurationCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveEventConfigurationCommand, CanSaveEventConfiguration);
        }

        /// <summary>
        /// Gets the load configuration details command.
        /// </summary>
        public IAsyncCommand LoadConfigurationDetailsCommand { get; private set; }

        /// <summary>
        /// Gets the save event configuration command.
        /// </summary>
        public IAsyncCommand<ICloseable> SaveEventConfigurationCommand { get; private set; }

        /// <summary>
        /// Configuration model for SerConfigEvent.
        /// </summary>
        public ISerConfigEvent ConfigModel { get; set; }

        /// <summary>
        /// Name of the connected Site.
        /// </summary>
        public string SystemName
        {
            get => _systemName;
            set => Set(ref _systemName, value);
        }

        /// <summary>
        /// Values of simple events count specified via configuration.
        /// </summary>
        public int LocalEventLimit
        {
            get => _localEventLimit;
            set
            {
                // Set returns true only when the value changed, so CanExecute and the warning are
                // only re-evaluated on a real change.
                if (Set(ref _localEventLimit, value))
                {
                    SaveEventConfigurationCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged(nameof(IsWarningVisible));
                }
            }
        }

        /// <summary>
        /// Value of events count stored in the database.
        /// </summary>
        public int MaxEvents
        {
            get => _maxEvents;
            set
            {
                if (Set(ref _maxEvents, value))
                {
                    SaveEventConfigurationCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged(nameof(IsWarningVisible));
                }

                // Raised on every assignment, even an unchanged one, because ConfigModel has no
                // change notification; load sets ConfigModel just before calling this setter, and
                // this is how the view learns whether the field is configurable.
                NotifyPropertyChanged(nameof(IsMaxEventsConfigurable));
            }
        }

        /// <summary>
        /// Value of aggregated events count specified via configuration.
        /// </summary>
        public int AggregatedEventLimit
        {
            get => _aggregatedEventLimit;
            set
            {
                if (Set(ref _aggregatedEventLimit, value))
                {
                    SaveEventConfigurationCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged(nameof(IsWarningVisible));
                }

                // Same reason as for MaxEvents: configurability depends on ConfigModel, which is
                // set just before load assigns this value.
                NotifyPropertyChanged(nameof(IsAggregatedEventLimitConfigurable));
            }
        }

        /// <summary>
        /// Value of windows event logging.
        /// </summary>
        public bool WindowsEventLogging
        {
            get => _windowsEventLogging;
            set
            {
                if (Set(ref _windowsEventLogging, value))
                {
                    SaveEventConfigurationCommand.RaiseCanExecuteChanged();
                }

                // Both visibility properties depend on ConfigModel, so they are refreshed on every
                // assignment made during load.
                NotifyPropertyChanged(nameof(ShouldShowWindowsEventLogging));
                NotifyPropertyChanged(nameof(IsAdvancedOptionsConfigurable));
            }
        }

        /// <summary>
        /// Value of event configuration is saved successfully.
        /// </summary>
        public bool IsSaveSuccessful
        {
            get => _isSaveSuccessful;
            set => Set(ref _isSaveSuccessful, value);
        }

        /// <summary>
        /// Value indicating event limit 2 is configurable.
        /// </summary>
        public bool IsAggregatedEventLimitConfigurable => ConfigModel?.AggregatedEventLimit != null;

        /// <summary>
        /// Value indicating event limit 3 is configurable.
        /// </summary>
        public bool IsMaxEventsConfigurable => ConfigModel?.MaxEvents != null;

        /// <summary>
        /// Setting to use windows event logging.
        /// </summary>
        public bool ShouldShowWindowsEventLogging => ConfigModel?.WindowsEventLogging != null;

        /// <summary>
        /// Value indicating advance options need to be configurable.
        /// </summary>
        public bool IsAdvancedOptionsConfigurable => ShouldShowWindowsEventLogging;

        /// <summary>
        /// Value indicating whether warning message is visible for pop-up window or not.
        /// </summary>
        public bool IsWarningVisible
        {
            get
            {
                if (ConfigModel != null)
                {
                    // Warns when any limit is lowered below the loaded value; e.g. a loaded
                    // LocalEventLimit of 500 edited to 300 shows the warning, while raising it to
                    // 800 does not. The local limit is read through Value with no configurability
                    // check.
                    if (IsAggregatedEventLimitConfigurable && ConfigModel.AggregatedEventLimit.Value > AggregatedEventLimit)
                    {
                        return true;
                    }

                    if (ConfigModel.LocalEventLimit.Value > LocalEventLimit)
                    {
                        return true;
                    }

                    if (IsMaxEventsConfigurable && ConfigModel.MaxEvents.Value > MaxEvents)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Value indicating whether error panel is visible or not.
        /// </summary>
        public bool IsErrorPanelVisible
        {
            get => _isErrorPanelVisible;
            set => Set(ref _isErrorPanelVisible, value);
        }

        /// <summary>
        /// Value indicating whether save operation is in progress or not.
        /// </summary>
        public bool IsSaving
        {
            get => _isSaving;
            set
            {
                if (Set(ref _isSaving, value))
                {
                    SaveEventConfigurationCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private async Task ExecuteLoadEventConfiguration()
        {
            try
            {
                // Each assignment below goes through a setter, which refreshes CanExecute, the
                // warning and the configurability flags; missing values become 0 or false.
                ConfigModel = await _serClient.GetSerSystem(_serClient.SerSystemCancellationTokenSource).GetEventConfig();

                AggregatedEventLimit = ConfigModel?.AggregatedEventLimit ?? 0;

                LocalEventLimit = ConfigModel?.LocalEventLimit ?? 0;

                MaxEvents = ConfigModel?.MaxEvents ?? 0;

                WindowsEventLogging = ConfigModel?.WindowsEventLogging ?? false;
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred while getting Event configuration details.", ex);
            }
        }

        private bool CanSaveEventConfiguration(ICloseable window)
        {
            // While a save is running, Save always reports false, which blocks a second save.
            if (!IsSaving)
            {
                // The configurability checks guarantee ConfigModel is non-null before it is
                // dereferenced. The local limit and the Windows flag are compared against 0 and
                // false when missing; e.g. a null WindowsEventLogging with the property false
                // counts as no change.
                if (IsAggregatedEventLimitConfigurable && ConfigModel.AggregatedEventLimit != AggregatedEventLimit)
                {
                    return true;
                }

                if (IsMaxEventsConfigurable && ConfigModel.MaxEvents != MaxEvents)
                {
                    return true;
                }

                if ((ConfigModel?.LocalEventLimit ?? 0) != LocalEventLimit)
                {
                    return true;
                }

                if (WindowsEventLogging != (ConfigModel?.WindowsEventLogging ?? false))
                {
                    return true;
                }
            }

            return false;
        }

        private async Task ExecuteSaveEventConfigurationCommand(ICloseable window)
        {
            // Captures the loaded values before any write, so the finally block can restore them.
            var loaded = (ConfigModel?.AggregatedEventLimit, ConfigModel?.MaxEvents, ConfigModel?.WindowsEventLogging, ConfigModel?.LocalEventLimit);
            try
            {
                // Setting this re-queries CanExecute, which now returns false and disables Save.
                IsSaving = true;

                // This is the same object as ConfigModel, not a copy. If the save fails, the
                // loaded values are put back below, so Save and the warning still compare the
                // edits against what the server holds.
                var savingConfigModel = ConfigModel;
                // Only fields present on the loaded configuration are written; the local limit is
                // written unconditionally.
                if (IsAggregatedEventLimitConfigurable)
                {
                    savingConfigModel.AggregatedEventLimit = AggregatedEventLimit;
                }

                if (IsMaxEventsConfigurable)
                {
                    savingConfigModel.MaxEvents = MaxEvents;
                }

                if (ShouldShowWindowsEventLogging)
                {
                    savingConfigModel.WindowsEventLogging = WindowsEventLogging;
                }

                savingConfigModel.LocalEventLimit = LocalEventLimit;

                // A false result leaves the window open and shows the error panel.
                var result = await savingConfigModel.SaveAsync();
                if (result)
                {
                    IsSaveSuccessful = true;
                    window.Close();
                }
                else
                {
                    IsErrorPanelVisible = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Updating event configuration failed.", ex);
            }
            finally
            {
                // Runs after a failed result or an exception. Because IsSaveSuccessful is never
                // reset, this rollback is skipped for any save after the first success.
                if (!IsSaveSuccessful && ConfigModel != null)
                {
                    (ConfigModel.AggregatedEventLimit, ConfigModel.MaxEvents, ConfigModel.WindowsEventLogging, ConfigModel.LocalEventLimit) = loaded;
                }

                // Clearing this re-queries CanExecute. After a rollback, the edits differ from the
                // restored values again, so Save is enabled for a retry.
                IsSaving = false;
            }
        }
    }
}
