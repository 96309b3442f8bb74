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
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Manages logic for interacting with NormalTabModes
    /// </summary>
    public class NormalTabModeViewModel : TabModeViewModel
    {
        /// <inheritdoc />
        public NormalTabModeViewModel(ISecurityManager securityManager, ISchedulerFactory schedulerFactory, NormalTabModeModel tabMode, TabViewModel parentTabViewModel)
            : base(securityManager, schedulerFactory, tabMode, parentTabViewModel)
        {
        }
    }
}
