using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dranetia.Phoenix.Common.Model;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// The view model of the window that selects the event types (situations) an alarm sequence tab tours.
    /// </summary>
    public class SelectEventWindowViewModel : ViewModelBase
    {
        private bool _dialogResult;

        /// <summary>The situations selected so far.</summary>
        public ObservableCollection<SituationModel> SelectedSituationsList { get; } = new ObservableCollection<SituationModel>();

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
                SelectedSituationsList.Add(situation);
            }
        }
    }
}
