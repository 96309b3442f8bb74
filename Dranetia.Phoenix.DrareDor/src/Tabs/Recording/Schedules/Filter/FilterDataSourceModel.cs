using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Dranetia.Serenity.Interfaces;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter
{
    /// <summary>
    /// FilterDataSourceModel stores the filter info from the filter device panel
    /// </summary>
    public class FilterDataSourceModel : FilterBaseModel
    {
        private Regex _regExp;
        private DataSourceType _sourceType = DataSourceType.None;
        private TagFilterType _tagFilterType = TagFilterType.ALL;
        private ObservableCollection<object> _selectedTags = new ObservableCollection<object>();

        /// <summary>
        /// An empty Device Filter.
        /// </summary>
        public FilterDataSourceModel()
        {
        }

        /// <summary>
        /// Gets or sets the device type used by the filter.
        /// </summary>
        /// <value>The type of the device.</value>
        public DataSourceType SourceType
        {
            get => _sourceType;
            set => Set(ref _sourceType, value);
        }

        /// <summary>
        /// Gets or sets the tag filter type used by the filter.
        /// </summary>
        /// <value>The type of the tag.</value>
        public TagFilterType TagFilterType
        {
            get => _tagFilterType;
            set => Set(ref _tagFilterType, value);
        }

        /// <summary>
        /// Gets or sets the regular expression used by the filter.
        /// </summary>
        /// <value>The regular expression.</value>
        public Regex RegExp
        {
            get => _regExp;
            // Unlike the other properties this setter raises no change notification, so bindings
            // on RegExp do not refresh.
            set => _regExp = value;
        }

        /// <summary>
        /// Gets or sets the selected tags.
        /// </summary>
        /// <value>The selected tags.</value>
        public ObservableCollection<object> SelectedTags
        {
            get => _selectedTags;
            internal set => Set(ref _selectedTags, value);
        }

        /// <summary>
        /// Returns true if this filter has anything set in it.
        /// </summary>
        /// <value><c>true</c> if this instance is filter enabled; otherwise, <c>false</c>.</value>
        public override bool IsFilterEnabled
        {
            get
            {
                // Tags only count when at least one is selected and the mode is not NONE, so a tag
                // list with NONE leaves the filter off.
                return FilterText.HasValue() || (SourceType != DataSourceType.None) || ((SelectedTags.Any()) && (TagFilterType != TagFilterType.NONE));
            }
        }

        /// <summary>
        /// Clear all the filter parameters.
        /// </summary>
        public override void Clear()
        {
            FilterText = null;
            SourceType = DataSourceType.None;
            ClearTagsDetails();
        }

        /// <summary>
        /// Clear the tags in filter.
        /// </summary>
        public void ClearTagsDetails()
        {
            // The mode resets to ALL, not NONE, so a fresh tag selection filters at once.
            TagFilterType = TagFilterType.ALL;
            // The null check allows SelectedTags set to null through the internal setter; Clear
            // only runs when there is something to remove.
            if (SelectedTags?.Any() == true)
            {
                SelectedTags.Clear();
            }
        }
    }
}
