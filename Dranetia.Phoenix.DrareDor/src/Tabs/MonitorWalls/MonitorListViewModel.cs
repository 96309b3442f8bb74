/*
 * Loads every monitor from the Serenity client service into a keyed observable list and shows it
 * through a sorted, text-filtered collection view that tracks one selected monitor. Loading starts
 * from the constructor and again from the loaded and refresh commands, all through
 * LoadAvailableMonitors, which a busy flag keeps from overlapping. Changing the filter text
 * re-runs the view filter and then restores the previous selection by id, falling back to the
 * first visible monitor.
 */
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    public class MonitorListViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serenityClient;

        /// <summary>
        /// Each monitor is keyed by its number as text; a monitor with no number gets a null key.
        /// </summary>
        public ObservableKeyedList<string, MonitorModel> MonitorsList { get; } =
            new ObservableKeyedList<string, MonitorModel>(m => m.Number?.ToString());


        public MonitorListViewModel(
            ISerenityClientService serenityClient)
        {
            _serenityClient = serenityClient;
            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadedCommand);
            // Refresh is disabled while a load runs; IsLoadingInProgress raises CanExecuteChanged
            // so bound controls follow.
            RefreshCommand = new AsyncDelegateCommand(ExecuteRefreshCommand, () => !IsLoadingInProgress);

            _monitorsView = new ListCollectionView(MonitorsList)
            {
                CustomSort = new CaseInsensitiveListViewComparer { SortBy = nameof(MonitorModel.Number) },
                Filter = MonitorsFilter
            };
            _monitorsView.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(MonitorModel.Number), System.ComponentModel.ListSortDirection.Ascending));

            // Loading starts without being awaited; if LoadedCommand fires while this load is
            // still running, that call returns at once because of the busy flag.
            Dranetia.Phoenix.Common.Extensions.TaskExtensions.RunAsync(LoadAvailableMonitors());
        }

        public IAsyncCommand LoadedCommand { get; }
        public IAsyncCommand RefreshCommand { get; }


        private string _filterText;
        public string FilterText
        {
            get => _filterText;
            set
            {
                if (Set(ref _filterText, value))
                    RefreshView();
            }
        }

        private bool _isLoadingInProgress;
        public bool IsLoadingInProgress
        {
            get => _isLoadingInProgress;
            set
            {
                if (Set(ref _isLoadingInProgress, value))
                {
                    RefreshCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private readonly ListCollectionView _monitorsView;
        public System.ComponentModel.ICollectionView MonitorsView => _monitorsView;

        private MonitorModel _selectedMonitor;
        public MonitorModel SelectedMonitor
        {
            get => _selectedMonitor;
            set => Set(ref _selectedMonitor, value);
        }


        private async Task ExecuteLoadedCommand()
        {
            await LoadAvailableMonitors();
        }
        private async Task ExecuteRefreshCommand()
        {
            await LoadAvailableMonitors();
        }

        public async Task LoadAvailableMonitors()
        {
            // The flag is set before the first await, so overlapping calls see it and return
            // without loading or waiting.
            if (IsLoadingInProgress)
                return;

            IsLoadingInProgress = true;
            try
            {
                var monitors = await _serenityClient.GetAllMonitorsAsync();


                // Clearing happens only after the service call succeeds, so a failed call keeps
                // the old contents.
                MonitorsList.Clear();
                MonitorsList.AddRange(monitors);

                SetSelectedMonitor();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load monitor list", ex);
            }
            finally
            {
                // Cleared in finally so a failed load does not leave refresh disabled.
                IsLoadingInProgress = false;
            }
        }


        private void SetSelectedMonitor(string monitorId = null)
        {
            if (!string.IsNullOrWhiteSpace(monitorId))
            {
                MonitorsView.MoveCurrentTo(MonitorsList.Where(monitor => string.Equals(monitor.Id, monitorId)).FirstOrDefault());
            }

            // With no current item, whether the id matched nothing or none was given, the first
            // visible monitor becomes current; an empty view leaves SelectedMonitor unchanged.
            if (MonitorsView.CurrentItem == null)
            {
                MonitorsView.MoveCurrentToFirst();
            }

            if (MonitorsView.CurrentItem != null)
            {
                SelectedMonitor = MonitorsView.CurrentItem as MonitorModel;
            }

            NotifyPropertyChanged(nameof(MonitorsView));
        }

        private void RefreshView()
        {
            var id = SelectedMonitor?.Id;
            SelectedMonitor = null; //cannot refresh with SelectedItem so remove it temporarily
            try
            {
                MonitorsView.Refresh();
            }
            finally
            {
                // Runs in finally so the selection is restored by id even if Refresh throws.
                SetSelectedMonitor(id);
            }
        }

        private bool MonitorsFilter(object item)
        {
            var monitor = item as MonitorModel;
            if (monitor == null)
                return false;

            // An empty filter shows every monitor.
            if (string.IsNullOrEmpty(FilterText)) return true;

            // A null Number makes the lifted comparison false; for example Number 12 with filter
            // "2" gives IndexOf 1, so it matches.
            var numberResult = monitor.Number?.ToString().IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
            var nameResult = monitor.Name.Contains(FilterText, StringComparison.CurrentCultureIgnoreCase);

            return (numberResult || nameResult);
        }
    }
}
