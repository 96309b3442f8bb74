using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dragon;
using Dranetia.Phoenix.Common.Dragon.DragonEvent;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.TreeData;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.VirtualMatrix;
using Dranetia.Phoenix.Communication.Playback;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Sites.Tours;
using Dranetia.Phoenix.Services.Operator;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.Shared.VirtualMatrix;
using Dranetia.Phoenix.UI.Batch;
using Dranetia.Phoenix.UI.Grid;
using Dranetia.Phoenix.UI.Position;
using Dranetia.Phoenix.UI.Prime.Explorer;
using Dranetia.Phoenix.UI.Prime.Options;
using Dranetia.Phoenix.UI.Prime.PrimeApp;
using Dranetia.Phoenix.UI.Prime.Video;
using Dranetia.Phoenix.UI.Prime.Video.Grid;
using Dranetia.Phoenix.UI.Prime.Video.Grid.QuickPlay;
using Dranetia.Phoenix.UI.Prime.VirtualMatrix;
using Dranetia.Phoenix.UI.Tab.Grid;
using Dranetia.Phoenix.UI.Tab.TabMode.Grid;
using Dranetia.Phoenix.UI.Tab.TabMode.TabModeHeaders;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using ObservableData = Dranetia.Serenity.Data.ObservableData;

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
