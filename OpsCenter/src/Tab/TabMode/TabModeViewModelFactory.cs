/*
 * Maps each tab-mode model to the view model for its concrete type, passing the security manager,
 * the scheduler factory and the parent tab view model to every result. The sequence modes also get
 * a new cell sequencer built from the same model. Only the alarm-sequence mode also receives the
 * custom UI component and the alerts manager.
 */
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    public class TabModeViewModelFactory : ITabModeViewModelFactory
    {
         private readonly ISecurityManager _securityManager;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly ICustomUiComponent _customUiComponent;
        private readonly IAlertsManager _alertsManager;

	    /// <summary>
	    /// The constructor stores the four services unchanged and does no null checks.
	    /// </summary>
	    public TabModeViewModelFactory(
        ISecurityManager securityManager,
        ISchedulerFactory schedulerFactory,
        ICustomUiComponent customUiComponent,
        IAlertsManager alertsManager)
      {
          _securityManager = securityManager;
          _schedulerFactory = schedulerFactory;
          _customUiComponent = customUiComponent;
          _alertsManager = alertsManager;
      }
        public TabModeViewModel CreateTabModeViewModel(TabModeModel tabMode, TabViewModel parentTabViewModel)
        {
            // The type tests run in order and the first match wins, so a model that is an instance
            // of more than one of these types takes the earlier branch; for example,
            // AlarmSequenceTabModeModel is tested before SequenceTabModeModel.
            if (tabMode is CollabTabModeModel)
            {
                return new CollabTabModeViewModel(_securityManager, _schedulerFactory, tabMode as CollabTabModeModel, parentTabViewModel);
            }
            if (tabMode is InvestigationTabModeModel)
            {
                return new InvestigationTabModeViewModel(_securityManager, _schedulerFactory, tabMode as InvestigationTabModeModel, parentTabViewModel);
            }
            if (tabMode is NormalTabModeModel)
            {
                return new NormalTabModeViewModel(_securityManager, _schedulerFactory, tabMode as NormalTabModeModel, parentTabViewModel);
            }
            if (tabMode is AlarmSequenceTabModeModel)
            {
                var alarmMode =  tabMode as AlarmSequenceTabModeModel;
                // Each call builds its own AlarmCellSequencer from this model, so a sequencer is
                // never shared between view models.
                return new AlarmSequenceTabModeViewModel(_securityManager, _schedulerFactory, alarmMode, parentTabViewModel, _customUiComponent, new AlarmCellSequencer(alarmMode, _schedulerFactory),_alertsManager);
            }
            if (tabMode is SequenceTabModeModel)
            {
                var seqModel = tabMode as SequenceTabModeModel;
                // As in the alarm branch, a new CellSequencer is made for each view model from the
                // same sequence model and scheduler factory.
                return new SequenceTabModeViewModel(_securityManager, _schedulerFactory, seqModel, parentTabViewModel, new CellSequencer(seqModel, _schedulerFactory));
            }
            // Any other mode type gives null, and so does a null tabMode because "is" is false for
            // null, so callers must handle a null result.
            return null;
        }
    }
}
