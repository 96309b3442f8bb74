using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.UI.Tab;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;
using MonitorModel = Dranetia.Phoenix.Common.Model.MonitorModel;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Keeps the monitor walls of the system and their cell layouts in step with the server (see MonitorWallManager).
    /// </summary>
    public interface IMonitorWallManager
    {
        IAsyncCommand LayoutSelectedCommand { get; }
        Task<IList<MonitorWallModel>> GetMonitorWalls();
        void Register(MonitorViewer monitorViewer);
        void Unregister(MonitorViewer monitorViewer, string monitorID);
        Task UpdateLayoutAsync(Dranetia.Phoenix.Common.Model.MonitorModel monitor, object tabDefinitionObj);
        void OnMonitorUpdated(Dranetia.Phoenix.Common.Model.MonitorModel updatedMonitor);
        void PopulateCellLayouts(Dranetia.Phoenix.Common.Model.MonitorModel monitor);
        void OnMonitorCellUpdated(MonitorCellModel updatedMonitorCell);
    }
}
