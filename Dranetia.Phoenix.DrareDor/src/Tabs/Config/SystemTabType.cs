/*
 * Names the system configuration tabs: general settings, aggregation, LDAP, database backups, SMTP
 * and SMS.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Unity;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Declared internal, so only code in this assembly can use it. GENERAL_SETTINGS is the zero
    /// and default value.
    /// </summary>
    internal enum SystemTabType 
    { 
        GENERAL_SETTINGS, 
        AGGREGATION, 
        LDAP, 
        DB_BACKUPS, 
        SMTP, 
        SMS 
    }
}
