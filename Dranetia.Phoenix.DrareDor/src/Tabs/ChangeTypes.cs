/*
 * Enumerates change categories and the kind of change applied to an item.
 */
using System.Runtime.Remoting.Contexts;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.Shared;
using Dranetia.Phoenix.DrareDor.Messages;
using Unity;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    public enum ChangeCaseTypes
    {
        NONE,
        /// <summary>
        /// NONE is 0 and the other members are fixed at 7 through 10, so values 1 to 6 name no
        /// member.
        /// </summary>
        CONFIG = 7,
        DEVICE = 8,
        SITE = 9,
        FILE_INFO = 10,
    }

    public enum ChangeTypes
    {
        /// <summary>
        /// Failure is first, so a default ChangeTypes value reads as Failure, not Add.
        /// </summary>
        Failure,
        Add,
        Update,
        Delete
    }
}
