/*
 * Tab view model for TrafficXpert tabs. It reuses the general tab behavior and adds a typed view
 * of its tab-mode view model, raising a change notification whenever the base class swaps that
 * view model.
 */
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab
{
    public class TrafficXpertTabViewModel : TabViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TrafficXpertTabViewModel(ViewModelContext viewModelContext, CellLayoutTab.CellLayoutTabEnvironment tabEnvironment, TabDefinitionModel tabDefinition)
            : base(viewModelContext, tabEnvironment, tabDefinition)
        {
        }

        /// <summary>
        /// TabMode as TrafficXpertTabModeViewModel.
        /// </summary>
        public TrafficXpertTabModeViewModel TrafficXpertTabModeViewModel
        {
            // Returns null when the current mode view model is of another type, or when none is
            // set.
            get { return TabModeViewModel as TrafficXpertTabModeViewModel; }
        }

        /// <summary>
        /// Notifies the view when the associated TabMode is changed.
        /// </summary>
        protected override void OnTabModeViewModelChanged()
        {
            base.OnTabModeViewModelChanged();
            // The typed property has no setter of its own, so bindings to it refresh only through
            // this notification.
            NotifyPropertyChanged("TrafficXpertTabModeViewModel");
        }
    }
}
