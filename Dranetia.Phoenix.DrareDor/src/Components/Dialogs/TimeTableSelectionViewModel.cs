/*
 * Extends the source selection view model to manage timetables through commands that add, edit,
 * copy and delete the selected timetable. Each command opens a window through the window manager,
 * or calls a callback on SelectTimeTablesModel, and then updates AvailableSources and
 * SelectedSource. A property observer reapplies sorting whenever SourcesView changes. The edit,
 * copy and delete commands report that they cannot execute for a default timetable. Cleanup
 * removes the observer's handler.
 */
using Dranetia.Phoenix.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Utils;



namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class TimeTableSelectionViewModel : SourceSelectionViewModel
    {
        #region Constants

        /// <summary>
        /// Length limit passed to GetNextName when building the name of a copied timetable.
        /// </summary>
        private const int MAX_TIME_TABLE_NAME_LENGTH = 64;

        #endregion

        #region Instance Variables

        private readonly IGlobalWindowManager _windowMgr;
        private readonly Services.ISerenityClientService _serenityClient;
        private readonly ISchedulerFactory _schedulerFactory;
        /// <summary>
        /// The item the commands act on; it is separate from the IsSelected flag that each
        /// SelectionItem carries.
        /// </summary>
        private SelectionItem<ISourceTag> _selectedSource;
        private readonly ICopyFileNameGenerator _copyFileNameGenerator;
        private SelectTimeTablesModel _selectTimeTablesModel;
        /// <summary>
        /// Kept so that Cleanup can unregister the SourcesView handler. It is nulled afterwards, so
        /// the null check skips that step on a second Cleanup.
        /// </summary>
        private PropertyObserver<TimeTableSelectionViewModel> _sourcePropertyObserver;

        #endregion

        #region Properties
        public RelayCommand AddNewTimeTableCommand { get; private set; }
        public RelayCommand EditTimeTableCommand { get; private set; }
        public RelayCommand CopyTimeTableCommand { get; private set; }
        public RelayCommand DeleteTimeTableCommand { get; private set; }

        public SelectTimeTablesModel SelectTimeTablesModel
        {
            get => _selectTimeTablesModel;
            set
            {
                Set(ref _selectTimeTablesModel, value);
            }
        }

        public SelectionItem<ISourceTag> SelectedSource
        {
            get => _selectedSource;
            set
            {
                Set(ref _selectedSource, value);
            }
        }


        #endregion

        #region Constructors
        public TimeTableSelectionViewModel(IGlobalWindowManager windowMgr,
            Services.ISerenityClientService serClient,
            ISchedulerFactory schedulerFactory,
            ICopyFileNameGenerator copyFileNameGenerator)
            : base(serClient, schedulerFactory)
        {
            _serenityClient = serClient;
            _windowMgr = windowMgr;
            _schedulerFactory = schedulerFactory;
            _copyFileNameGenerator = copyFileNameGenerator;

            // Add is always enabled; the other three commands depend on SelectedSource and
            // IsDefaultTimeTable.
            AddNewTimeTableCommand = new RelayCommand(ExecuteAddNewTimeTableCommand, CanExecuteAddNewTimeTableCommand);
            EditTimeTableCommand = new RelayCommand(ExecuteEditTimeTableCommand, CanExecuteEditTimeTableCommand);
            CopyTimeTableCommand = new RelayCommand(ExecuteCopyTimeTableCommand, CanExecuteCopyTimeTableCommand);
            DeleteTimeTableCommand = new RelayCommand(ExecuteDeleteTimeTableCommand, CanExecuteDeleteTimeTableCommand);

            _sourcePropertyObserver = new PropertyObserver<TimeTableSelectionViewModel>(this);
            // Runs whenever SourcesView changes, and the null-conditionals skip it when the view
            // is null. Items are ordered with default timetables first (descending puts true
            // before false), then items whose IsSelected is true, then by name A to Z, and the
            // current item moves to the first entry.
            _sourcePropertyObserver.RegisterHandler
                (vm => vm.SourcesView, vm =>
                {
                    vm.SourcesView?.SortDescriptions.Add(new SortDescription("Element.IsDefaultTimeTable", ListSortDirection.Descending));
                    vm.SourcesView?.SortDescriptions.Add(new SortDescription("IsSelected", ListSortDirection.Descending));
                    vm.SourcesView?.SortDescriptions.Add(new SortDescription("Element.Name", ListSortDirection.Ascending));
                    vm.SourcesView?.MoveCurrentToFirst();
                });


        }
        #endregion

        #region methods

        /// <summary>
        /// IsDefaultTimeTable returns false when nothing is selected, so the null check that
        /// follows still decides that case.
        /// </summary>
        private bool CanExecuteDeleteTimeTableCommand()
        {
            if (IsDefaultTimeTable())
            {
                return false;
            }
            return SelectedSource != null;
        }

        /// <summary>
        /// True only for a selected DrareDorTimeTableModel whose IsDefaultTimeTable is set; a
        /// missing selection, a missing element or another source type all count as non-default.
        /// </summary>
        private bool IsDefaultTimeTable()
        {
            if (SelectedSource == null || SelectedSource.Element == null)
            {
                return false;
            }

            var timeTable = SelectedSource.Element as DrareDorTimeTableModel;

            if (timeTable == null)
            {
                return false;
            }

            if (timeTable.IsDefaultTimeTable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The command cannot await an async void method, so failures are caught and logged here.
        /// </summary>
        private async void ExecuteDeleteTimeTableCommand()
        {
            try
            {
                var timeTableModel = SelectedSource.Element as DrareDorTimeTableModel;

                // With no model or no DeleteTimeTableCallback, the coalescing falls back to a
                // completed true task, so the item is removed from the list without running any
                // callback.
                var isDelete = await (SelectTimeTablesModel?.DeleteTimeTableCallback?.Invoke(timeTableModel)
                                      ?? Task.FromResult(true));

                if (isDelete)
                {
                    // The selection then moves to the first remaining item, or to null when the
                    // list becomes empty.
                    SelectedSource.IsSelected = false;
                    AvailableSources.Remove(SelectedSource);
                    SelectedSource = AvailableSources.FirstOrDefault();
                }
                
                
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete timetable.", ex);
            }
        }

        private bool CanExecuteCopyTimeTableCommand()
        {
            if (IsDefaultTimeTable())
            {
                return false;
            }
            return SelectedSource != null;
        }

        /// <summary>
        /// Clones the selected timetable, gives the clone a fresh name and a null Id, and shows the
        /// copy window. Only an ADDED response fetches the saved timetable by its new Id and
        /// selects it.
        /// </summary>
        private async void ExecuteCopyTimeTableCommand()
        {
            try
            {
                var timeTableModel = SelectedSource.Element as DrareDorTimeTableModel;
                var currentTimeTableModel = timeTableModel.Clone() as DrareDorTimeTableModel;
                // Every source name in the current view is collected so that GetNextName can avoid
                // a name that is already in use.
                var existingNames = new List<string>(SourcesView?.OfType<SelectionItem<ISourceTag>>()
                        .Select(source => source.Element.SourceName)
                        .ToList());

                currentTimeTableModel.Name = _copyFileNameGenerator.GetNextName(
                        timeTableModel.Name,
                        MAX_TIME_TABLE_NAME_LENGTH,
                        existingNames);
                // The clone keeps none of the original's Id; the saved copy's Id comes back in
                // response.Id.
                currentTimeTableModel.Id = null;
                var response = _windowMgr.ShowCopyTimeTableWindow(currentTimeTableModel);
                if (response.ResponseType == AddTimeTableResponseType.ADDED)
                {
                    // The entry added is the timetable fetched from the client, not the local
                    // clone, and it is added unselected.
                    var addTimeTableSelection = new SelectionItem<ISourceTag>((ISourceTag)await _serenityClient.GetTimeTableAsync(response.Id));
                    addTimeTableSelection.IsSelected = false;
                    AvailableSources.Add(addTimeTableSelection);
                    // The lookup matches SourceID against response.Id, so SelectedSource is null
                    // if no entry carries that id.
                    SelectedSource = AvailableSources.FirstOrDefault(s => s.Element.SourceID == response.Id);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while duplicating the selected timetable", ex);
            }
        }

        private bool CanExecuteEditTimeTableCommand()
        {
            if (IsDefaultTimeTable())
            {
                return false;
            }
            return SelectedSource != null;
        }

        private async void ExecuteEditTimeTableCommand()
        {
            try
            {
                // Only a DrareDorTimeTableModel can be edited; any other element type returns
                // early.
                var selectedTimeTable = SelectedSource.Element as DrareDorTimeTableModel;
                if (selectedTimeTable == null)
                {
                    return;
                }
                var actionTaken = _windowMgr.ShowEditTimeTableWindow(selectedTimeTable, SelectTimeTablesModel);

                if (actionTaken == UpdateTimeTableResponseType.UPDATED)
                {
                    // After UPDATED the source list is loaded again, and the edited timetable is
                    // found again by its Id.
                    await GetAvailableSourceList(true);
                    SelectedSource = AvailableSources.FirstOrDefault(s => s.Element.SourceID == selectedTimeTable.Id);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to edit time table ", ex);
            }
        }

        private bool CanExecuteAddNewTimeTableCommand()
        {
            return true;
        }

        private async void ExecuteAddNewTimeTableCommand()
        {
            try
            {
                // The add window is shown before any await; only an ADDED result goes on to fetch
                // and insert the new timetable.
                var response = _windowMgr.ShowAddTimeTableWindow();
                if (response.ResponseType == AddTimeTableResponseType.ADDED)
                {
                    var selection = new SelectionItem<ISourceTag>((ISourceTag)await _serenityClient.GetTimeTableAsync(response.Id));
                    selection.IsSelected = false;
                    AvailableSources.Add(selection);
                    SelectedSource = AvailableSources.FirstOrDefault(s => s.Element.SourceID == response.Id);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add time table ", ex);
            }
        }

        /// <summary>
        /// Base cleanup runs first, then the SourcesView handler is removed and the observer is
        /// dropped.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            if (_sourcePropertyObserver != null)
            {
                _sourcePropertyObserver.UnregisterHandler(vm => vm.SourcesView);
                _sourcePropertyObserver = null;
            }
        }

        #endregion
    }
}
