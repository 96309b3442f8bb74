using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dragon.DragonEvent;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Navigation;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.TreeData;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Communication.Playback;
using Dranetia.Phoenix.UI.Batch;
using Dranetia.Phoenix.UI.Grid;
using Dranetia.Phoenix.UI.Position;
using Dranetia.Phoenix.UI.Prime.Explorer;
using Dranetia.Phoenix.UI.Prime.Options;
using Dranetia.Phoenix.UI.Prime.PrimeApp;
using Dranetia.Phoenix.UI.Prime.TimeNavigation;
using Dranetia.Phoenix.UI.Prime.Video;
using Dranetia.Phoenix.UI.Prime.Video.Grid;
using Dranetia.Phoenix.UI.Tab.Grid;
using Dranetia.Phoenix.UI.Tab.TabMode.TabModeHeaders;
using Dranetia.Phoenix.UI.TabMode.Expanded;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// A ViewModel that exposes functionalty to interact with a InvestigationTabModeModel
    /// </summary>
    public class InvestigationTabModeViewModel : TabModeViewModel
    {
        #region Constructors

        /// <summary>
        /// Constructs a new InvestigationTabModeViewModel
        /// </summary>
        /// <param name="tabMode">The tab mode that this wraps</param>
        /// <param name="parentTabViewModel">The tab that this is a member of</param>
        public InvestigationTabModeViewModel(ISecurityManager securityManager, ISchedulerFactory schedulerFactory, InvestigationTabModeModel tabMode, TabViewModel parentTabViewModel)
            : base (securityManager, schedulerFactory, tabMode, parentTabViewModel)
        {
        }
        #endregion Constructors

    }
}
