/*
 * Supplies the map editor's side panels with the available data sources, drawings and other
 * devices (access points and alarm inputs), each held in an observable collection seen through a
 * filtered default collection view. The constructor starts four page-by-page loads without
 * awaiting them, so the collections fill as pages arrive. Resources already placed as markers are
 * kept in a shared id set that the data source and other-device filters hide. MarkerAddedToMap and
 * MarkerDeletedFromMap change that set, and callers then call RefreshDataSourcesView or
 * RefreshAccessPointsView, because changing the set does not re-run the filters on items already
 * shown. Changing a filter text refreshes its own view.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Messages;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Model;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    /// <summary>
    /// This ViewModel loads and filters data sources, drawings and access points
    /// </summary>
    public class EditMapViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _client;
        private readonly MapModel _mapModel;
        private string _filterDataSourcesText;
        private string _filterDrawingsText;
        private string _filterOtherDevicesText;
        /// <summary>
        /// Ids of resources already on the map, filled by the page callbacks and by marker add and
        /// delete, and read by the data source and other-device filters; drawings are never checked
        /// against it.
        /// </summary>
        private readonly ConcurrentHashSet<string> _alreadyAddedResourceIds;

        public EditMapViewModel(ISerenityClientService client, ICommand closeEditCommand, MapModel mapModel)
        {
            _mapModel = mapModel;
            _client = client;

            _alreadyAddedResourceIds = new ConcurrentHashSet<string>();
            AvailableDataSources = new System.Collections.ObjectModel.ObservableCollection<DrareDorDataSourceModel>();
            // GetDefaultView returns the view that WPF binds for this collection, so the Filter
            // attached here applies to the list the panel shows.
            DataSourcesView = CollectionViewSource.GetDefaultView(AvailableDataSources);
            DataSourcesView.Filter += FilterDataSource;

            AvailableDrawings = new System.Collections.ObjectModel.ObservableCollection<DrareDorDrawingModel>();
            DrawingsView = CollectionViewSource.GetDefaultView(AvailableDrawings);
            DrawingsView.Filter += FilterDrawing;

            AvailableOtherDevices = new System.Collections.ObjectModel.ObservableCollection<IOtherMapDevice>();
            AccessPointsView = CollectionViewSource.GetDefaultView(AvailableOtherDevices);
            AccessPointsView.Filter += FilterOtherDevices;

            CloseEditCommand = closeEditCommand;

            // Get resources which have been added to the map already so that we can
            // support filtering them out of the data source and access points list
            var existingMarkerResourceIds = _mapModel.GetExistingMarkers().Select(m => m.ResourceInfo.ResourceId).ToList();

            // Load available data sources
            LoadDataSources(existingMarkerResourceIds).RunAsync();

            // Load available drawings
            LoadDrawings().RunAsync();

            // Load available access points
            LoadAccessPoints(existingMarkerResourceIds).RunAsync();

            // Load available alarm inputs
            LoadAlarmInputs(existingMarkerResourceIds).RunAsync();
        }

        public System.Collections.ObjectModel.ObservableCollection<DrareDorDataSourceModel> AvailableDataSources { get; }

        public System.Collections.ObjectModel.ObservableCollection<DrareDorDrawingModel> AvailableDrawings { get; }

        public System.Collections.ObjectModel.ObservableCollection<IOtherMapDevice> AvailableOtherDevices { get; }

        public ICommand CloseEditCommand { get; }

        public ICollectionView DataSourcesView { get; }

        public ICollectionView DrawingsView { get; }

        public ICollectionView AccessPointsView { get; }

        public bool ShowReplaceDrawingButton => _mapModel.CanChangeDrawing;

        public string FilterDataSourcesText
        {
            get
            {
                return _filterDataSourcesText;
            }

            set
            {
                // Refresh re-runs FilterDataSource over every item, so the list follows the new
                // text at once.
                if (Set(ref _filterDataSourcesText, value))
                {
                    DataSourcesView.Refresh();
                }
            }
        }

        public string FilterDrawingsText
        {
            get
            {
                return _filterDrawingsText;
            }

            set
            {
                if (Set(ref _filterDrawingsText, value))
                {
                    DrawingsView.Refresh();
                }
            }
        }

        public string FilterAccessPointsText
        {
            get
            {
                return _filterOtherDevicesText;
            }

            set
            {
                if (Set(ref _filterOtherDevicesText, value))
                {
                    AccessPointsView.Refresh();
                }
            }
        }

        private async Task LoadDataSources(List<string> existingMarkerResourceIds)
        {
            // Only video data sources are requested, and each arriving page is handed to
            // AddDataSourcePage together with the marker ids captured at construction.
            await _client.GetDataSources(default(CancellationToken), null, p => AddDataSourcePage(p, existingMarkerResourceIds), false, false, Dranetia.Serenity.Interfaces.DataSourceType.Video);
        }

        private async Task LoadDrawings()
        {
            // Drawing pages skip the already-added check, because FilterDrawing looks only at the
            // text.
            await _client.GetAllDrawings(AddDrawingPage);
        }

        private async Task LoadAccessPoints(List<string> existingMarkerResourceIds)
        {
            await _client.GetAccessPoints(pageCallback: p => AddAccessPointPage(p, existingMarkerResourceIds));
        }

        private async Task LoadAlarmInputs(List<string> existingMarkerResourceIds)
        {
            await _client.GetAlarmInputs(pageCallback: p => AddAlarmInputsPage(p, existingMarkerResourceIds));
        }

        /// <summary>
        /// Every item is added, even one already on the map; such ids go into the shared set so
        /// FilterDataSource hides them. Keeping the item in the list lets MarkerDeletedFromMap find
        /// it and show it again later.
        /// </summary>
        private void AddDataSourcePage(IList<DrareDorDataSourceModel> page, IList<string> existingMarkerResourceIds)
        {
            foreach (var dataSource in page)
            {
                if (existingMarkerResourceIds.Contains(dataSource.ID))
                {
                    _alreadyAddedResourceIds.TryAdd(dataSource.ID);
                }

                AvailableDataSources.Add(dataSource);
            }
        }

        private void AddDrawingPage(IList<DrareDorDrawingModel> page)
        {
            foreach (var drawing in page)
            {
                AvailableDrawings.Add(drawing);
            }
        }

        private void AddAccessPointPage(IList<DrareDorAccessPointModel> page, IList<string> existingMarkerResourceIds)
        {
            foreach (var accessPoint in page)
            {
                if (existingMarkerResourceIds.Contains(accessPoint.ID))
                {
                    _alreadyAddedResourceIds.TryAdd(accessPoint.ID);
                }

                AvailableOtherDevices.Add(accessPoint);
            }
        }

        /// <summary>
        /// Alarm inputs share AvailableOtherDevices with access points, so one view and one filter
        /// text cover both.
        /// </summary>
        private void AddAlarmInputsPage(IList<DrareDorAlarmInputModel> page, List<string> existingMarkerResourceIds)
        {
            foreach (var dataSource in page)
            {
                if (existingMarkerResourceIds.Contains(dataSource.ID))
                {
                    _alreadyAddedResourceIds.TryAdd(dataSource.ID);
                }

                AvailableOtherDevices.Add(dataSource);
            }
        }

        /// <summary>
        /// Items already on the map are hidden even when they match the text, and blank text shows
        /// all the rest. Name matching trims the text and ignores case, but the number test uses
        /// the untrimmed text with an ordinal Contains, so " 12" matches the name "Cam 12" but not
        /// the number 12; a null Number never matches.
        /// </summary>
        private bool FilterDataSource(object sourceObj)
        {
            if (!(sourceObj is DrareDorDataSourceModel source))
            {
                return false;
            }

            if (_alreadyAddedResourceIds.Contains(source.ID))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(_filterDataSourcesText))
            {
                return true;
            }

            return source.DisplayName.IndexOf(_filterDataSourcesText.Trim(), System.StringComparison.CurrentCultureIgnoreCase) != -1 ||
                source.Number?.ToString().Contains(_filterDataSourcesText) == true;
        }

        /// <summary>
        /// Blank text returns true before the null check, so then every entry passes, null
        /// included; otherwise a null entry is hidden and the name must contain the trimmed text,
        /// ignoring case.
        /// </summary>
        private bool FilterDrawing(object sourceObj)
        {
            if (string.IsNullOrWhiteSpace(_filterDrawingsText))
            {
                return true;
            }

            if (sourceObj == null)
            {
                return false;
            }

            return ((DrareDorDrawingModel)sourceObj).Name.IndexOf(_filterDrawingsText.Trim(), System.StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        /// <summary>
        /// Follows FilterDataSource without the number test: null and already-added devices are
        /// hidden, blank text shows the rest, and otherwise Name must contain the trimmed text,
        /// ignoring case.
        /// </summary>
        private bool FilterOtherDevices(object sourceObj)
        {
            if (sourceObj == null)
            {
                return false;
            }

            var access = (IOtherMapDevice)sourceObj;
            if (_alreadyAddedResourceIds.Contains(access.Id))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(_filterOtherDevicesText))
            {
                return true;
            }

            return access.Name.IndexOf(_filterOtherDevicesText.Trim(), System.StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        /// <summary>
        /// Records a newly placed marker's resource as added so that the filters hide it. For
        /// AlarmInput and AccessPoint markers the result is true whether or not the device is in
        /// the list. A DataSource marker gives true only when the data source is found, and any
        /// other marker type gives false and changes nothing.
        /// </summary>
        internal bool MarkerAddedToMap(ResourceInfo info)
        {
            if (info.MarkerType == "AlarmInput"
                || info.MarkerType == "AccessPoint")
            {
                var availableAccessPoint = AvailableOtherDevices.FirstOrDefault(o => o.Id == info.ResourceId);
                if (availableAccessPoint != null)
                {
                    _alreadyAddedResourceIds.TryAdd(availableAccessPoint.Id);
                    return true;
                }
                return true;
            }
            else  if (info.MarkerType == "DataSource")
            {
                // The static string.Equals tolerates a null ID on either side.
                var availableDataSource = AvailableDataSources.FirstOrDefault(d => string.Equals(d.ID, info.ResourceId));
                if (availableDataSource != null)
                {
                    _alreadyAddedResourceIds.TryAdd(availableDataSource.ID);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Undoes MarkerAddedToMap, so the resource shows again once the view is refreshed. It
        /// returns whatever TryRemove reports for that id, and false when the marker type is not
        /// handled or the resource is not in the list.
        /// </summary>
        internal bool MarkerDeletedFromMap(ResourceInfo info)
        {
            if (info.MarkerType == "AccessPoint"
                || info.MarkerType == "AlarmInput")
            {
                var availableAccessPoint = AvailableOtherDevices.FirstOrDefault(d => d.Id.Equals(info.ResourceId));
                if (availableAccessPoint != null)
                {
                    return _alreadyAddedResourceIds.TryRemove(availableAccessPoint.Id);
                }
            }
            else if (info.MarkerType == "DataSource")
            {
                var availableDataSource = AvailableDataSources.FirstOrDefault(d => string.Equals(d.ID, info.ResourceId));
                if (availableDataSource != null)
                {
                    return _alreadyAddedResourceIds.TryRemove(availableDataSource.ID);
                }
            }
            return false;
        }

        /// <summary>
        /// Called after a marker is added or deleted, since changing the id set alone does not
        /// re-filter items already in the view.
        /// </summary>
        internal void RefreshDataSourcesView()
        {
            DataSourcesView.Refresh();
        }

        internal void RefreshAccessPointsView()
        {
            AccessPointsView.Refresh();
        }
    }
}
