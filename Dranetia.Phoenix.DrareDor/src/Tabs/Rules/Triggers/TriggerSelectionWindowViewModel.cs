using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Events;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    /// <summary>
    /// ViewModel for the TriggerSelectionWindow
    /// </summary>
    class TriggerSelectionWindowViewModel : CommonViewModelBase
    {
        private readonly IEventTypeListManager _eventTypeListManager;
        private readonly ICollectionView _situationsView;
        private readonly IList<DrareDorSituationModel> _allSituations = new List<DrareDorSituationModel>();
        private string _filterText = string.Empty;
        private DrareDorSituationModel _originalSituation;
        /// <summary>
        /// Index-aligned with _situationTypesFiltering: dropdown index i filters by entry i, so
        /// both lists must keep the same order and length.
        /// </summary>
        private readonly List<string> _situationCategoriesTypeItems = new List<string>
        {
            PhoenixStrings.SelectEventWindow_AllCategories,
            PhoenixStrings.SituationCategoryType_Admin,
            PhoenixStrings.SituationCategoryType_Analytic,
            PhoenixStrings.SituationCategoryType_Client,
            PhoenixStrings.SituationCategoryType_Custom,
            PhoenixStrings.SituationCategoryType_External,
            PhoenixStrings.SituationCategoryType_Hardware,
            PhoenixStrings.SituationCategoryType_System,
        };
        private readonly List<SituationType> _situationTypesFiltering = new List<SituationType>
        {
            SituationType.All,
            SituationType.Admin,
            SituationType.Analytic,
            SituationType.Client,
            SituationType.Custom,
            SituationType.External,
            SituationType.Hardware,
            SituationType.System,
        };
        private int _selectedSituationCategoriesTypeIndex;
        private RuleTriggerModel _triggerModel;
        private DrareDorSituationModel _selectedSituation;

        public TriggerSelectionWindowViewModel(IEventTypeListManager eventTypeListManager)
        {
            _eventTypeListManager = eventTypeListManager;
            // Live filtering is off, so changes to the filter take effect only through the
            // explicit Refresh calls in the setters.
            _situationsView = new ListCollectionView(_eventTypeListManager.MasterList) { IsLiveFiltering = false };

            SaveCommand = new RelayCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand);

            _situationsView.Filter = OnFilter;
        }

        /// <summary>
        /// A Dropdown index that is set via a binding to the View.
        /// </summary>
        public int SelectedSituationCategoriesTypeIndex
        {
            get { return _selectedSituationCategoriesTypeIndex; }
            set
            {
                if (Set(ref _selectedSituationCategoriesTypeIndex, value))
                {
                    _situationsView.Refresh();
                }
            }
        }

        /// <summary>
        /// Situation which is currently selected.
        /// </summary>
        public DrareDorSituationModel SelectedSituation
        {
            get { return _selectedSituation; }
            set
            {
                Set(ref _selectedSituation, value);
            }
        }

        /// <summary>
        /// Storage for the items in the dropdown.
        /// </summary>
        public List<string> SituationCategoriesTypeItems
        {
            get { return _situationCategoriesTypeItems; }
        }

        /// <summary>
        /// All of the situations that are currently available in the system.
        /// </summary>
        public IList<DrareDorSituationModel> AllSituations
        {
            get { return _allSituations; }
        }

        /// <summary>
        /// Collection of the Situations given a specific situation filter.
        /// </summary>
        public ICollectionView SituationsView
        {
            get { return _situationsView; }
        }

        /// <summary>
        /// A string from the search box that filters the situation view.
        /// </summary>
        public string FilterText
        {
            get { return _filterText; }
            set
            {
                Set(ref _filterText, value);
                SituationsView.Refresh();
            }
        }

        public string RuleName { get; set; }

        public ICommand SaveCommand { get; private set; }

        private bool CanExecuteSaveCommand(object window)
        {
            // Save is enabled only once a situation is selected that differs from the situation
            // that was matched on open.
            return SelectedSituation != null && SelectedSituation != _originalSituation;
        }

        /// <summary>
        /// Assumes a situation is selected; CanExecute blocks an unchanged or a null one.
        /// </summary>
        private void ExecuteSaveCommand(object window)
        {
            _triggerModel.SituationName = SelectedSituation.UserFriendlyName;
            _triggerModel.SituationType = SelectedSituation.EventType;
            _triggerModel.OppositeSituationType = SelectedSituation.OppositeEventType;
            _triggerModel.SourceDeviceId = SelectedSituation.SourceDeviceId;

            var converter = new ServiceTypeToResourceRefTypeConverter();
            // Maps the service type to the ResourceRef type string, for example "DataSource" or
            // "Tag", as used by ResourceRefTemplateSelector.
            string resourceRefItemType = converter.Convert(SelectedSituation.ServiceType, typeof(string), null, CultureInfo.CurrentCulture) as string;

            // A situation tied to a device pins the trigger to that device as its only resource
            // reference.
            if (!string.IsNullOrWhiteSpace(SelectedSituation.SourceDeviceId))
            {
                _triggerModel.SourceType = EventSourceType.SelectedSource;
                _triggerModel.ResourceRefs.Clear();
                _triggerModel.ResourceRefs.Add(new ResourceRefModel(_triggerModel.SourceDeviceId, resourceRefItemType, _triggerModel.SourceDeviceId));
            }
            // Due to a change in the Configurator it is now possible to have a SelectedSource resource ref and still
            // have a source type of AnySource or AnyTagged, so clear resource refs if this is the case
            else if (_triggerModel.SourceType == EventSourceType.SelectedSource && !_triggerModel.ResourceRefs[0].Type.Equals(resourceRefItemType))
            {
                _triggerModel.SourceType = EventSourceType.AnySource;
                _triggerModel.ResourceRefs.Clear();
            }

            // The view passes itself as the command parameter; a non-closeable parameter still
            // saves but leaves the dialog open.
            ICloseable closeable = window as ICloseable;
            if (closeable != null)
            {
                closeable.DialogResult = true;
                closeable.Close();
            }
        }

        private bool OnFilter(object item)
        {
            var situation = item as DrareDorSituationModel;

            // Resource events are never offered as triggers, whatever the category.
            if (situation == null || situation.Type == SituationType.ResourceEvent)
                return false;

            var filterMatches = true;
            // Index 0 is "All categories", which skips the type check.
            if (SelectedSituationCategoriesTypeIndex != 0)
            {
                filterMatches = situation.Type == _situationTypesFiltering[SelectedSituationCategoriesTypeIndex];
            }

            if (!string.IsNullOrEmpty(FilterText))
            {
                // Case-insensitive substring match under the current culture, for example "mot"
                // matches "Motion Detected".
                filterMatches = filterMatches && (situation.UserFriendlyName.IndexOf(_filterText, System.StringComparison.CurrentCultureIgnoreCase) >= 0);
            }

            return filterMatches;
        }

        /// <summary>
        /// Must be called before the dialog is shown, because Save writes into this trigger.
        /// </summary>
        public void SetInitialSelection(RuleTriggerModel triggerModel)
        {
            // Initialize window and store off the SituationModel whatever its result is.
            _triggerModel = triggerModel;
            // Matches only the currently visible situations, so the result depends on the filter
            // state at call time; with no match the original is null and any selection enables
            // Save.
            var existingEvents = SituationsView.Cast<DrareDorSituationModel>().Where(situation => situation.EventType == triggerModel.SituationType);
            _originalSituation = existingEvents.FirstOrDefault();
            SelectedSituation = _originalSituation;
        }
    }
}
