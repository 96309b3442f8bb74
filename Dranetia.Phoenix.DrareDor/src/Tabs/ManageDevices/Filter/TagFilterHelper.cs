/*
 * Turns a tag selection into a list of resource IDs from the client service. Predicates then pass
 * the devices or data sources whose ID is in that list, and pass everything while no filter is
 * active. A static helper also groups tags by name for the tag picker, and
 * FilterDeviceViewModel.LoadFilterInfo uses it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public class TagFilterHelper : SeObservableObject
    {
        private readonly IClientService _clientService;

        private bool _isFilterEnabled;

        public TagFilterHelper(IClientService clientService)
        {
            _clientService = clientService;
        }

        private IList<string> _datasourceIDList;

        /// <summary>
        /// The filter is active only when the service supports tag filtering and at least one tag
        /// is selected. In every other case the ID list is dropped and every item passes. Each
        /// selected object must be an ITagModel, or Cast throws while the list is built.
        /// </summary>
        public async Task Refresh(IList<object> selectedTags, bool filterByDataSource)
        {
            if (_clientService.TagFilteringSupported)
            {
                if ((selectedTags?.Count ?? 0) > 0)
                {
                    // Assigns the backing field directly, so only IsFilterEnabled raises a change
                    // notification.
                    _datasourceIDList = await _clientService.GetResourceIDsByTagAsync(selectedTags.Cast<ITagModel>().ToList());
                    IsFilterEnabled = true;
                }
                else
                {
                    _datasourceIDList = null;
                    IsFilterEnabled = false;
                }
            }
            else
            {
                _datasourceIDList = null;
                IsFilterEnabled = false;
            }
        }

        public IList<string> IDList
        {
            get { return _datasourceIDList; }
            private set { Set(ref _datasourceIDList, value); }
        }

        public bool IsFilterEnabled
        {
            get { return _isFilterEnabled; }
            private set { Set(ref _isFilterEnabled, value); }
        }

        public bool FilterDevicePredicate(DrareDorDeviceModel deviceDetails)
        {
            // With the filter on, a device without a SiteDeviceId never passes.
            return !IsFilterEnabled ||
                   (!string.IsNullOrEmpty(deviceDetails.SiteDeviceId) && IDList.Contains(deviceDetails.SiteDeviceId));
        }

        public bool FilterDevicePredicate(DrareDorDataSourceModel dataSourceDetails)
        {
            // Unlike the device overload, the data source ID is not checked for null or empty
            // before the lookup.
            return !IsFilterEnabled || IDList.Contains(dataSourceDetails.DataSourceID);
        }

        /// <summary>
        /// This method takes a list of tags (each tag has a name and value),
        /// and collapses all tags with the same name into the same CollapsedTagsModel.
        /// </summary>
        public static IList<CollapsedTagsModel> CollapseTags(IList<TagModel> tags)
        {
            var collapsedTagsDictionary = new Dictionary<string, CollapsedTagsModel>();

            if (tags != null)
            {
                foreach (var tag in tags)
                {
                    // Grouping uses the dictionary's default ordinal, case-sensitive string
                    // comparison, so "Zone" and "zone" form separate groups. A null Name makes the
                    // lookup throw ArgumentNullException.
                    if (collapsedTagsDictionary.TryGetValue(tag.Name, out var matchingTagList))
                    {
                        // This tag is already in dictionary.
                        // Add it to the existing expanding list.
                        matchingTagList.Tags.Add(tag);
                    }
                    else
                    {
                        // This tag name is new.
                        // Create a new CollapsedTagsModel based on this tag, and save it in the dictionary.
                        var newCollapsedTags = new CollapsedTagsModel();
                        newCollapsedTags.Tags.Add(tag);
                        collapsedTagsDictionary.Add(tag.Name, newCollapsedTags);
                    }
                }
            }

            // Example: (Zone,A), (Floor,1), (Zone,B) gives two groups, and the Zone group holds A
            // then B in input order. The groups are then sorted by their Name.
            return collapsedTagsDictionary.Values.ToList().OrderBy(t => t.Name).ToList();
        }
    }
}
