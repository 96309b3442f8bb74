/*
 * View model behind the analytic source filter. It keeps the chosen source type, tags and filter
 * text, and passes resets on to the FilterDataSourceModel that the constructor stores in
 * FilterDetails. AvailableTags stays null until LoadFilterInfo has run against a client service
 * that supports tags. Changing SourceType rebuilds AvailableSourceTypes, and the two relay
 * commands reset either the source type alone or every criterion. The view model's SelectedTags is
 * a separate collection from the model's, so a full reset clears both.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine.Filter
{
    public class FilterSourcesViewModel : FilterBaseViewModel
    {
        private const string APPLICATION_NAME = "VxToolbox";
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IClientService _clientService;
        private IList<CollapsedTagsModel> _availableTags;
        private Enum _defaultSourceTypeValue;
        private string _filterOrHintText = string.Empty;
        private readonly ObservableCollection<ITagModel> _selectedTags = new ObservableCollection<ITagModel>();
        private Enum _selectedSourceType;
        private Type _sourceType;
        private bool _enableTagFiltering = true;
        private bool _enableTypeFiltering = true;

        /// <summary>
        /// Only these three device types are offered through AvailableTypes, as localized
        /// descriptions.
        /// </summary>
        private readonly List<Enum> _availableTypes = new List<Enum>
        {
            DeviceType.AnalyticMap,
            DeviceType.AnalyticCamera,
            DeviceType.AnalyticInput
        };

        public ICommand ClearSourceTypeFilterCommand { get; private set; }

        public FilterSourcesViewModel(IGlobalWindowManager windowMgr, IClientService clientService)
        {
            _windowMgr = windowMgr;
            _clientService = clientService;
            ClearAllFilterCommand = new RelayCommand(ExecuteClearAllFilterCommand, CanExecuteClearAllFilterCommand);
            ClearSourceTypeFilterCommand =
                new RelayCommand(ExecuteClearSourceTypeFilterCommand, CanExecuteClearSourceTypeFilterCommand);
            this.FilterDetails = new FilterDataSourceModel();
        }

        public FilterDataSourceModel FilterDataSourceModel => this.FilterDetails as FilterDataSourceModel;

        public IList AvailableTypes => typeof(DeviceType).GetLocalizedDescriptionList(_availableTypes);

        public IList AvailableStatus => typeof(DeviceState).GetLocalizedDescriptionList();
        public IList AvailableTagFilterTypes => typeof(TagFilterType).GetLocalizedDescriptionList();

        public IList<CollapsedTagsModel> AvailableTags
        {
            get => _availableTags;
            private set => this.Set(ref _availableTags, value, false, nameof(AvailableTags));
        }

        public string FilterOrHintText
        {
            get { return _filterOrHintText; }
            set => this.Set(ref _filterOrHintText, value);
        }

        public Enum SelectedSourceType
        {
            get { return _selectedSourceType; }
            set
            {
                // SourceTypeFilterOn is derived from this value, so its change is raised by hand,
                // and only when Set reports that the value was stored.
                if (this.Set(ref _selectedSourceType, value))
                    this.NotifyPropertyChanged(nameof(SourceTypeFilterOn));
            }
        }

        /// <summary>
        /// False when nothing is selected or the selection equals DefaultSourceTypeValue. If the
        /// default is X, selecting X leaves this false, which also makes
        /// ClearSourceTypeFilterCommand unable to execute.
        /// </summary>
        public bool SourceTypeFilterOn => SelectedSourceType != null && !SelectedSourceType.Equals(DefaultSourceTypeValue);

        public ObservableCollection<ITagModel> SelectedTags => _selectedTags;

        public Type SourceType
        {
            get => _sourceType;
            set
            {
                // AvailableSourceTypes is computed from SourceType, so its change is raised here
                // for bindings to reload the labels.
                if (this.Set(ref _sourceType, value))
                    this.NotifyPropertyChanged(nameof(AvailableSourceTypes));
            }
        }

        public Enum DefaultSourceTypeValue
        {
            get { return _defaultSourceTypeValue; }
            set { this.Set(ref _defaultSourceTypeValue, value); }
        }
        public bool EnableTagFiltering
        {
            get
            {
                return _enableTagFiltering;
            }
            set
            {
                Set(ref _enableTagFiltering, value);
            }
        }
        public bool EnableTypeFiltering
        {
            get
            {
                return _enableTypeFiltering;
            }
            set
            {
                Set(ref _enableTypeFiltering, value);
            }
        }

        /// <summary>
        /// AvailableTags can still be null if LoadFilterInfo never populated it, hence the null
        /// check. The list is emptied in place, and then the model criteria are reset.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            AvailableTags?.Clear();

            (this.FilterDetails as FilterDataSourceModel)?.Clear();
        }

        public void Clear()
        {
            (this.FilterDetails as FilterDataSourceModel)?.Clear();
        }

        public void ClearTags()
        {
            (this.FilterDetails as FilterDataSourceModel)?.ClearTagsDetails();
        }

        private bool CanExecuteClearSourceTypeFilterCommand()
        {
            return SourceTypeFilterOn;
        }

        private void ExecuteClearSourceTypeFilterCommand()
        {
            // Resets to the default rather than to null, so SourceTypeFilterOn becomes false and
            // the view shows the default entry.
            SelectedSourceType = DefaultSourceTypeValue;
        }

        private bool CanExecuteClearAllFilterCommand()
        {
            return FilterEnabled;
        }

        /// <summary>
        /// Resets the model first, then the view model's own source type, tags and text.
        /// FilterOrHintText becomes null, which IsFilterEnabled treats the same as the initial
        /// empty string.
        /// </summary>
        private void ExecuteClearAllFilterCommand()
        {
            Clear();
            ExecuteClearSourceTypeFilterCommand();
            SelectedTags.Clear();
            FilterOrHintText = null;
        }

        /// <summary>
        /// Does nothing unless the client service also implements ISerenityClientService; in that
        /// case AvailableTags keeps its previous value. Fetched tags pass through
        /// TagFilterHelper.CollapseTags before being published.
        /// </summary>
        public async Task LoadFilterInfo()
        {
            if (_clientService is ISerenityClientService service)
            {
                var tagInfo = FilterDetails;
                var tags = await service.GetTags();
                var availableTags = TagFilterHelper.CollapseTags(tags);
                AvailableTags = availableTags;
            }
        }

        public IList AvailableSourceTypes
        {
            get
            {
                // Falls back to AnalyticsDataSourceFilterType when no SourceType has been set, so
                // the labels are never built from null.
                var type = SourceType ?? typeof(AnalyticsDataSourceFilterType);
                return GetSourceTypeLabels(type);
            }
        }

        public bool IsFilterEnabled()
        {
           // A null SelectedSourceType yields true from the ?? and so counts as not filtering. For
           // example, a null type with empty text and no tags gives false, while any selected tag
           // gives true.
           return !(SelectedSourceType?.Equals(DefaultSourceTypeValue) ?? true) || !FilterOrHintText.IsNullOrEmpty() || SelectedTags.Any();
        }

        public IList GetSourceTypeLabels(Type type)
        {
            // Rejects null before building labels; AvailableSourceTypes never passes null because
            // of its fallback.
            if (type == null)
                throw new System.ArgumentNullException(nameof(type));

            return type.GetLocalizedDescriptionList();
        }
    }
}
