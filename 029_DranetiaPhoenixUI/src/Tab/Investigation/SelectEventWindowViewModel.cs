using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// The view model of the window that selects events for an investigation.
    /// </summary>
    public class SelectEventWindowViewModel : ViewModelBase
    {
        /// <summary>True when the user confirmed the selection (OK), false when the window was cancelled.</summary>
        public bool DialogResult { get; set; }

        /// <summary>The event types (situations) selected.</summary>
        public IList<SituationModel> SelectedSituationsList { get; set; }

        /// <summary>Preselects these event types when the window opens.</summary>
        public void SelectItems(IEnumerable<SituationModel> situations)
        {
            SelectedSituationsList = new List<SituationModel>(situations);
        }
    }
}
