/*
 * Lets the user choose which event source a rule trigger listens to: any source, one specific
 * source, or any source carrying a chosen tag. SetRuleTrigger must run before LoadedCommand,
 * because loading reads the stored trigger to fetch its situation. Loading then picks a master
 * list and a matching filter predicate for the situation's service type, and wraps that list in a
 * view whose Filter calls the predicate. Changes in FilterSourceInfo refresh that view: property
 * changes go through a delayer, while tag changes first fetch the matching resource IDs. Saving
 * writes the source type and at most one resource reference back to the trigger and closes the
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

using DataStorageType = Dranetia.Serenity.Interfaces.DataStorageType;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
	/// <summary>
	/// View model for <see cref="EventSourceSelectionWindow"/>
	/// </summary>
	internal class EventSourceSelectionWindowViewModel : CommonViewModelBase
	{
		/// <summary>
		/// Resource IDs that match the currently selected filter tags. SelectedTagsChanged fills
		/// this list, and FilterForDataSource and FilterForDevice read it.
		/// </summary>
		private readonly List<string> _tagFilterIds = new List<string>();
		private readonly ISerenityClientService _serenityClient;
		private readonly ISchedulerFactory _schedulerFactory;
		/// <summary>
		/// Used only by RefreshCollectionViews, so that its refresh work runs through a 333 ms
		/// delayer from the scheduler factory.
		/// </summary>
		private readonly IActionDelayer _refreshCollectionViewShortDelayer;
		private readonly ISiteListManager _siteListManager;
		private readonly IDeviceListManager _deviceListManager;

		private IList<CollapsedTagsModel> _availableTags;
		private CollapsedTagsModel _selectedTag;
		private EventSourceType _sourceType;
		private ServiceType _serviceType;
		private PropertyObserver<FilterSourcesViewModel> _filterBaseModelPropertyObserver;
		/// <summary>
		/// View over the master list chosen during load; it is also exposed as SourcesView. Its
		/// CollectionChanged handler keeps TotalNumberOfSources current, and Cleanup removes that
		/// handler.
		/// </summary>
		private ListCollectionView _availableSources;
		private CollectionView _sourcesView;
		private ISourceTag _selectedSource;
		private int _totalNumberOfSources;
		private bool _showSourcePropertyColumn;
		private RuleTriggerModel _ruleTrigger;
		private ISerSituation _situation;
		/// <summary>
		/// Device types allowed by the situation, or null when the situation lists none. When it is
		/// null, FilterForDevice and DeviceTypeListFilter accept every type.
		/// </summary>
		private HashSet<DeviceType> _situationDeviceTypeFilters;
		private bool _isLoadingSources;
		/// <summary>
		/// When true, save becomes possible as soon as the selection is valid, without comparing it
		/// to the trigger's existing values.
		/// </summary>
		private bool _creatingNewTrigger;
		private bool _isLoaded;
		private bool _showAnyTaggedOption;
		/// <summary>
		/// System id of the site selected at load time, or an empty string if none is selected.
		/// Every filter except FilterForMonitor rejects sources whose SiteId differs from it.
		/// </summary>
		private string _siteId;

		public EventSourceSelectionWindowViewModel(ISerenityClientService serenityClient, ISchedulerFactory schedulerFactory,
			ISiteListManager siteListManager, IDeviceListManager deviceListManager)
		{
			_serenityClient = serenityClient;
			_schedulerFactory = schedulerFactory;
			_refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
			_siteListManager = siteListManager;
      _deviceListManager = deviceListManager;

      // Tag filtering starts off; only the DataSource branch of the load turns it on.
      FilterSourceInfo = new FilterSourcesViewModel(null, serenityClient) {EnableTagFiltering = false};

			LoadedCommand = new AsyncDelegateCommand(ExecuteLoadCommand);
			SaveCommand = new RelayCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand);
		}


		#region Public Properties

		/// <summary>
		/// Wait to run load command until loaded.
		/// </summary>
		public IAsyncCommand LoadedCommand { get; private set; }

		public ICommand SaveCommand { get; private set; }

		public RuleTriggerModel TriggerModel { get; set; }

		public IList<CollapsedTagsModel> AvailableTags
		{
			get { return _availableTags; }
			private set { Set(ref _availableTags, value); }
		}

		public CollapsedTagsModel SelectedTag
		{
			get { return _selectedTag; }
			set { Set(ref _selectedTag, value); }
		}

		public EventSourceType SourceType
		{
			get { return _sourceType; }
			set
			{
				if (Set(ref _sourceType, value))
				{
					// ShowTagSelectorBox depends on SourceType, so bindings to it must be told it
					// changed.
					NotifyPropertyChanged(nameof(ShowTagSelectorBox));
				}
			}
		}

		public ServiceType ServiceType
		{
			get
			{
				return _serviceType;
			}
			set
			{
				Set(ref _serviceType, value);
			}
		}

		public FilterSourcesViewModel FilterSourceInfo { get; }

		public CollectionView SourcesView
		{
			get { return _sourcesView; }
			set { Set(ref _sourcesView, value); }
		}

		public int TotalNumberOfSources
		{
			get { return _totalNumberOfSources; }
			private set { Set(ref _totalNumberOfSources, value); }
		}

		public bool ShowSourcePropertyColumn
		{
			get { return _showSourcePropertyColumn; }
			set { Set(ref _showSourcePropertyColumn, value); }
		}

		public ISourceTag SelectedSource
		{
			get { return _selectedSource; }
			set { Set(ref _selectedSource, value); }
		}

		public bool IsLoadingSources
		{
			get { return _isLoadingSources; }
			set { Set(ref _isLoadingSources, value); }
		}

		/// <summary>
		/// Per-service-type predicate assigned during load. OnFilter treats a null predicate as
		/// "show everything".
		/// </summary>
		public Func<ISourceTag, bool> FilterSourceViewAction { get; set; }

		/// <summary>
		/// Rule name to display in dialog title
		/// </summary>
		public string RuleName { get; set; }

		public bool IsLoaded
		{
			get { return _isLoaded; }
			set { Set(ref _isLoaded, value); }
		}

		/// <summary>
		/// Both SourceType and ShowSelectTagOption raise a change for this property, because it
		/// combines the two.
		/// </summary>
		public bool ShowTagSelectorBox => ShowSelectTagOption && SourceType == EventSourceType.AnyTagged;

		public bool ShowSelectTagOption
		{
			get { return _showAnyTaggedOption; }
			set
			{
				if (Set(ref _showAnyTaggedOption, value))
				{
					NotifyPropertyChanged(nameof(ShowTagSelectorBox));
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Reads _ruleTrigger without a null check, so SetRuleTrigger has to come first. The
		/// finally block sets IsLoaded to true on every exit, including the early return and thrown
		/// exceptions.
		/// </summary>
		private async Task ExecuteLoadCommand()
		{
			IsLoaded = false;

			try
			{
				await FilterSourceInfo.LoadFilterInfo();
				AvailableTags = FilterSourceInfo.AvailableTags;

				SetupPropertyObservers();

				_situation = await _serenityClient.GetSituationByTypeAsync(_ruleTrigger.SituationType, null, false);
				// No matching situation means no source list is built, and SourcesView stays
				// unassigned.
				if (_situation == null) { return; }

				// The null-conditional leaves the set null when the situation has no device types,
				// which the device filters read as "no restriction".
				_situationDeviceTypeFilters =  _situation.SourceDeviceTypes?
					.Select(type => DrareDorDeviceModel.GetDeviceType(type)).ToSet();

				ServiceType = _situation.ServiceType;
				// Only DataSource situations keep the tag option and show the source property
				// column.
				if (ServiceType != ServiceType.DataSource)
				{
					ShowSelectTagOption = false;
				}
				ShowSourcePropertyColumn = ServiceType.Equals(ServiceType.DataSource);
				
				_siteId = _siteListManager.SelectedSite?.SystemId ?? "";

				// Each branch sets four things: the backing list, the enum type used by the type
				// filter, its default value and the predicate. Device and unrecognised service
				// types both use the full device list, and they also restrict the type drop-down
				// through DeviceTypeListFilter.
				switch (_situation?.ServiceType)
				{
					case ServiceType.Input:
						// Input and RelayOutput share DeviceIOsMasterList. Their predicates tell
						// the two apart by model type: DrareDorAlarmInputModel versus
						// DrareDorRelayOutputModel.
						_availableSources = new ListCollectionView(_deviceListManager.DeviceIOsMasterList);
						FilterSourceInfo.SourceType = typeof(AlarmInputType);
						FilterSourceInfo.DefaultSourceTypeValue = AlarmInputType.AuxiliaryIO;
						FilterSourceViewAction = FilterForAlarmInput;
						break;
					case ServiceType.DataSource:
						_availableSources = new ListCollectionView(_deviceListManager.DataSourcesMasterList);
						FilterSourceInfo.EnableTagFiltering = true;
						FilterSourceInfo.SourceType = typeof(DataSourceType);
						FilterSourceInfo.DefaultSourceTypeValue = DataSourceType.Data;
						FilterSourceViewAction = FilterForDataSource;
						break;
					case ServiceType.DataStorage:
						// Data storages come from the service, not from the device manager.
						// LoadAvailableDataStorages also sets the count, because
						// SetTotalNumberOfSources skips this type.
						var dataStorageMasterList = new List<DrareDorDataStorageModel>();
						_availableSources = new ListCollectionView(dataStorageMasterList);
						await LoadAvailableDataStorages(dataStorageMasterList);
						FilterSourceInfo.SourceType = typeof(DataStorageType);
						FilterSourceInfo.DefaultSourceTypeValue = DataStorageType.UnitedNetwork;
						FilterSourceInfo.EnableTagFiltering = false;
						FilterSourceViewAction = FilterForDataStorage;
						break;
					case ServiceType.Monitor:
						// Monitors are fetched the same way as data storages, and
						// LoadAvailableMonitors sets their count.
						var monitorMasterList = new List<DrareDorMonitorModel>();
						_availableSources = new ListCollectionView(monitorMasterList);
						await LoadAvailableMonitors(monitorMasterList);
						FilterSourceInfo.SourceType = typeof(MonitorType);
						FilterSourceInfo.DefaultSourceTypeValue = MonitorType.Monitor;
						FilterSourceViewAction = FilterForMonitor;
						break;
					case ServiceType.RelayOutput:
						_availableSources = new ListCollectionView(_deviceListManager.DeviceIOsMasterList);
						FilterSourceInfo.SourceType = typeof(RelayOutputType);
						FilterSourceInfo.DefaultSourceTypeValue = RelayOutputType.AuxiliaryIO;
						FilterSourceViewAction = FilterForRelayOutput;
						break;
					case ServiceType.AccessPoint:
						_availableSources = new ListCollectionView(_deviceListManager.AccessPointMasterList);
						FilterSourceInfo.SourceType = typeof(AccessPointType);
						FilterSourceInfo.DefaultSourceTypeValue = AccessPointType.Unknown;
						FilterSourceViewAction = FilterForAccessPoint;
						break;
					case ServiceType.Device:
					default:
            _availableSources = new ListCollectionView(_deviceListManager.MasterList);
						FilterSourceInfo.SourceTypeListFilter = DeviceTypeListFilter;
						FilterSourceInfo.SourceType = typeof(DeviceType);
						FilterSourceInfo.DefaultSourceTypeValue = DeviceType.Any;
						FilterSourceViewAction = FilterForDevice;
						break;
				}

				// Every collection change recounts the sources.
				if (_availableSources != null)
				{
					((INotifyCollectionChanged)_availableSources).CollectionChanged += ColChanged_CollectionChanged;
				}

				//setup source collection
				SourcesView = _availableSources;
				SourcesView.Filter = OnFilter;

				// if the trigger is set to a specific event source, need to set the appropriate selection tag, for the dialog 
				// handle tags first
				if (SourceType == EventSourceType.AnyTagged && _ruleTrigger.ResourceRefs.Any())
				{
					SelectedTag = AvailableTags.FirstOrDefault(tag => tag.Name == _ruleTrigger.ResourceRefs[0].Name);
				}
				else if (SourceType == EventSourceType.SelectedSource && _ruleTrigger.ResourceRefs.Any())
				{
					SelectedSource = _availableSources.OfType<ISourceTag>().FirstOrDefault(s => s.SourceID == _ruleTrigger.ResourceRefs[0].Id);
				}
				
				// The SelectedSourceType observer is already registered, so if this assignment
				// changes the value, it schedules a view refresh.
				FilterSourceInfo.SelectedSourceType = FilterSourceInfo.DefaultSourceTypeValue;

				SetTotalNumberOfSources();
			}
			finally
			{
				IsLoaded = true;
			}
		}

		private void ColChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// ensure total number of sources is updated whenever the collection is updated
			SetTotalNumberOfSources();
		}

		/// <summary>
		/// Counts commissioned items in the whole master list, not the filtered view. For example,
		/// three devices with two commissioned gives 2 whatever the filter text is. AccessPoint and
		/// a missing situation match no case, so the total is left as it was.
		/// </summary>
		private void SetTotalNumberOfSources()
		{
			switch (_situation?.ServiceType)
			{
				case ServiceType.DataStorage:
				case ServiceType.Monitor:
					// Monitor count is set on load, because there currently is no grpc call to get just available monitors
					break;
				case ServiceType.Input:
					TotalNumberOfSources = _deviceListManager.DeviceIOsMasterList.OfType<DrareDorAlarmInputModel>().Count(a => a.Commissioned);
					break;
				case ServiceType.DataSource:
					TotalNumberOfSources = _deviceListManager.DataSourcesMasterList.Count(d => d.Commissioned);
					break;
				case ServiceType.Device:
					TotalNumberOfSources = _deviceListManager.MasterList.Count(d => d.Commissioned);
					break;
				case ServiceType.RelayOutput:
					TotalNumberOfSources =  _deviceListManager.DeviceIOsMasterList.OfType<DrareDorRelayOutputModel>().Count(a => a.Commissioned);
					break;
			}
		}

		/// <summary>
		/// A valid selection is required first. Then save is allowed if the trigger is new, if its
		/// source type changed, or if the chosen tag name or source ID differs from the first
		/// resource reference. For example, an existing SelectedSource trigger that points at
		/// source X gives false while X is still selected and true once another source is picked.
		/// An unchanged AnySource trigger falls through to false.
		/// </summary>
		private bool CanExecuteSaveCommand(object window)
		{
			bool selectionValid = (SourceType == EventSourceType.AnySource ||
				(SourceType == EventSourceType.SelectedSource && SelectedSource != null) ||
				(SourceType == EventSourceType.AnyTagged && SelectedTag != null));

			if (!selectionValid)
			{
				return false;
			}

			if (_creatingNewTrigger)
			{
				return true;
			}

			// ensure SourceType changes do not slip through, both are accounted for when checking for the resource ref
			if (_ruleTrigger.SourceType != SourceType)
			{
				return true;
			}

			if (SourceType == EventSourceType.AnyTagged)
			{
				if (!_ruleTrigger.ResourceRefs.Any())
				{
					return true;
				}

				return SelectedTag.Name != _ruleTrigger.ResourceRefs[0].Name;
			}

			if (SourceType == EventSourceType.SelectedSource)
			{
				if (!_ruleTrigger.ResourceRefs.Any())
				{
					return true;
				}

				return SelectedSource.SourceID != _ruleTrigger.ResourceRefs[0].Id;
			}

			//no changes
			return false;
		}

		/// <summary>
		/// Resource references are cleared first, so after saving the trigger holds at most one.
		/// AnySource leaves the list empty. DialogResult is set before Close so the caller can see
		/// that the dialog was accepted.
		/// </summary>
		private void ExecuteSaveCommand(object window)
		{
			_ruleTrigger.SourceType = SourceType;
			_ruleTrigger.ResourceRefs.Clear();
			
			if (SourceType == EventSourceType.AnyTagged)
			{
				// only one tag filter chip is allowed
				TagModel tag = SelectedTag.Tags[0];
				// Stores the ID of the first tag in the collapsed tag, under the collapsed tag's
				// name.
				_ruleTrigger.ResourceRefs.Add(new ResourceRefModel(tag.ID, "Tag", SelectedTag.Name));
			}
			else if (SourceType == EventSourceType.SelectedSource)
			{
				// want to save this as Id, Name
				var converter = new ServiceTypeToResourceRefTypeConverter();
				// The converter maps the situation's service type to the string used as the
				// reference type.
				string refType = converter.Convert(_situation.ServiceType, typeof(string), null, CultureInfo.CurrentCulture) as string;
				_ruleTrigger.ResourceRefs.Add(new ResourceRefModel(SelectedSource.SourceID, refType, SelectedSource.SourceName));
			}
			
			// The notification is raised on this view model, not on the trigger model.
			NotifyPropertyChanged("ResourceRefs");

			if (window is ICloseable closeableWindow)
			{
				closeableWindow.DialogResult = true;
				closeableWindow.Close();
			}
		}

		/// <summary>
		/// Items that are not ISourceTag always pass, so only source items are subject to the
		/// chosen predicate.
		/// </summary>
		private bool OnFilter(object item)
		{
			var source = item as ISourceTag;
			if (source == null)
			{
				return true;
			}

			return FilterSourceViewAction?.Invoke(source) ?? true;
		}

		/// <summary>
		/// A null trigger throws straight away; otherwise the dialog starts from the trigger's
		/// current source type.
		/// </summary>
		public void SetRuleTrigger(RuleTriggerModel ruleTrigger, bool creatingNewTrigger)
		{
			if (ruleTrigger == null)
			{
				throw new ArgumentNullException(nameof(ruleTrigger));
			}

			_ruleTrigger = ruleTrigger;
			SourceType = ruleTrigger.SourceType;
			_creatingNewTrigger = creatingNewTrigger;
		}

		/// <summary>
		/// Sets up the property observers to detect changes to the filter, search field, and filtered SourcesView lists
		/// </summary>
		public void SetupPropertyObservers()
		{
			// Clearing first keeps repeated calls from stacking duplicate handlers. Changes to
			// type, text and tag selection all lead to a delayed refresh. Item changes inside
			// SelectedTags go to SelectedTagsChanged, which reloads the tag IDs.
			CleanupPropertyObservers();
			_filterBaseModelPropertyObserver = new PropertyObserver<FilterSourcesViewModel>(FilterSourceInfo)
				.RegisterHandler(x => x.SelectedSourceType, x => RefreshCollectionViews())
				.RegisterHandler(x => x.FilterOrHintText, x => RefreshCollectionViews())
				.RegisterHandler(x => x.SelectedTags, x => RefreshCollectionViews());
			if (FilterSourceInfo.SelectedTags != null)
			{
				FilterSourceInfo.SelectedTags.CollectionChanged += SelectedTagsChanged;
			}
		}

		/// <summary>
		/// Remove property observer event; specifically NotifyCollectionChanged which is only in one place.
		/// </summary>
		public void CleanupPropertyObservers()
		{
			// The unregister chain runs only if an observer was ever created.
			_filterBaseModelPropertyObserver?.UnregisterHandler(x => x.SelectedSourceType)
				.UnregisterHandler(x => x.FilterOrHintText)
				.UnregisterHandler(x => x.SelectedTags);

			if (FilterSourceInfo.SelectedTags != null)
			{
				FilterSourceInfo.SelectedTags.CollectionChanged -= SelectedTagsChanged;
			}
		}

		/// <summary>
		/// Besides the observers, this removes the count handler and detaches the view from its
		/// master list.
		/// </summary>
		public override void Cleanup()
		{
			base.Cleanup();
			CleanupPropertyObservers();

			if (_availableSources != null)
			{
				((INotifyCollectionChanged)_availableSources).CollectionChanged -= ColChanged_CollectionChanged;
				_availableSources.DetachFromSourceCollection();
			}
		}
		
		private void RefreshCollectionViews()
		{
			// The previous IsLoadingSources value is recorded so that this refresh does not clear
			// a loading flag that a tag lookup set.
			_refreshCollectionViewShortDelayer.Execute(() =>
			{
				var isAlreadyLoading = IsLoadingSources;

				try
				{
					IsLoadingSources = true;
					SourcesView.Refresh();
					RefreshFilterAndSelectionStatus();
				}
				finally
				{
					if (!isAlreadyLoading)
					{
						IsLoadingSources = false;
					}
				}
			});
		}

		/// <summary>
		/// async void because it handles an event. The finally block refreshes immediately, not
		/// through the delayer, even when the lookup throws. With tags selected and no IDs loaded,
		/// FilterForDataSource and FilterForDevice then reject every item.
		/// </summary>
		private async void SelectedTagsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			IsLoadingSources = true;

			try
			{
				_tagFilterIds.Clear();
				// No tags selected leaves the ID list empty, and the tag condition is then
				// ignored.
				if (FilterSourceInfo.SelectedTags.Count > 0)
				{
					_tagFilterIds.AddRange(await _serenityClient.GetResourceIDsByTagAsync(FilterSourceInfo.SelectedTags));
				}
			}
			finally
			{
				IsLoadingSources = false;
				SourcesView.Refresh();
				RefreshFilterAndSelectionStatus();
			}
		}

		/// <summary>
		/// Recomputes FilterEnabled and re-notifies SourcesView so bindings pick up the refreshed
		/// view.
		/// </summary>
		private void RefreshFilterAndSelectionStatus()
		{
			if (FilterSourceInfo != null)
			{
				FilterSourceInfo.FilterEnabled = FilterSourceInfo.IsFilterEnabled();
				NotifyPropertyChanged(nameof(SourcesView));
			}
		}

		/// <summary>
		/// Rejects an item if the filter is not set up for alarm inputs, if it is not an alarm
		/// input (relay outputs share the list), or if it is uncommissioned or from another site.
		/// The type comparison applies only while SourceTypeFilterOn is set.
		/// </summary>
		public bool FilterForAlarmInput(ISourceTag source)
		{
			if (source == null || FilterSourceInfo.SourceType != typeof(AlarmInputType))
			{
				return false;
			}

			if (!(source is DrareDorAlarmInputModel alarm) || !alarm.Commissioned || !_siteId.Equals(alarm.SiteId))
			{
				return false;
			}

			return (!FilterSourceInfo.SourceTypeFilterOn ||
			        alarm.AlarmType == (AlarmInputType)(object)FilterSourceInfo.SelectedSourceType
			) && FilterByNameAndNumber(FilterSourceInfo.FilterOrHintText, alarm.DisplayName);
		}

		/// <summary>
		/// Unlike the other device-list filters, this one has no commissioned check. The storage
		/// type is matched by enum name, ignoring case.
		/// </summary>
		public bool FilterForDataStorage(ISourceTag source)
		{
			if (source == null || FilterSourceInfo.SourceType != typeof(DataStorageType))
			{
				return false;
			}

			if (!(source is DrareDorDataStorageModel storageDevice) || !_siteId.Equals(storageDevice.SiteId))
			{
				return false;
			}

			return (
				       !FilterSourceInfo.SourceTypeFilterOn ||
				       string.Equals(storageDevice.StorageType.ToString(), FilterSourceInfo.SelectedSourceType?.ToString(), StringComparison.OrdinalIgnoreCase)
			       ) && FilterByNameAndNumber(FilterSourceInfo.FilterOrHintText, storageDevice.DisplayName);
		}

		public bool FilterForDataSource(ISourceTag dataSource)
		{
			if (dataSource == null || FilterSourceInfo.SourceType != typeof(DataSourceType))
			{
				return false;
			}

			if (!(dataSource is DrareDorDataSourceModel source) || !source.Commissioned || !_siteId.Equals(source.SiteId))
			{
				return false;
			}

			// When tags are selected, the source's ID must be among the fetched tag IDs. For
			// example, with one tag mapping to IDs {A, B}, source C is hidden even if its name
			// matches.
			bool tagsCondition = FilterSourceInfo.SelectedTags.Count > 0 && _tagFilterIds.Contains(source.ID);
			bool conditions = (
				                  !FilterSourceInfo.SourceTypeFilterOn ||
				                  string.Equals(source.Type.ToString(), FilterSourceInfo.SelectedSourceType?.ToString(), StringComparison.OrdinalIgnoreCase)) &&
			                  FilterByNameAndNumber(FilterSourceInfo.FilterOrHintText, source.DisplayName, source.Number);

			return conditions && (tagsCondition || FilterSourceInfo.SelectedTags.Count <= 0);
		}

		/// <summary>
		/// Monitors are filtered by name only; there is no site, commissioning or type check.
		/// </summary>
		public bool FilterForMonitor(ISourceTag source)
		{
			if (source == null)
			{
				return false;
			}

			if (!(source is MonitorModel monitor))
			{
				return false;
			}

			return FilterByNameAndNumber(FilterSourceInfo.FilterOrHintText, monitor.Name);
		}

		/// <summary>
		/// Unlike FilterForAlarmInput, this skips both the filter-type check and the type
		/// comparison.
		/// </summary>
		public bool FilterForRelayOutput(ISourceTag source)
		{
			// Abstraction of FilterForAlarmInput for Relay Outputs
			if (source == null)
			{
				return false;
			}

			if (!(source is DrareDorRelayOutputModel r) || !r.Commissioned || !_siteId.Equals(r.SiteId))
			{
				return false;
			}

			return FilterByNameAndNumber(FilterSourceInfo.FilterOrHintText, r.DisplayName);
		}

		public bool FilterForDevice(ISourceTag source)
		{
			if (source == null || FilterSourceInfo.SourceType != typeof(DeviceType))
			{
				return false;
			}

			if (!(source is DrareDorDeviceModel device) || !device.Commissioned || !_siteId.Equals(device.SiteId))
			{
				return false;
			}

			// The situation's allowed device types are applied before the user's own filters.
			if (_situationDeviceTypeFilters != null && !_situationDeviceTypeFilters.Contains(device.DeviceType))
			{
				return false;
			}

			bool tagsCondition = FilterSourceInfo.SelectedTags.Count > 0
				&& _tagFilterIds.Contains(device.ID);
			bool conditions = (!FilterSourceInfo.SourceTypeFilterOn ||
							   device.DeviceType == (DeviceType)(object)FilterSourceInfo.SelectedSourceType) &&
							FilterByNameAndNumber(FilterSourceInfo.FilterOrHintText, device.DisplayName);

			return conditions && (tagsCondition || FilterSourceInfo.SelectedTags.Count <= 0);
		}

		/// <summary>
		/// used to filter the device types for the triggers side filter
		/// </summary>
		/// <param name="source">The source device type of the filter list</param>
		/// <returns>True to include, false otherwise</returns>
		public bool DeviceTypeListFilter(object source)
		{
			// Anything that is not a DeviceType is excluded. Any is always kept; other types are
			// kept if the situation allows them or imposes no set.
			DeviceType? deviceType = source as DeviceType?;
			if (deviceType == null)
			{
				return false;
			}
			else if (deviceType == DeviceType.Any)
			{
				return true;
			}

			return _situationDeviceTypeFilters?.Contains((DeviceType)deviceType) ?? true;
		}

		/// <summary>
		/// Follows the same steps as FilterForAlarmInput, but compares against AccessPointType.
		/// </summary>
		private bool FilterForAccessPoint(ISourceTag source)
		{
			// Abstraction of FilterForAlarmInput for Access Points
			if (source == null || FilterSourceInfo.SourceType != typeof(AccessPointType))
			{
				return false;
			}

			if (!(source is DrareDorAccessPointModel accessPoint) || !accessPoint.Commissioned || !_siteId.Equals(accessPoint.SiteId))
			{
				return false;
			}

			return (
				!FilterSourceInfo.SourceTypeFilterOn || accessPoint.Type == (AccessPointType)(object)FilterSourceInfo.SelectedSourceType
				) && FilterByNameAndNumber(FilterSourceInfo.FilterOrHintText, accessPoint.DisplayName);
		}

		/// <summary>
		/// A null or blank filter matches everything. Otherwise the trimmed text is matched as a
		/// case-insensitive substring of the name or of the number's digits. For example, " 12 "
		/// trims to "12", which matches number 312.
		/// </summary>
		private bool FilterByNameAndNumber(string filterText, string sourceName, int? sourceNumber = null)
		{
			if (filterText == null) { return true; }

			var filter = filterText.Trim();
			bool nameMatches = sourceName.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
			bool numberMatches = sourceNumber.HasValue
				&& Convert.ToString(sourceNumber).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;

			return string.IsNullOrWhiteSpace(filter) || nameMatches || numberMatches;
		}

		/// <summary>
		/// Failures are logged as a warning and swallowed. In that case the list stays empty and
		/// the total keeps its previous value.
		/// </summary>
		private async Task LoadAvailableDataStorages(IList<DrareDorDataStorageModel> dataStorages)
		{
			try
			{
				// The cast to IClientService reaches GetAllDataStorages through that interface.
				IEnumerable<DrareDorDataStorageModel> list = await ((IClientService)_serenityClient).GetAllDataStorages(false, false);
				dataStorages.AddRange(list);

				//A grpc call with pagination would be a better way to get the total number of sources.
				TotalNumberOfSources = dataStorages.Count;
			}
			catch (Exception ex)
			{
				Log.WarnException("Failed loading data storages", ex);
			}
		}

		/// <summary>
		/// Mirrors LoadAvailableDataStorages: a failed fetch only logs a warning and leaves the
		/// list empty.
		/// </summary>
		private async Task LoadAvailableMonitors(IList<DrareDorMonitorModel> monitors)
		{
			try
			{
				IEnumerable<DrareDorMonitorModel> list = await _serenityClient.GetAllMonitorsAsync();
				monitors.AddRange(list);

				//A grpc call with pagination would be a better way to get the total number of sources.
				TotalNumberOfSources = monitors.Count;
			}
			catch (Exception ex)
			{
				Log.WarnException("Failed loading monitors", ex);
			}
		}

		#endregion
	}
}
