using System.Reactive.Disposables;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Manages logic for interacting with CollabTabModes
    /// </summary>
    public class CollabTabModeViewModel : TabModeViewModel
    {
        /// <summary>
        /// Constructs a new CollabTabModeViewModel
        /// </summary>
        /// <param name="tabMode">The tab mode this ViewModel wraps</param>
        /// <param name="parentTabViewModel">The tab that this is a member of</param>
        public CollabTabModeViewModel(ISecurityManager securityManager, ISchedulerFactory schedulerFactory, CollabTabModeModel tabMode, TabViewModel parentTabViewModel)
            : base(securityManager, schedulerFactory, tabMode, parentTabViewModel)
        {

        }
    }
}
