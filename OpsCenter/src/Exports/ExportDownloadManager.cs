/*
 * Starts export downloads and tracks the ones in progress. DownloadExportAsync marks the model as
 * started, can copy player executables next to the target file, gives the model a new
 * CancellationTokenSource, adds it to DownloadExportList and starts the export's own asynchronous
 * download with progress and completion callbacks. An entry leaves the list when an
 * ExportDownloadCompletedMessage for it arrives through the messenger. CancelAllDownloadingExports
 * cancels each listed entry that has started. Adding, removing and cancelling all hold the same
 * lock. DownloadExportRequest carries the target path, the model and the option for one download.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.PluginHost;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Dranetia.Phoenix.UI.Exports
{
    public class ExportDownloadManager
    {
        /// <summary>
        /// A folder name resolved against the directory of the executing assembly.
        /// </summary>
        private const string EXPORT_PLAYER_PATH = "VideoXpert Player";
        /// <summary>
        /// A wildcard pattern for Directory.GetFiles; every file it matches gets copied.
        /// </summary>
        private const string EXPORT_PLAYER_EXE = "VideoXpert VxPlayer SFX*.exe";
        private readonly ISecurityManager _securityManager;   

        /// <summary>
        /// List of all exports currenty downloading
        /// </summary>
        public List<ExportedDataSetModel> DownloadExportList { get; }

        private readonly object _locker = new object();        

        public ExportDownloadManager(ISecurityManager securityManager)
        {
            DownloadExportList = new List<ExportedDataSetModel>();
            _securityManager = securityManager;
            // Without this registration, finished downloads would never leave DownloadExportList.
            Messenger.Default.Register<ExportDownloadCompletedMessage>(this, ExportDownloadCompletedMessageReceived);
        }

        internal void DownloadExportAsync(DownloadExportRequest downloadExportRequest)
        {
            if (downloadExportRequest == null)
            {
                Log.Debug("DownloadExportRequest is null.");
                return;
            }

            try
            {
                 // Sets the started flag and start time through DispatchHelper against
                 // Application.Current. CancelAllDownloadingExports only cancels entries whose
                 // DownloadStarted is true.
                 Common.Threading.DispatchHelper.DispatchIfNeeded(Application.Current, () =>
                {
                    downloadExportRequest.ExportedDataModel.DownloadStarted = true;                   
                    downloadExportRequest.ExportedDataModel.DownloadInitiatedTime = DateTime.Now.ToLocalTime();
                });

                if (downloadExportRequest.DownloadExportOption == DownloadExportOption.DownloadExportWithPlayer)
                {
                    var downloadExportPlayerPath = Path.Combine(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), EXPORT_PLAYER_PATH);

                    // If the player folder is missing, the download goes ahead without copying the
                    // player.
                    if (Directory.Exists(downloadExportPlayerPath))
                    {
                        //Get the downloaded export directory
                        var exportFile = new FileInfo(downloadExportRequest.FilePath);
                        var exportDirectory = exportFile.Directory.FullName;

                        //Get Player in the directory and copy it in the exports directory
                        var playerPath = Directory.GetFiles(downloadExportPlayerPath, EXPORT_PLAYER_EXE, SearchOption.TopDirectoryOnly);
                        foreach (var file in playerPath)
                        {
                            try
                            {
                                // The destination swaps the player folder prefix of the path for
                                // the export directory and keeps the file name, and an existing
                                // copy is overwritten. A failed copy is logged and the loop goes
                                // on.
                                File.Copy(file, file.Replace(downloadExportPlayerPath, exportDirectory), true);
                            }
                            catch (Exception ex)
                            {
                                Log.DebugException(ex);
                            }
                        }
                    }
                }

                // Each request gets its own token source, which replaces any the model had before,
                // and this token is the one CancelAllDownloadingExports cancels.
                downloadExportRequest.ExportedDataModel.CancellationToken = new CancellationTokenSource();
                var downloadCallback = new SerDownloadCallbacks(downloadExportRequest.ExportedDataModel.ExportDownloadProgressChanged,
                    downloadExportRequest.ExportedDataModel.ExportDownloadCompleted, downloadExportRequest.ExportedDataModel.CancellationToken);

                // The entry is added before the download starts, so it is already listed when the
                // export reports progress or completion.
                RegisterDownloadExport(downloadExportRequest.ExportedDataModel);
                downloadExportRequest.ExportedDataModel.Export.DownloadExportAsync(downloadExportRequest.FilePath, downloadCallback);
            }
            catch (Exception ex)
            {
                // Any failure in this method is only logged at debug level, and the caller gets no
                // signal.
                Log.DebugException(ex);
            }
        }

        private void ExportDownloadCompletedMessageReceived(ExportDownloadCompletedMessage obj)
        {
            if (obj != null && obj.ExportedDataSetModel != null)
            {
                // The entry is found by the model instance that the message carries.
                UnRegisterDownloadExport(obj.ExportedDataSetModel);
            }
        }

        private void  RegisterDownloadExport(ExportedDataSetModel exportedDataSetModel)
        {
            lock (_locker)
            {               
                DownloadExportList.Add(exportedDataSetModel);
            }
        }

        private void UnRegisterDownloadExport(ExportedDataSetModel exportedDataSetModel)
        {
            lock (_locker)
            {
                if (DownloadExportList != null)
                {
                    if (DownloadExportList.Contains(exportedDataSetModel))
                    {
                        // List.Remove takes out only the first match, so a model registered twice
                        // leaves one entry behind.
                        DownloadExportList.Remove(exportedDataSetModel);
                    }
                }
            }
        }

        //Cancel All downloading Exports 
        public void CancelAllDownloadingExports()
        {
            lock (_locker)
            {
                foreach (var downloadExport in DownloadExportList)
                {
                    // Entries not yet flagged as started are skipped, and nothing is removed here;
                    // entries leave the list only on completion messages.
                    if (downloadExport.DownloadStarted)
                    {
                        downloadExport.CancellationToken.Cancel();
                    }
                }
            }
        }
    }

    public class DownloadExportRequest
    {
        public DownloadExportRequest(string filePath, ExportedDataSetModel exportedDataModel, DownloadExportOption downloadExportOption)
        {
            FilePath = filePath;
            ExportedDataModel = exportedDataModel;
            DownloadExportOption = downloadExportOption;
        }

        public string FilePath { get; set; }
        public ExportedDataSetModel ExportedDataModel { get; set; }
        public DownloadExportOption DownloadExportOption { get; set; }
    }
}
