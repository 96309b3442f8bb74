/*
 * Describes database backup state: backups exist, one is in progress, none exist, they are
 * loading, or a backup failed.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.Shared;
using Unity;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public enum DbBackupState
    {
        /// <summary>
        /// BackupsExist is the zero value, so an unset state reads as BackupsExist, not
        /// LoadingBackups.
        /// </summary>
        BackupsExist,
        BackupInProgress,
        NoBackups,
        LoadingBackups,
        BackupFailed
    }
}
