/*
 * Backs a dialog where the user picks time tables, wrapping a TimeTableSelectionViewModel that
 * holds the available and selected sources. When SelectTimeTablesModel is assigned, an observer
 * takes its SelectedTimeTables as the baseline and passes the model to the inner view model. The
 * load command gives the inner view model a loader that lists a default entry followed by the
 * service's time tables. Each change of the inner LastSelectedSource re-runs the
 * default-exclusivity rule. Save compares the baseline with the current selection and passes the
 * dropped time tables to the model's callback before closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Utils;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
  public class SelectTimeTablesWindowViewModel : CommonViewModelBase
  {
    private readonly ISerenityClientService _serClient;
    private readonly ISchedulerFactory _schedulerFactory;
    private readonly IGlobalWindowManager _windowMgr;

    /// <summary>
    /// Baseline selection, set from the model whenever SelectTimeTablesModel changes; save compares
    /// the current selection against it to find removals.
    /// </summary>
    private List<DrareDorTimeTableModel> _originalSelectedTimeTables = new List<DrareDorTimeTableModel>();
    private TimeTableSelectionViewModel _scheduleSelectionViewModel;
    private bool _isUpdateInProgress;
    private SelectTimeTablesModel _selectTimeTablesModel;

    private PropertyObserver<SelectTimeTablesWindowViewModel> _selectTimeTablesWindowViewModelObserver;
    private PropertyObserver<TimeTableSelectionViewModel> _timeTableSelectionViewModelObserver;

    public RelayCommand LoadedCommand { get; private set; }
    public RelayCommand<ICloseable> SaveCommand { get; private set; }

    public List<DrareDorTimeTableModel> OriginalSelectedTimeTables
    {
      get => _originalSelectedTimeTables;
      set => Set(ref _originalSelectedTimeTables, value);
    }

    public TimeTableSelectionViewModel ScheduleSelectionViewModel
    {
      get => _scheduleSelectionViewModel;
      set => Set(ref _scheduleSelectionViewModel, value);
    }

    public bool IsUpdateInProgress
    {
      get => _isUpdateInProgress;
      set => Set(ref _isUpdateInProgress, value);
    }

    public SelectTimeTablesModel SelectTimeTablesModel
    {
      get => _selectTimeTablesModel;
      set => Set(ref _selectTimeTablesModel, value);
    }

    /// <summary>
    /// Only set to FAILED when saving throws; nothing in this class sets any other value.
    /// </summary>
    public UpdateScheduleSourceResponseType UpdateResult { get; private set; }


    public SelectTimeTablesWindowViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient, ISchedulerFactory schedulerFactory, ICopyFileNameGenerator copyFileNameGenerator)
    {
      _windowMgr = windowMgr;
      _serClient = serClient;
      _schedulerFactory = schedulerFactory;

      _scheduleSelectionViewModel = new TimeTableSelectionViewModel(_windowMgr, serClient, schedulerFactory, copyFileNameGenerator);

      _selectTimeTablesWindowViewModelObserver = new PropertyObserver<SelectTimeTablesWindowViewModel>(this);
      // Runs on every assignment of SelectTimeTablesModel, so the baseline always matches the most
      // recently assigned model.
      _selectTimeTablesWindowViewModelObserver.RegisterHandler(vm => vm.SelectTimeTablesModel, vm =>
      {
        vm.OriginalSelectedTimeTables = vm.SelectTimeTablesModel.SelectedTimeTables;
        vm.ScheduleSelectionViewModel.SelectTimeTablesModel = vm.SelectTimeTablesModel;
      });

      _timeTableSelectionViewModelObserver = new PropertyObserver<TimeTableSelectionViewModel>(_scheduleSelectionViewModel);
      // Every new pick in the inner view model re-checks whether the default time table must stay
      // exclusive.
      _timeTableSelectionViewModelObserver.RegisterHandler(vm => vm.LastSelectedSource, vm => 
      {
        AdjustSelectedTimeTables();
      });

      LoadedCommand = new RelayCommand(ExecuteLoadCommand, CanExecuteLoadCommand);
      SaveCommand = new RelayCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
    }

    private bool CanExecuteLoadCommand()
    {
      return true;
    }

    private void ExecuteLoadCommand()
    {
      // Configures the inner view model when the dialog loads, passing this class's loader and
      // filter and the current model.
      ScheduleSelectionViewModel.SourceType = SourceType.TIME_TABLE;
      ScheduleSelectionViewModel.SelectedSourceListHeader = PhoenixStrings.AssociatedSchedulesHeader;
      ScheduleSelectionViewModel.LoadSourceAction = LoadAvailableTimeTables;
      ScheduleSelectionViewModel.FilterSourceViewAction = FilterDataSources;
      ScheduleSelectionViewModel.SelectTimeTablesModel = SelectTimeTablesModel;
    }

    /// <summary>
    /// Accepts every source, so no available item is filtered out.
    /// </summary>
    public bool FilterDataSources(SelectionItem<ISourceTag> dataSource)
    {
      return true;
    }

    /// <summary>
    /// Builds the list shown as available sources: the default entry first, then the service's time
    /// tables sorted by Name. An item starts selected when its SourceID matches one already in
    /// SelectedSources; a null SelectedSources leaves every item unselected, because "?. ... ==
    /// true" turns null into false.
    /// </summary>
    private async Task<LoadAvailableSourcesResult> LoadAvailableTimeTables(bool refreshSelection, IList<Dranetia.Phoenix.Common.Components.TagSelector.ITagModel> selectedTags = null)
    {
      var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();

      try
      {
        ScheduleSelectionViewModel.IsLoadingSources = true;

        // Handle time table models.
        var timeTables = await _serClient.GetTimeTablesAsync();

        DrareDorTimeTableModel defaultTimeTable = new DrareDorTimeTableModel();
        if (defaultTimeTable != null)
        {
          defaultTimeTable.Name = PhoenixStrings.DefaultTimeTableName;
          defaultTimeTable.Id = DrareDorTimeTableModel.DEFAULT_TIME_TABLE_ID;
          var defaultTimetableItem = new SelectionItem<ISourceTag>((defaultTimeTable)) { IsSelected = ScheduleSelectionViewModel.SelectedSources?.Any(source => string.Equals(source.SourceID, defaultTimeTable.Id)) == true };
          availableReportSources.Add(defaultTimetableItem);
        }

        if (timeTables != null)
        {
          foreach (var timeTable in timeTables.OrderBy(x => x.Name))
          {
            var timeTableItem = new SelectionItem<ISourceTag>(timeTable) { IsSelected = ScheduleSelectionViewModel.SelectedSources?.Any(source => string.Equals(source.SourceID, timeTable.SourceID)) == true };
            availableReportSources.Add(timeTableItem);
          }
        }
      }
      catch (Exception ex)
      {
        // A failed fetch is logged at debug level only, and the method still returns whatever was
        // added before the failure, which can be just the default entry.
        Log.DebugException("Error occurred while loading time tables.", ex);
      }
      finally
      {
        // Cleared in finally so the loading state ends on both success and failure.
        ScheduleSelectionViewModel.IsLoadingSources = false;
      }

      return new LoadAvailableSourcesResult(availableReportSources);
    }

    /// <summary>
    /// Applies the exclusivity rule only when the model asks for it and the default is currently
    /// selected. If the last pick was the default itself, every other source is deselected.
    /// Otherwise the default is deselected. For example, with {default, A} selected and A as the
    /// last pick, the default is dropped and A remains.
    /// </summary>
    private void AdjustSelectedTimeTables()
    {
      if (SelectTimeTablesModel.IsDefaultTimeTableExclusive)
      {
        if (ScheduleSelectionViewModel?.SelectedSources != null)
        {
          // If we find default timetable in the selection, we'll want to ensure that it is exclusive
          if (ScheduleSelectionViewModel.SelectedSources.Any(s => s.SourceID == DrareDorTimeTableModel.DEFAULT_TIME_TABLE_ID))
          {
            // validate the selected item with newly selection item, if did not change from previous selection, we are adding more so remove default selection,
            // otherwise, we are moving away from default timetable so unselect it.
            var currentSelectedTimeTable = ScheduleSelectionViewModel.SelectedSources.FirstOrDefault(s => s.SourceID == DrareDorTimeTableModel.DEFAULT_TIME_TABLE_ID);
            var latestSelectedTimeTable = ScheduleSelectionViewModel.LastSelectedSource;
            if (currentSelectedTimeTable != null && latestSelectedTimeTable != null)
            {
              if (currentSelectedTimeTable.SourceID == latestSelectedTimeTable.SourceID)
              {
                // unselect default timetable
                foreach (var sourceToDeselect in ScheduleSelectionViewModel.SelectedSources.ToList())
                {
                  if (sourceToDeselect.SourceID != DrareDorTimeTableModel.DEFAULT_TIME_TABLE_ID)
                  {
                    ScheduleSelectionViewModel.DeselectSourceCommand?.Execute(sourceToDeselect);
                  }
                }
              }
              else
              {
                ScheduleSelectionViewModel.DeselectSourceCommand?.Execute(currentSelectedTimeTable);
              }
            }
          }
        }
      }
    }

    private bool CanExecuteSaveCommand(ICloseable dialog)
    {
      return true;
    }

    private async void ExecuteSaveCommand(ICloseable dialog)
    {
      try
      {
        bool shouldClose = true;
        IsUpdateInProgress = true;

        // Only sources listed in AvailableSources are checked. With a baseline of {A, B} and a
        // current selection of {B, C}, only A is collected for removal.
        List<DrareDorTimeTableModel> timeTablesToRemove = new List<DrareDorTimeTableModel>();
        foreach (SelectionItem<ISourceTag> source in ScheduleSelectionViewModel.AvailableSources)
        {
          // If originally selected but not newley selected, de-select
          if (OriginalSelectedTimeTables.Any(t => t.Id == source.Element.SourceID) &&
            !ScheduleSelectionViewModel.SelectedSources.Any(s => s.SourceID == source.Element.SourceID) )
          {
            // The as-cast yields null for any element that is not a DrareDorTimeTableModel,
            // and that null is added to the list.
            timeTablesToRemove.Add(source.Element as DrareDorTimeTableModel);
          }
        }

        // When nothing was dropped, the callback is skipped and the dialog closes.
        if (timeTablesToRemove.Count > 0)
        {
          // A missing model or callback counts as success (true). A callback result of false keeps
          // the dialog open.
          shouldClose = await (SelectTimeTablesModel?.RemoveTimeTablesCallback?.Invoke(timeTablesToRemove) ?? Task.FromResult(true));
        }

        // If there were no saving errors and everything worked as expected close the dialog
        if (shouldClose)
        {
          ICloseable tempDialog = dialog;
          dialog.DialogResult = true;
          tempDialog?.Close();
        }
      }
      catch (Exception e)
      {
        // The exception is handled here, so it never leaves this async void handler. The dialog
        // stays open.
        Log.Error("Failed to update the sources of the schedule", e);
        UpdateResult = UpdateScheduleSourceResponseType.FAILED;
        return;
      }
      finally
      {
        // Runs on every path, including after the early return in catch, so the busy flag always
        // ends up false.
        IsUpdateInProgress = false;
      }
    }

    public override void Cleanup()
    {
      base.Cleanup();

      // Each observer is unregistered and set to null, so calling Cleanup again skips both blocks.
      if (_selectTimeTablesWindowViewModelObserver != null)
      {
        _selectTimeTablesWindowViewModelObserver.UnregisterHandler(vm => vm.SelectTimeTablesModel);
        _selectTimeTablesWindowViewModelObserver = null;
      }

      if (_timeTableSelectionViewModelObserver != null)
      {
        _timeTableSelectionViewModelObserver.UnregisterHandler(vm => vm.LastSelectedSource);
        _timeTableSelectionViewModelObserver = null;
      }
    }

  }
}
