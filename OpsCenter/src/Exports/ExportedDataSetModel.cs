/*
 * Wraps one ISerExport for the export list. Most properties read and write through to the export
 * and raise change notifications only when a value differs, while owner names are cached locally.
 * It also tracks a single download of the export. ExportDownloadProgressChanged is called as bytes
 * arrive and ExportDownloadCompleted at the end. The progress checks test free space on the target
 * drive and may cancel through CancellationToken, recording a reason. ExportDownloadCompleted
 * reads and resets that reason, deletes the partial file and shows dialogs.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.Tooltip;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using System.IO;
using System.Threading;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// The view model for ExportedDataSetView
  /// </summary>
  public class ExportedDataSetModel : SeObservableObject, IHaveTooltip
  {
    private bool _isDropDownButtonOpen;
    private bool _isRestoring;
    private string _owner;
    private string _ownerFriendlyName;
    private double _size;
    private bool _hasDeleteExportPermission;
    private bool _hasDownloadExportPermission;
    private bool _downloadStarted;
    private bool _downloadCompleted;
    private DateTime _downloadInitiatedTime;
    private double _downloadBytesReceived;
    private bool _isSelected;

    private enum ExportDownloadCancelReason
    {
      None,
      LowDiskSpace,
      UserCanceled

    }

    private enum ExportDownloadActions
    {
      Continue,
      Cancel
    }

    /// <summary>
    /// Set by the progress checks, then read and reset to None by ExportDownloadCompleted.
    /// </summary>
    private ExportDownloadCancelReason _cancelReason;
    /// <summary>
    /// Once set, further progress reports are ignored until ExportDownloadCompleted clears it, so
    /// cancellation is requested at most once per download.
    /// </summary>
    private bool _downloadCanceled;

    public ExportedDataSetModel(ISerExport export)
    {
      Export = export;
      // Permissions are copied from the export once here; later reads use these copies unless the
      // properties are set again.
      HasDownloadExportPermission = export.HasDownloadExportPermission;
      HasDeleteExportPermission = export.CanDelete;
    }

    /// <summary>
    /// The ISerSystem interface of the current security manager
    /// </summary>
    public ISerSystem SerSystem
    {
      // Resolved from the container on every read, so it follows whichever security manager is
      // registered at that moment.
      get { return ViewModelLocator.Container.Resolve<ISecurityManager>().SerSystem; }
    }

    /// <summary>
    /// The Export interface to compare SortBy value
    /// </summary>
    public ISerExport Export { get; set; }

    /// <summary>
    /// The name of the Export
    /// </summary>
    public string Name
    {
      get { return Export.Name; }
      set
      {
        if (Export.Name.IsDifferent(value))
        {
          Export.Name = value;
          NotifyPropertyChanged("Name");
        }
      }
    }

    /// <summary>
    /// The export completion time
    /// </summary>
    public DateTime Completed
    {
      get { return Export.Completed; }
      set
      {
        if (Export.Completed != value)
        {
          Export.Completed = value;
          NotifyPropertyChanged("Completed");
        }
      }
    }

    /// <summary>
    /// The Export initiated time
    /// </summary>
    public DateTime Initiated
    {
      get { return Export.Initiated; }
      set
      {
        if (Export.Initiated != value)
        {
          Export.Initiated = value;
          NotifyPropertyChanged("Initiated");
        }
      }
    }

    /// <summary>
    /// The Export time remaining.
    /// </summary>
    public TimeSpan Remaining
    {
      get
      {
        // A missing export or a non-positive Remaining both yield zero; for example, -5 seconds
        // shows as 00:00:00.
        int remainingSeconds = 0;
        if (Export != null && Export.Remaining > 0)
        {
          remainingSeconds = Export.Remaining;
        }

        return TimeSpan.FromSeconds(remainingSeconds);
      }
      set
      {
        // Fractional seconds are truncated, so 90.7 seconds stores 90, and a later 90.2 raises no
        // notification.
        int remaining = (int)value.TotalSeconds;
        if (Export.Remaining != remaining)
        {
          Export.Remaining = remaining;
          NotifyPropertyChanged("Remaining");
        }
      }
    }

    /// <summary>
    /// The percentage the export is completed
    /// </summary>
    public float PercentComplete
    {
      get { return Export.PercentComplete; }
      set
      {
        if (Export.PercentComplete != value)
        {
          Export.PercentComplete = value;
          NotifyPropertyChanged("PercentComplete");
        }
      }
    }

    /// <summary>
    /// The status of the export
    /// </summary>
    public ExportStatus Status
    {
      get { return Export.Status; }
      set
      {
        if (Export.Status != value)
        {
          Export.Status = value;
          NotifyPropertyChanged("Status");
        }
      }
    }

    /// <summary>
    /// The owner of the export
    /// </summary>
    public string Owner
    {
      get
      {
        // Recomputed only while the cache is null or empty; an export owned by the signed-in user
        // shows ExportOwnerIsMeText instead of the account name.
        if (string.IsNullOrEmpty(_owner))
        {
          _owner = Export.Owner;
          if (_owner == SerSystem.UserName)
            _owner = PhoenixStrings.ExportOwnerIsMeText;
        }
        return _owner;
      }
      set { Set(ref _owner, value); }
    }

    /// <summary>
    /// The name of the owner for the Export
    /// </summary>
    public string OwnerFriendlyName
    {
      get
      {
        if (string.IsNullOrEmpty(_ownerFriendlyName))
        {
          // Only a non-empty friendly name stays cached. Otherwise the owner account with a
          // trailing @LOCAL removed is returned and recomputed on each read; for example,
          // ops@LOCAL becomes ops.
          _ownerFriendlyName = Export.EmbeddedResources?.User?.FriendlyName;
        }
        return _ownerFriendlyName ?? StripLocalFromUpn(Export.Owner);
      }
      set { Set(ref _ownerFriendlyName, value); }
    }

    public string GetTooltip(string tooltip = "")
    {
      // The embedded user's tooltip is preferred, with OwnerFriendlyName as the fallback.
      return Export.EmbeddedResources?.User?.GetTooltip() ?? OwnerFriendlyName;
    }

    /// <summary>
    /// The size of the export file
    /// </summary>
    public double Size
    {
      get
      {
        // Recomputed from the export's kilobyte size on every read; for example, 2048 KB reads as
        // 2,097,152 bytes.
        _size = Export.Size * 1024; //convert from KB to bytes
        return _size;
      }
      set { Set(ref _size, value); }
    }
    /// <summary>
    /// The user has the delete permission for this export.
    /// </summary>
    public bool HasDeleteExportPermission
    {
      get { return _hasDeleteExportPermission; }
      set { Set(ref _hasDeleteExportPermission, value); }
    }

    /// <summary>
    /// The user has the download permission for this export.
    /// </summary>
    public bool HasDownloadExportPermission
    {
      get { return _hasDownloadExportPermission; }
      set { Set(ref _hasDownloadExportPermission, value); }
    }

    /// <summary>
    /// The Export initiated date and time
    /// </summary>
    public DateTime ExportInitiatedTime
    {
      // Shares Export.Initiated with Initiated but raises its own property name, so a write here
      // notifies only ExportInitiatedTime bindings.
      get { return Export.Initiated; }
      set
      {
        if (Export.Initiated != value)
        {
          Export.Initiated = value;
          NotifyPropertyChanged("ExportInitiatedTime");
        }
      }
    }

    public bool DownloadStarted
    {
      get { return _downloadStarted; }
      set { Set(ref _downloadStarted, value); }
    }

    public bool DownloadCompleted
    {
      get { return _downloadCompleted; }
      set { Set(ref _downloadCompleted, value); }
    }

    public DateTime DownloadInitiatedTime
    {
      get { return _downloadInitiatedTime; }
      set { Set(ref _downloadInitiatedTime, value); }
    }
    public double DownloadBytesReceived
    {
      get { return _downloadBytesReceived; }
      set { Set(ref _downloadBytesReceived, value); }
    }
    public string DownloadFilePath { get; set; }
    public bool IsSelected
    {
      get { return _isSelected; }
      set { Set(ref _isSelected, value); }
    }

    /// <summary>
    /// Supplied by the download caller; the progress checks only call Cancel on it and skip that
    /// call when it is null.
    /// </summary>
    public CancellationTokenSource CancellationToken { get; set; }
    public IGlobalWindowManager GlobalWindowManager { get; set; }

    public void ExportDownloadProgressChanged(long bytesReceived)
    {
      if (_downloadCanceled)
        return;

      DownloadBytesReceived = bytesReceived;

      // The drive is found by matching the root of the target path against ready drives, such as
      // D:\ for D:\Exports\a.zip. An unready or unmatched drive skips both space checks.
      var fileInfo = new FileInfo(DownloadFilePath);
      string dirRoot = fileInfo.Directory.Root.Name;
      var targetDriveInfo = DriveInfo.GetDrives().FirstOrDefault(x => x.IsReady && x.Name == dirRoot);
      
      // Fixed drives must keep MinimumDiskSpaceToDownloadExport free after the full export size.
      // For example, 5 GB free minus a 4 GB export leaves 1 GB, which cancels the download if the
      // setting is larger. Drive types other than fixed, removable and CD-ROM are not checked.
      if (targetDriveInfo != null
        && targetDriveInfo.DriveType == DriveType.Fixed
        && targetDriveInfo.TotalFreeSpace - Size < Settings.Default.MinimumDiskSpaceToDownloadExport)
      {
        _downloadCanceled = true;
        if (CancellationToken != null)
        {
          CancellationToken.Cancel();
          _cancelReason = ExportDownloadCancelReason.LowDiskSpace;
        }
      }

      if (targetDriveInfo != null)
      {
        // Removable and CD-ROM drives use the same free-space-minus-size test against the separate
        // MinimumExternalDiskSpaceToDownloadExport threshold.
        if (targetDriveInfo.DriveType == DriveType.Removable || targetDriveInfo.DriveType == DriveType.CDRom)
        {
          if (targetDriveInfo.TotalFreeSpace - Size < Settings.Default.MinimumExternalDiskSpaceToDownloadExport)
          {
            _downloadCanceled = true;
            if (CancellationToken != null)
            {
              CancellationToken.Cancel();
              _cancelReason = ExportDownloadCancelReason.LowDiskSpace;
            }
          }
        }
      }
    }

    public void ExportDownloadCompleted(bool cancelled, string userMessage)
    {
      Messenger.Default.Send(new ExportDownloadCompletedMessage(this));
      // The reason is captured before it is reset so the low-disk dialog below can still be
      // chosen. Clearing the flags lets the next download report progress again.
      var cancelReason = _cancelReason;
      _cancelReason = ExportDownloadCancelReason.None;
      _downloadCanceled = false;
      DownloadStarted = false;

      // clear the download progress bar only if not cancelled.
      if (!cancelled)
      {
        DownloadCompleted = true;
      }

      DownloadBytesReceived = 0;

      // Cleanup and dialogs follow only a cancelled download with a known target path. The partial
      // file is deleted and the path cleared before any dialog, and with no GlobalWindowManager
      // the method ends after the delete. Low disk space and a non-empty userMessage each show
      // their own dialog, so both can appear.
      if (cancelled && !string.IsNullOrEmpty(DownloadFilePath))
      {
        try
        {
          File.Delete(DownloadFilePath);
          DownloadFilePath = string.Empty;
          if (GlobalWindowManager == null)
            return;

          if (cancelReason == ExportDownloadCancelReason.LowDiskSpace)
          {
            string message = string.Format(PhoenixStrings.ExportDownloadAbortedMessage);
            GlobalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.LowDiskSpace,
              message,
              new DialogButtonCancel(PhoenixStrings.OkButton)), (ISerWindow)null);
          }

          if (!string.IsNullOrEmpty(userMessage))
          {
            string message = string.Format(PhoenixStrings.ExportDownloadFailMessage, Name);
            GlobalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.ExportDownloadFailed,
              message,
              new DialogButtonCancel(PhoenixStrings.OkButton)), (ISerWindow)null);
          }

        }
        catch (IOException e)
        {
          // Do nothing.
          // Attempting to delete the file could fail if the file is on a disconnected device (e.g. a removable device).
          // In this scenario the file would have never been downloaded in the first place.
          Log.DebugException(e);
        }
      }
    }

    private string StripLocalFromUpn(string upn)
    {
      // EndsWith here is case-sensitive, so only the exact uppercase suffix is stripped.
      if (upn != null && upn.EndsWith("@LOCAL"))
      {
        return upn.Substring(0, upn.Length - "@LOCAL".Length);
      }
      return upn;
    }

    /// <summary>
    /// The button to display the drop down menu has been clicked.
    /// </summary>
    public bool IsDropDownButtonOpen
    {
      get { return _isDropDownButtonOpen; }
      set { Set(ref _isDropDownButtonOpen, value); }
    }

    /// <summary>
    /// The Export is being restored from the archive.
    /// </summary>
    public bool IsRestoring
    {
      get { return _isRestoring; }
      set { Set(ref _isRestoring, value); }
    }
  }
}
