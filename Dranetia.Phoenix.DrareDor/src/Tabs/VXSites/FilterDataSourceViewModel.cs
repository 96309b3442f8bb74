/*
 * Holds the filter state for the data source list: free text, data source type, selected tags and
 * whether assigned data sources are shown. FilterOrHintText may hold either user text or the hint
 * string. FilterText strips out the hint, and IsFilterEnabled is true when any criterion differs
 * from its default. LoadTags fills Tags from the Serenity client, and Clear, or the clear-all
 * command, restores every default.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.ViewModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class FilterDataSourceViewModel : FilterBaseViewModel
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly ISerenityClientService _serClient;

        public FilterDataSourceViewModel(ISerenityClientService serClient, IGlobalWindowManager windowMgr, ISiteListManager siteManager)
        {
            _serClient = serClient;
            _windowMgr = windowMgr;
            _siteManager = siteManager;
            // The text command clears only the text, while the clear-all command also resets type,
            // tags and visibility.
            ClearFilterTextCommand = new RelayCommand(ExecuteClearFilterTextCommand);
            ClearAllFilterCommand = new RelayCommand(Clear);
        }

        public RelayCommand ClearFilterTextCommand { get; private set; }

        /// <summary>
        /// The list is rebuilt on every read from DataSourceType's localized descriptions.
        /// </summary>
        public IList AvailableDataSourceTypes => EnumExtensions.GetLocalizedDescriptionList(typeof(DataSourceType));

        #region Selected Data Source Type

        private DataSourceType _selectedDataSourceType = DataSourceType.All;

        public DataSourceType SelectedDataSourceType
        {
            get => _selectedDataSourceType;
            set => Set(ref _selectedDataSourceType, value);
        }

        #endregion Selected Data Source Type

        #region Tags

        private IList<CollapsedTagsModel> _tags;
        public IList<CollapsedTagsModel> Tags
        {
            get => _tags;
            private set
            {
                // The guard skips Set when the same list instance is assigned again.
                if (_tags != value) Set(ref _tags, value);
            }
        }

        private readonly ObservableCollection<ITagModel> _selectedTags = new ObservableCollection<ITagModel>();

        public ObservableCollection<ITagModel> SelectedTags
        {
            get { return _selectedTags; }
        }

        #endregion

        #region Filter or Info text methods

        private string _filterOrHintText;

        public string FilterOrHintText
        {
            get { return _filterOrHintText; }

            set
            {
                // The two dependent properties are notified only when the value actually changed.
                if (Set(ref _filterOrHintText, value))
                {
                    this.NotifyPropertyChanged(nameof(ShowClearFilterButton));
                    this.NotifyPropertyChanged(nameof(FilterText));
                }
            }
        }

        /// <summary>
        /// Null, empty or the data source hint text all count as no filter text and yield the empty
        /// string.
        /// </summary>
        public string FilterText => string.IsNullOrEmpty(FilterOrHintText) || string.Equals(FilterOrHintText, PhoenixStrings.DataSourceFilterHint) ? string.Empty : FilterOrHintText;

        #endregion


        private bool _isAssignedDataSourcesVisible = true;
        public bool IsAssignedDataSourcesVisible
        {
            get
            {
                return _isAssignedDataSourcesVisible;
            }
            set
            {
                Set(ref _isAssignedDataSourcesVisible, value);
            }
        }

        public bool ShowClearFilterButton => !string.IsNullOrEmpty(_filterOrHintText) && !string.Equals(_filterOrHintText, PhoenixStrings.DeviceFilterHint);

        /// <summary>
        /// The result is true if any one of these criteria is active. For example, hiding assigned
        /// data sources alone is enough to enable it.
        /// </summary>
        public bool IsFilterEnabled => FilterText.HasValue() ||
                                    SelectedDataSourceType != DataSourceType.All ||
                                    SelectedTags.Any() ||
                                    !IsAssignedDataSourcesVisible;

        private bool _isEnableFilteringByType = true;

        public bool IsEnableFilteringByType
        {
            get => _isEnableFilteringByType;
            set => Set(ref _isEnableFilteringByType, value);
        }

        /// <summary>
        /// A null or empty tag result sets Tags to null, not to an empty list, so consumers must
        /// handle null. Otherwise the tags are first grouped by TagFilterHelper.CollapseTags.
        /// </summary>
        public async Task LoadTags()
        {
            var tags = await _serClient.GetTags();
            if (tags != null && tags.Any())
            {
                var collapsedTags = TagFilterHelper.CollapseTags(tags);
                Tags = collapsedTags;
            }
            else
            {
                Tags = null;
            }
        }

        public void Clear()
        {
            FilterOrHintText = null;
            SelectedDataSourceType = DataSourceType.All;
            // ObservableCollection.Clear raises a reset notification even when the collection is
            // empty, so the count check avoids a needless refresh.
            if (SelectedTags.Count > 0) { SelectedTags.Clear(); }

            IsAssignedDataSourcesVisible = true;
        }

        private void ExecuteClearFilterTextCommand()
        {
            FilterOrHintText = null;
        }
    }
}
