using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
	/// <summary>
	/// View model for the add or edit recording group (schedule) window
	/// </summary>
	internal class AddOrEditRecordingGroupWindowViewModel : CommonViewModelBase
	{
		private readonly IGlobalWindowManager _windowManager;
		private readonly ISerenityClientService _serClient;
		
		private readonly IActionDelayer _refreshCollectionViewShortDelayer;
		private readonly ISchedulerFactory _schedulerFactory;

		private bool _isUpdateInProgress;
		private bool _isloadingDataSources;

		private CancellationTokenSource _loadSourceCancellation;

		private FilterSourcesViewModel _filterSourcesViewModel;

		//copy of schedule object that is being edited (or added)
		internal DrareDorScheduleModel _currentSchedule;

		private DataSourceSelectionViewModel _dataSourceSelectionViewModel;
	
		public IAsyncCommand LoadedCommand { get; private set; }

		public ICommand SaveCommand { get; private set; }

		/// <summary>
		/// Contains the Data Source Selection Model that will be the basis of an interactive sources selection UI.  
		/// </summary>
		public DataSourceSelectionViewModel DataSourceSelectionViewModel {
			get { return _dataSourceSelectionViewModel; }
			set { Set(ref _dataSourceSelectionViewModel, value); }
		}

		public FilterSourcesViewModel FilterDataSourceInfo
		{
			get { return _filterSourcesViewModel; }
			set { Set(ref _filterSourcesViewModel, value); }
		}

		public bool IsEditMode { get; set; }

		public bool IsUpdateInProgress {
			get {
				return _isUpdateInProgress;
			}
			set {
				Set(ref _isUpdateInProgress, value);
			}
		}

		//schedule passed in for editing or copying
		private DrareDorScheduleModel _selectedSchedule;
		public DrareDorScheduleModel OriginalSchedule
		{
			get { return _selectedSchedule; }
			private set { Set(ref _selectedSchedule, value); }
		}

		public DrareDorScheduleModel CurrentSchedule {
			get { return _currentSchedule; }
			private set { Set(ref _currentSchedule, value); }
		}

		/// <summary>
		/// Used to track the success or fail of the attemped update via the save/update API.  
		/// It is part reponsiblity of the dialog host to retrieve the value of this model and dispatch messages to subscribed recipients
		/// so that they can refresh themselves accordingly (i.e. 'something' changed if UPDATED)
		/// </summary>
		public UpdateScheduleResponseType UpdateResult { get; private set; }
		
		/// <summary>
		///  Used to track the success or fail of the attempted add/create via add schedule API 
		/// and includes details of the error.  
		/// It is part responsibility of the dialog host to retrieve the value of this model and dispatch messages to subscribed recipients
		/// so that they can refresh themselves accordingly (i.e. 'something' changed if ADDED)
		/// </summary>
		public AddScheduleResponseModel AddResult { get; private set; }
		

		public AddOrEditRecordingGroupWindowViewModel(IGlobalWindowManager windowManager, ISerenityClientService serenityClient, ISchedulerFactory schedulerFactory)
		{
			_windowManager = windowManager;
			_serClient = serenityClient;
			_schedulerFactory = schedulerFactory;

			_filterSourcesViewModel = new FilterSourcesViewModel(windowManager, serenityClient);
			_dataSourceSelectionViewModel = new DataSourceSelectionViewModel(serenityClient, schedulerFactory);

			// Edits to the filter retrigger list refreshes, so they are batched with a 333 ms
			// delayer rather than refreshed on every keystroke.
			_refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
			// Starts with an empty schedule so the name check in CanExecuteSaveCommand has an
			// object to read before SetStartingSchedule is called.
			_currentSchedule = new DrareDorScheduleModel();

			LoadedCommand = new AsyncDelegateCommand(ExecuteLoadCommand, CanExecuteLoadCommand);
			SaveCommand = new RelayCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand);

			// The selection view model calls back here whenever it needs the available list
			// reloaded, including after tag filter changes.
			DataSourceSelectionViewModel.LoadSourceAction = LoadAvailableDataSources;

			// Both results default to CANCEL so that closing the dialog without saving reports no
			// change to the host.
			UpdateResult = UpdateScheduleResponseType.CANCEL;
			AddResult = new AddScheduleResponseModel() { AddScheduleResponseType = AddScheduleResponseType.CANCEL };

			FilterDataSourceInfo.SourceType = typeof(DataSourceType);
		}

		/// <summary>
		/// Used to setup the starting schedule - when editing or creating a new schedule
		/// </summary>
		/// <param name="scheduleModel"></param>
		/// <param name="isEditMode"></param>
		public void SetStartingSchedule(DrareDorScheduleModel scheduleModel, bool isEditMode = false)
		{
			OriginalSchedule = scheduleModel;
			IsEditMode = isEditMode;
			// Edits go to a clone, so OriginalSchedule keeps the starting values that the save
			// checks compare against.
			CurrentSchedule = OriginalSchedule != null ? OriginalSchedule.Clone() as DrareDorScheduleModel : new DrareDorScheduleModel();

			if (!IsEditMode && scheduleModel != null)
			{
				// A non-null schedule outside edit mode is a copy, so only the name is prefixed,
				// e.g. "Cam A" becomes the CopyOf text around "Cam A".
				CurrentSchedule.Name = string.Format(PhoenixStrings.CopyOf, CurrentSchedule.Name);
			}
		}

		private bool CanExecuteLoadCommand()
		{
			return true;
		}

		/// <summary>
		/// Loads the filter information and sets up the data source selection view model (filter, filter action and headers).
		/// </summary>
		/// <returns></returns>
		private async Task ExecuteLoadCommand()
		{
			// The filter info must be loaded before it is handed to the selection view model,
			// which filters using it.
			await _filterSourcesViewModel.LoadFilterInfo();
			DataSourceSelectionViewModel.FilterSourceInfo = FilterDataSourceInfo;
			DataSourceSelectionViewModel.FilterSourceViewAction = FilterDataSources;

			DataSourceSelectionViewModel.AvailableSourcesHeader = PhoenixStrings.AddRemoveSourcesFromRecordingGroupTitle;
			DataSourceSelectionViewModel.SelectedSourcesHeader = PhoenixStrings.EditRecordingGroupAddedCameraLabel;
		}
		
		//check if source selection was changed by user (i.e. Add All Sources, or add/remove sources etc)
		private bool SelectedSourcesChanged()
		{
			
			//if the 'All data sources' setting has changed then the selection changed
			if (OriginalSchedule.AllDataSources != CurrentSchedule.AllDataSources)
			{
				// Toggling between all and selected sources counts as a change even when the
				// source lists are identical.
				return true;
			}

			//if number of items doesn't match, than we have a added or removed a source 
			if (OriginalSchedule.Sources.Count != DataSourceSelectionViewModel.SelectedSources.Count)
			{
				// A count mismatch means a source was added or removed, so the element-by-element
				// comparison below is skipped.
				return true;
			}

			//if the set of original sources doesn't exactly match the current set of selected sources than something changed (i.e. added or removed)
			return !CurrentSchedule.Sources.Distinct().OrderBy(t => t.DataSourceID).SequenceEqual(DataSourceSelectionViewModel.SelectedSources.OfType<DrareDorDataSourceModel>().OrderBy(t => t.SourceID)
				, new Comparers.EqualityComparer<DrareDorDataSourceModel>((s1, s2) => string.Equals(s1.DataSourceID, s2.DataSourceID)));
		}


		/// <summary>
		/// Runs on every command requery, so it must stay cheap; in edit mode it also calls
		/// SelectedSourcesChanged, which sorts both lists.
		/// </summary>
		private bool CanExecuteSaveCommand(object window)
		{
			var canSave = false;
			
			//can't save if there is a save already in progress
			if (!IsUpdateInProgress && !string.IsNullOrWhiteSpace(CurrentSchedule.Name))
			{
				//new schedule - need only have a name
				if (IsEditMode)
				{
					//for edit schedule -- save only if original name doesn't match updated name, or 'all sources' setting or actual sources changed
					if (CurrentSchedule.Name != OriginalSchedule.Name || 
						CurrentSchedule.AllDataSources != OriginalSchedule.AllDataSources ||
						SelectedSourcesChanged())
					{
						canSave = true;
					}
				}
				else
				{
					canSave = true;
				}
			}

			return canSave;
		}

		/// <summary>
		/// Adds the current schedule and records the outcome in AddResult.
		/// </summary>
		/// <returns>true if the schedule was added</returns>
		private async Task<bool> AddSchedule()
		{
			// AddResult is replaced at the start of each save, so this writes into a fresh model
			// for this attempt.
			AddResult.AddScheduleResponseType = await _serClient.AddSchedule(CurrentSchedule);
			AddResult.Name = CurrentSchedule.Name;

			var result = AddResult.AddScheduleResponseType == AddScheduleResponseType.ADDED;

			if(result == false)
			{
				Log.Error("Add Schedule failed");
			}

			return result;
		}

		private async Task<bool> UnlinkSources()
		{
			var result = true;
			var sourcesToUnlink = new List<string>();

			foreach (var source in CurrentSchedule.Sources)
			{
				// Sources on the schedule that are no longer selected are unlinked; with no such
				// sources the service is not called and the result is true.
				if (!DataSourceSelectionViewModel.SelectedSources.Any(item => item.SourceID.Equals(source.DataSourceID)))
				{
					sourcesToUnlink.Add(source?.DataSourceID);
				}
			}

			if (sourcesToUnlink.Count > 0)
			{
				result = await _serClient.UnLinkScheduleDataSources(CurrentSchedule?.Name, CurrentSchedule.Id, sourcesToUnlink);
			}

			return result;
		}


		private async Task<bool> LinkSources()
		{
			var sourcesToLink = new List<string>();
			Log.Info("Searching for linked data source in available list");
			// Every selected source is sent, including ones already linked, so the link call must
			// tolerate sources that are already linked.
			sourcesToLink = DataSourceSelectionViewModel.SelectedSources.Select(source => source?.SourceID ?? string.Empty).ToList();
			Log.Info("Finished search for unlinked data source in available list");

			if (DataSourceSelectionViewModel.SelectedSources.Count > 0)
			{
				await _serClient.LinkScheduleDataSources(CurrentSchedule?.Name, CurrentSchedule.Id, sourcesToLink);
			}

			// This always returns true, so the link outcome never turns UpdateResult into FAILED.
			return true;
		}

		private async void ExecuteSaveCommand(object window)
		{
			var unlinkSuccessful = false;
			var linkSuccessful = false;

			try
			{
				// Setting this disables Save through CanExecuteSaveCommand, which prevents a
				// second save while this one is awaiting.
				IsUpdateInProgress = true;
								
				// cancel any data source load still in progress
				if (DataSourceSelectionViewModel.IsLoadingSources)
				{	 
					// Stops a source reload that could otherwise replace the list while the link
					// and unlink calls read SelectedSources.
					_loadSourceCancellation.Cancel();
				}

				bool createSuccessful = true;
				bool editSuccessful = true;
				
				UpdateResult = UpdateScheduleResponseType.UPDATED;
				// This resets the add response type to its default, so a later failure does not
				// report the CANCEL value set in the constructor.
				AddResult = new AddScheduleResponseModel();
				
				//if it's an add schedule case
				if (!IsEditMode)
				{
					createSuccessful = await AddSchedule();
				}
				else //if it's an edit schedule case
				{	
					// The old name is passed along with the edited schedule so the service can
					// find the schedule even after a rename.
					editSuccessful = await _serClient.EditSchedule(CurrentSchedule, OriginalSchedule?.Name ?? string.Empty);
					UpdateResult = editSuccessful ? UpdateScheduleResponseType.UPDATED : UpdateScheduleResponseType.FAILED;
				}

				//If the creation or edit succeeded, unlink the removed sources and link the selected sources.
				if (createSuccessful && editSuccessful)
				{
					// Unlinking runs before linking, and both run only when the add or edit
					// succeeded, because they use the schedule's name and Id.
					unlinkSuccessful=await UnlinkSources();
					linkSuccessful = await LinkSources();
					// One successful step is enough for UPDATED; only a failure of both steps
					// reports FAILED.
					UpdateResult = unlinkSuccessful || linkSuccessful ? UpdateScheduleResponseType.UPDATED : UpdateScheduleResponseType.FAILED;
				}
								
				var closeable = window as ICloseable;
				// The window closes only when no exception occurs; after an exception it stays
				// open and the results are marked FAILED.
				closeable?.Close();
			}
			catch (Exception ex)
			{
				Log.Error("Failed to add/update the schedule", ex);
				UpdateResult = UpdateScheduleResponseType.FAILED;
				AddResult = new AddScheduleResponseModel() { AddScheduleResponseType = AddScheduleResponseType.FAILED };
			}
			finally
			{
				IsUpdateInProgress = false;
			}
		}
		
		private bool FilterByNameAndNumber(DrareDorDataSourceModel source, string filterText)
		{
			//stop all the whitespace
			var trimmedFilter = filterText.Trim();

			// Matching is a case-insensitive substring test, so the filter "12" matches number 112
			// as well as a name containing "12".
			var matchName = source.Name.IndexOf(trimmedFilter, StringComparison.CurrentCultureIgnoreCase) >= 0;
			//convert to string because we are going to use "string index of"
			var matchNumber = Convert.ToString(source.Number).IndexOf(trimmedFilter, StringComparison.CurrentCultureIgnoreCase) >= 0;

			return matchName || matchNumber;
		}

		/// <summary>
		/// Delegate matching signature of Func -> we are fitting a pattern (method) not a lambda and hence need to specify the method as our 'expression'
		/// Implements filtering on data source type, name and number
		/// </summary>
		/// <param name="dataSource"></param>
		/// <returns></returns>
		public bool FilterDataSources(SelectionItem<ISourceTag> dataSource)
		{
			// Only the DataSourceType filter mode is handled; with any other source type every
			// item is hidden.
			if (FilterDataSourceInfo.SourceType != typeof(DataSourceType))
			{
				return false;
			}

			var deviceModelType = (dataSource?.Element) as DrareDorDataSourceModel;
			if (deviceModelType == null)
			{
				return false;
			}

			//start with given matching device info
			var matched = false;

			var filterText = FilterDataSourceInfo.FilterOrHintText;

			if (deviceModelType != null)
			{
				// The type filter and the text filter must both pass; blank or whitespace text
				// matches every item.
				matched = ((!FilterDataSourceInfo.SourceTypeFilterOn || (deviceModelType.Type == (DataSourceType)FilterDataSourceInfo.SelectedSourceType))
					&& (
						string.IsNullOrWhiteSpace(filterText) || string.IsNullOrEmpty(FilterDataSourceInfo.FilterOrHintText.Trim())
						|| FilterByNameAndNumber(deviceModelType, filterText)

					));

			}

			return matched;
		}

		/// <summary>
		/// Retrieves the data sources and returns them as selection items, marking those already selected.
		/// Any load still in progress is cancelled first. With paging enabled the items are added page by page.
		/// Load Sources always replaces the items in the Available Sources Collection
		/// </summary>
		/// <param name="isTagFilterLoading"></param>
		/// <param name="selectedTags"></param>
		/// <returns></returns>
		public async Task<ObservableCollection<SelectionItem<ISourceTag>>> LoadAvailableDataSources(bool isTagFilterLoading, IList<ITagModel> selectedTags = null)
		{
			var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();

			try
			{
				// Only one load may be active: a newer request cancels and disposes the earlier
				// token before the new load starts.
				if (_loadSourceCancellation != null && !_loadSourceCancellation.IsCancellationRequested)
				{
					_loadSourceCancellation.Cancel(true);
					_loadSourceCancellation.Dispose();
				}

				_loadSourceCancellation = new CancellationTokenSource();

				_isloadingDataSources = true;
				DataSourceSelectionViewModel.IsLoadingSources = _isloadingDataSources;

				// With paging enabled, items are added by this callback page by page; the response
				// is read only when paging is off.
				var response = await _serClient.GetDataSources(_loadSourceCancellation.Token, selectedTags,
				page =>
				{
					foreach (var dataSource in page)
						availableReportSources.Add(new SelectionItem<ISourceTag>(dataSource) { IsSelected = DataSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) == true});
				},
				true, true, Dranetia.Serenity.Interfaces.DataSourceType.Device);

				if (!_serClient.IsPagingEnabled)
				{
					foreach (var dataSource in response)
						availableReportSources.Add(new SelectionItem<ISourceTag>(dataSource) { IsSelected = DataSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) == true });
				}
			}
			catch (Exception ex)
			{
				// Failures, including cancellation, are only logged, and the partly filled list is
				// still returned.
				Log.DebugException("Error occurred while getting data sources", ex);
			}
			finally
			{
				_isloadingDataSources = false;
				DataSourceSelectionViewModel.IsLoadingSources = _isloadingDataSources;
			}

			return availableReportSources;
		}
	}
}
