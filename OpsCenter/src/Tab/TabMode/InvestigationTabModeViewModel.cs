using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;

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
