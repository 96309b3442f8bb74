using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommonServiceLocator;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Shared.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// The view model of the window that selects the event types (situations) an alarm sequence tab tours: the event
    /// types of the connected systems, the ones selected, and OK (which keeps the selection) or cancel.
    /// </summary>
    public class SelectEventWindowViewModel : ViewModelBase
    {
        private bool _dialogResult;

        public SelectEventWindowViewModel()
        {
            AddCommand = new RelayCommand<SituationModel>(Add);
            RemoveCommand = new RelayCommand<SituationModel>(situation => SelectedSituationsList.Remove(situation));
            OkCommand = new RelayCommand<ICloseable>(closeable =>
            {
                DialogResult = true;
                if (closeable != null)
                {
                    closeable.DialogResult = true;
                }
            });
            CancelCommand = new RelayCommand<ICloseable>(closeable => closeable?.Close());
            LoadAvailableSituationsAsync().RunAsync();
        }

        /// <summary>The event types of the connected systems, one per type, by name.</summary>
        public ObservableCollection<SituationModel> AvailableSituations { get; } = new ObservableCollection<SituationModel>();

        /// <summary>The situations selected so far.</summary>
        public ObservableCollection<SituationModel> SelectedSituationsList { get; } = new ObservableCollection<SituationModel>();

        public RelayCommand<SituationModel> AddCommand { get; }

        public RelayCommand<SituationModel> RemoveCommand { get; }

        public RelayCommand<ICloseable> OkCommand { get; }

        public RelayCommand<ICloseable> CancelCommand { get; }

        /// <summary>Whether the window was closed by accepting the selection.</summary>
        public bool DialogResult
        {
            get { return _dialogResult; }
            set { Set(ref _dialogResult, value); }
        }

        /// <summary>Starts the selection from the given situations.</summary>
        public void SelectItems(IEnumerable<SituationModel> situations)
        {
            SelectedSituationsList.Clear();
            foreach (var situation in situations)
            {
                Add(situation);
            }
        }

        private void Add(SituationModel situation)
        {
            if (situation != null && SelectedSituationsList.All(selected => selected.EventType != situation.EventType))
            {
                SelectedSituationsList.Add(situation);
            }
        }

        private async Task LoadAvailableSituationsAsync()
        {
            try
            {
                var repository = ServiceLocator.Current.GetInstance<ISecurityManager>().Repository;
                var situations = new List<SituationModel>();
                foreach (var system in repository.ConnectionStore.GetConnectedSystems())
                {
                    // A situation without a name is shown by its type.
                    situations.AddRange((await system.GetSituationsAsync()).Select(situation =>
                        new SituationModel(situation.Name.HasValue() ? situation.Name : situation.SituationType, situation.SituationType)));
                }

                foreach (var situation in situations.GroupBy(s => s.EventType).Select(group => group.First()).OrderBy(s => s.Name))
                {
                    AvailableSituations.Add(situation);
                }
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }
        }
    }
}
