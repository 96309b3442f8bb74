using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Mail;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Serenity.Utils;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Instance fields hold paths stamped by SetFolderNames, so GetDefaultSupportLogsFileName must
    /// run before ZipAllLogFiles, GetSystemLogs or ClearServerLogs.
    /// </summary>
    public class LogToSupportHelper
    {
        public static readonly string CommonAppDataFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dranetia");

        private static readonly string EmailRecipient = "support@vendor.example";
        private static readonly string EmailSubject = "Dranetia VideoXpert OpsCenter Logs";

        // File names.
        private string _currentDateTime;
        private string _localTempZippedDestinationFolder;
        private string _localLogsZipFilePath;
        private string _tempLocalLogFiles;
        private string _serverLogFiles;

        // System/Decoder log retrieval.
        private readonly IDecoderLogsForSupport _decoderLogsForSupport;

        public LogToSupportHelper(IDecoderLogsForSupport decoderLogsForSupport)
        {
            _decoderLogsForSupport = decoderLogsForSupport;
        }

        /// <summary>
        /// Returns the default Zip filename based on the current datetime.
        /// </summary>
        public string GetDefaultSupportLogsFileName()
        {
            // Each call makes a new timestamp, such as 20240102030405, and renames every temp
            // folder. Later steps therefore use the names from the most recent call.
            SetFolderNames();
            return $"SupportLogs-{_currentDateTime}.zip";
        }

        /// <summary>
        /// This method copies log files from various directories into a temp location, zips those,
        /// then deletes the temp locations.
        /// </summary>
        public async Task ZipAndMailLogs(string appInfo, string zippedSupportFileNamePath)
        {
            try
            {
                // A failed zip is only logged. The mail dialog still opens whenever a path was
                // given, even if no archive was written to it.
                await ZipAllLogFiles(zippedSupportFileNamePath);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            if (!zippedSupportFileNamePath.IsNullOrEmpty())
            {
                var message = new MapiMailMessage(EmailSubject, appInfo);
                message.Recipients.Add(EmailRecipient);
                message.Files.Add(zippedSupportFileNamePath);
                message.ShowDialog(false);
            }
        }

        /// <summary>
        /// Top-level method that handles zipping set of files and directories that reside on the
        /// file system and also includes download of decoder logs.
        /// </summary>
        public Task ZipAllLogFiles(string zippedSupportFileNamePath)
        {
            return Task.Run(async () =>
            {
                ClearFolder(_tempLocalLogFiles);

                // Collects every folder named Logs under the common app data folder. Each one is
                // copied under the name of its parent folder, so ...\Dranetia\Client\Logs becomes
                // TempLocalLogs-...\Client.
                foreach (string logsFolder in SafeFileEnumerator.EnumerateDirectories(CommonAppDataFolder, @"Logs", SearchOption.AllDirectories))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    string[] parts = logsFolder.Split('\\');
                    // Needs at least two path segments. Two Logs folders with the same parent name
                    // would land in the same destination, and File.Copy would throw on a duplicate
                    // file.
                    string folder = parts[parts.Length - 2];

                    string destFolder = $@"{_tempLocalLogFiles}\{folder}";
                    CopyFolder(logsFolder, destFolder);
                }

                // Get decoder logs and add to zip archive.
                ClearFolder(_localTempZippedDestinationFolder);
                // Created after clearing because decoder logs and logs.zip are written into this
                // folder before it is zipped.
                Directory.CreateDirectory(_localTempZippedDestinationFolder);

                await _decoderLogsForSupport.GetLogsFromDecoders(_localTempZippedDestinationFolder);

                // Create archive of local PlayerFramework logs only.
                ZipFile.CreateFromDirectory(_tempLocalLogFiles, _localLogsZipFilePath);

                // The local logs.zip sits inside the folder zipped next, so the final archive
                // holds decoder logs plus the local logs as a nested zip.
                Directory.CreateDirectory(Path.GetDirectoryName(zippedSupportFileNamePath));
                ZipFile.CreateFromDirectory(_localTempZippedDestinationFolder, zippedSupportFileNamePath);

                ClearFolder(_localTempZippedDestinationFolder);
                ClearFolder(_tempLocalLogFiles);
                // Server logs fetched by GetSystemLogs are removed along with their
                // ServerLogs-timestamp parent folder, not just the inner Logs folder.
                ClearFolder(Directory.GetParent(_serverLogFiles).FullName);
            });
        }

        /// <summary>
        /// A missing folder is not an error. An existing one is deleted recursively.
        /// </summary>
        private void ClearFolder(string folderName)
        {
            if (!Directory.Exists(folderName))
            {
                return;
            }
            Directory.Delete(folderName, true);
        }

        /// <summary>
        /// Recursive copy. File.Copy does not overwrite, so the destination is expected to be
        /// fresh.
        /// </summary>
        private void CopyFolder(string sourceFolder, string destinationFolder)
        {
            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            foreach (var file in Directory.GetFiles(sourceFolder))
            {
                var name = Path.GetFileName(file);
                var dest = Path.Combine(destinationFolder, name);
                File.Copy(file, dest);
            }

            foreach (var folder in Directory.GetDirectories(sourceFolder))
            {
                var name = Path.GetFileName(folder);
                var dest = Path.Combine(destinationFolder, name);
                CopyFolder(folder, dest);
            }
        }

        private void SetFolderNames()
        {
            _currentDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            _localTempZippedDestinationFolder = Path.Combine(
                CommonAppDataFolder, $"TempZippedLogs-{_currentDateTime}");
            _localLogsZipFilePath = Path.Combine(
                CommonAppDataFolder, _localTempZippedDestinationFolder, "logs.zip");
            _tempLocalLogFiles = Path.Combine(CommonAppDataFolder, $"TempLocalLogs-{_currentDateTime}");
            _serverLogFiles = Path.Combine(CommonAppDataFolder, $"ServerLogs-{_currentDateTime}", "Logs");
        }

        /// <summary>
        /// Clear a temporary log files created from analytic server logs, which are not cleared during export.
        /// </summary>
        public void ClearServerLogs()
        {
            ClearFolder(Directory.GetParent(_serverLogFiles).FullName);
        }

        /// <summary>
        /// Gets the logs for the specified system's device and stores them in the server logs folder
        /// within the CommonAppDataFolder (e.g. ProgramData).
        /// Log file naming is based on the log id of the device.
        /// </summary>
        /// <param name="logInitiatedDateTime">Only logs initiated at or after this time are retrieved.</param>
        public async Task<string> GetSystemLogs(ISerSystem system, DateTime? logInitiatedDateTime = null)
        {
            string zipFileName = null;

            try
            {
                // Errors, including a missing device, are only logged. The method returns null in
                // every case.
                if (!Directory.Exists(_serverLogFiles))
                {
                    Directory.CreateDirectory(_serverLogFiles);
                }

                if (system.HasDeviceLink)
                {
                    var device = await system.GetSystemDeviceAsync();
                    if (device != null)
                    {
                        foreach (ISerLog log in (await device.GetSerLogs()).Logs)
                        {
                            if (logInitiatedDateTime == null || log.Initiated >= logInitiatedDateTime)
                            {
                                var zipFilePath = $@"{_serverLogFiles}/Server-{log.Id}-Log.zip";
                                await log.GetLogData(zipFilePath);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return zipFileName;
        }

        /// <summary>
        /// Request the system device to create a new log collection.
        /// </summary>
        public async Task<bool> RequestSystemLogs(ISerSystem system)
        {
            try
            {
                if (system.HasDeviceLink)
                {
                    var device = await system.GetSystemDeviceAsync();
                    if (device != null)
                    {
                        ISerLogs logs = await device.GetSerLogs();
                        if (logs != null)
                        {
                            await logs.RequestAddLogAsync();
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return false;
        }
    }
}
