/*
 * Supplies the resources that can be dropped onto a map: data sources, drawings, and a combined
 * list of access points and alarm inputs. Each list is exposed through its default collection view
 * with a filter. A shared set of ids for resources already placed on the map hides those entries
 * from every view, and per-list text filters narrow them further by name. LoadSources fills the
 * lists page by page from the client service. The map side reports marker additions, deletions and
 * clears so the id set and views stay in step.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using System.Threading;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;


namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class MarkerSources : NotifyPropertyChangedBase
    {
        private readonly ISerenityClientService _client;
        /// <summary>
        /// Holds the ids of resources that already have a marker on the current map; all three
        /// filters read it.
        /// </summary>
        private readonly ConcurrentHashSet<string> _alreadyAddedResourceIds;

        private string _filterDataSourcesText;
        private string _filterMapsText;
        private string _filterOtherDevicesText;

        public MarkerSources(ISerenityClientService client) 
        {
            _client = client;
            _alreadyAddedResourceIds = new ConcurrentHashSet<string>();

            AvailableDataSources = new ObservableCollection<DrareDorDataSourceModel>();
            // GetDefaultView returns the same view for the same collection, so this filter applies
            // wherever the collection is bound through its default view.
            DataSourcesView = CollectionViewSource.GetDefaultView(AvailableDataSources);
            DataSourcesView.Filter = FilterDataSource;

            AvailableDrawings = new ObservableCollection<MapDrawingModel>();
            MapsView = CollectionViewSource.GetDefaultView(AvailableDrawings);
            MapsView.Filter = FilterMap;

            AvailableOtherDevices = new ObservableCollection<IMapResource>();
            AccessPointsView = CollectionViewSource.GetDefaultView(AvailableOtherDevices);
            AccessPointsView.Filter = this.FilterOtherDevices;
        }

        public ObservableCollection<DrareDorDataSourceModel> AvailableDataSources { get; }
        public ObservableCollection<MapDrawingModel> AvailableDrawings { get; }
        public ObservableCollection<IMapResource> AvailableOtherDevices { get; }

        public ICollectionView DataSourcesView { get; }
        public ICollectionView MapsView { get;}
        public ICollectionView AccessPointsView { get; }

        public string FilterDataSourcesText
        {
            get => _filterDataSourcesText;
            set
            {
                // Refresh happens only when the text actually changes, since Set returns false for
                // an equal value.
                if (Set(ref _filterDataSourcesText, value))
                {
                    DataSourcesView.Refresh();
                }
            }
        }

        public string FilterMapsText
        {
            get => _filterMapsText;
            set
            {
                if (Set(ref _filterMapsText, value))
                {
                    MapsView.Refresh();
                }
            }
        }

        public string FilterOtherDevicesText
        {
            get => _filterOtherDevicesText;
            set
            {
                if (Set(ref _filterOtherDevicesText, value))
                {
                    AccessPointsView.Refresh();
                }
            }
        }

        /// <summary>
        /// All three loads start before any is awaited, so they run concurrently. Cancellation is
        /// checked once up front and passed only to the data source load.
        /// </summary>
        public async Task LoadSources(CancellationToken cancelToken = default)
        {
            cancelToken.ThrowIfCancellationRequested();
            var tasks = new List<Task>
            {
                LoadDataSources(cancelToken),
                LoadAccessPoints(),
                LoadAlarmInputs()
            };
            await Task.WhenAll(tasks);

        }

        /// <summary>
        /// Clears filters.  This should be called after the maps list is cleared because the lists
        /// will still contain data source models and the filter will filter all of those out.
        /// </summary>
        public void ClearFilters()
        {
            _alreadyAddedResourceIds.Clear();
        }

        private async Task LoadDataSources(CancellationToken cancelToken)
        {
            // Only camera data sources are requested; each page arrives through AddDataSourcePage.
            await _client.GetDataSources(cancelToken, null, AddDataSourcePage,
                false, false, Dranetia.Serenity.Interfaces.DataSourceType.Camera);
        }

        private async Task LoadAccessPoints()
        {
            await _client.GetAccessPoints(AddAccessPointPage);
        }

        private async Task LoadAlarmInputs()
        {
            await _client.GetAlarmInputs(AddAlarmInputsPage);
        }



        private void AddDataSourcePage(IList<DrareDorDataSourceModel> page)
        {
            foreach (var dataSource in page)
            {
                AvailableDataSources.Add(dataSource);
            }
        }

        /// <summary>
        /// Access points and alarm inputs share AvailableOtherDevices, which is why their filter
        /// works on IMapResource.
        /// </summary>
        private void AddAccessPointPage(IList<DrareDorAccessPointModel> page)
        {
            foreach (var accessPoint in page)
            {
                AvailableOtherDevices.Add(accessPoint);
            }
        }

        private void AddAlarmInputsPage(IList<DrareDorAlarmInputModel> page)
        {
            foreach (var alarmInput in page)
            {
                AvailableOtherDevices.Add(alarmInput);
            }
        }

        /// <summary>
        /// Checks run in order: non–data-source objects are hidden, then already-placed resources,
        /// then blank text shows everything left, and otherwise the name or the number must match.
        /// </summary>
        private bool FilterDataSource(object sourceObj)
        {
            var source = sourceObj as DrareDorDataSourceModel;
            if (source == null)
            {
                return false;
            }
            if (_alreadyAddedResourceIds.Contains(source.ID))
                return false;

            if (string.IsNullOrWhiteSpace(_filterDataSourcesText))
                return true;

            // The name match ignores case; the number is a plain substring test. Example: trimmed
            // filter "12" does not match name "Lobby", but number 3120 becomes "3120", which
            // contains "12", so the source is shown.
            if (source.DisplayName.IndexOf(_filterDataSourcesText.Trim(),
                System.StringComparison.CurrentCultureIgnoreCase) == -1)
            {
                if (!source.Number.HasValue)
                    return false;
                return source.Number.Value.ToString().Contains(_filterDataSourcesText.Trim());
            }
                

            return true;
        }

        private bool FilterMap(object sourceObj)
        {
            var source = sourceObj as MapDrawingModel;
            if (source == null)
            {
                return false;
            }

            if(_alreadyAddedResourceIds.Contains(source.ID))
                return false;

            if (string.IsNullOrWhiteSpace(FilterMapsText))
                return true;

            return source.Name.IndexOf(FilterMapsText.Trim(),
                System.StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        private bool FilterOtherDevices(object sourceObj)
        {
            if (sourceObj == null)
                return false;
            var source = sourceObj as IMapResource;
            if (source == null)
            {
                return false;
            }

            if (_alreadyAddedResourceIds.Contains(source.Id))
                return false;

            if (string.IsNullOrWhiteSpace(FilterOtherDevicesText))
                return true;

            return source.Name.IndexOf(FilterOtherDevicesText.Trim(),
                                       System.StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        internal void MarkerAddedToMap(RelatedResourceModel info, bool isLoadingMap)
        {
            if (info == null)
                return;

            // Recorded even during map load, so entries that are already placed stay hidden once
            // the views refresh.
            _alreadyAddedResourceIds.TryAdd(info.Id);
            // While a map is loading, views are not refreshed per marker; they update on the next
            // refresh call.
            if (!isLoadingMap)
            {
                RefreshViewsOnAddOrRemove(info);
            }
        }

        private void RefreshViewsOnAddOrRemove(RelatedResourceModel info)
        {
            // Device refreshes data sources and Drawing refreshes maps; every other resource type
            // refreshes the shared access-point and alarm-input view.
            switch (info.ResourceType)
            {
                case MapResourceType.Device:
                    RefreshDataSourcesView();
                    break;
                case MapResourceType.Drawing:
                    RefreshMapsView();
                    break;
                default:
                    RefreshAccessPointsView();
                    break;
            }
        }

        internal void MarkerDeletedFromMap(RelatedResourceModel info)
        {
            if (info == null)
                return;

            // Removing the id lets the resource appear again once its view refreshes.
            _alreadyAddedResourceIds.TryRemove(info.Id);
            RefreshViewsOnAddOrRemove(info);
        }

        internal void MarkersClearedFromMap()
        {
            // Every view is refreshed, since the cleared markers could have been of any resource
            // type.
            _alreadyAddedResourceIds.Clear();
            RefreshAccessPointsView();
            RefreshDataSourcesView();
            RefreshMapsView();
        }

        internal void RefreshDataSourcesView()
        {
            DataSourcesView.Refresh();
        }

        internal void RefreshAccessPointsView()
        {
            AccessPointsView.Refresh();
        }

        internal void RefreshMapsView()
        {
            MapsView.Refresh();
        }

        public void Clear()
        {
            AvailableDrawings.Clear();
            AvailableDataSources.Clear();
            AvailableOtherDevices.Clear();
            // Views are refreshed after clearing so they show the empty lists and keep no stale
            // exclusions.
            _alreadyAddedResourceIds.Clear();
            RefreshAccessPointsView();
            RefreshDataSourcesView();
            RefreshMapsView();
        }
    }
}
