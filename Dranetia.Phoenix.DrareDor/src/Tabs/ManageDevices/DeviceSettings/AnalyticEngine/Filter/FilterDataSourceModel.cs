/*
 * Holds the criteria for filtering analytic data sources: free text, a source type, and a set of
 * tags with a tag match mode. Each settable property except RegExp raises change notification
 * through Set. IsFilterEnabled reports whether any criterion narrows the list. Clear returns text,
 * source type and tag criteria to their unfiltered defaults.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine.Filter
{
    public class FilterDataSourceModel : FilterBaseModel
    {
        private AnalyticsDataSourceFilterType _sourceType;
        private TagFilterType _tagFilterType = TagFilterType.ALL;
        private ObservableCollection<object> _selectedTags = new ObservableCollection<object>();
        private Regex _regExp;

        public FilterDataSourceModel()
        {
        }

        public AnalyticsDataSourceFilterType SourceType
        {
            get => _sourceType;
            set => this.Set(ref _sourceType, value, nameof(SourceType));
        }

        public TagFilterType TagFilterType
        {
            get { return _tagFilterType; }
            set { this.Set(ref _tagFilterType, value, nameof(TagFilterType)); }
        }

        public Regex RegExp
        {
            get { return _regExp; }
            set { _regExp = value; }
        }

        public ObservableCollection<object> SelectedTags
        {
            get => _selectedTags;
            internal set => this.Set(ref _selectedTags, value, nameof(SelectedTags));
        }

        /// <summary>
        /// Selected tags count only when a tag mode other than ALL is chosen. For example, two
        /// selected tags with TagFilterType ALL, SourceType ALL and no text leave the filter off.
        /// </summary>
        public override bool IsFilterEnabled => this.FilterText.HasValue() || SourceType != AnalyticsDataSourceFilterType.ALL ||
                                                 (SelectedTags.Any() && TagFilterType != TagFilterType.ALL);

        public override void Clear()
        {
            this.FilterText = null;
            this.SourceType = AnalyticsDataSourceFilterType.ALL;
            this.ClearTagsDetails();
        }

        /// <summary>
        /// A null or empty SelectedTags is left untouched. The collection is emptied in place
        /// rather than replaced, so anything bound to it keeps the same instance.
        /// </summary>
        public void ClearTagsDetails()
        {
            TagFilterType = TagFilterType.ALL;
            if (SelectedTags?.Any() == true)
                SelectedTags.Clear();
        }
    }
}
