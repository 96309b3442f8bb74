/*
 * Packages the application's log folder into a timestamped zip and opens a mail dialog with that
 * zip attached. ZipAndMailLogs awaits ZipAllLogFiles, which works on a worker thread. It clears
 * and refills a staging folder through ClearFolder and CopyFolder, zips the staging folder into
 * the support folder, and then deletes the staging folders. Any exception from that chain is
 * logged and leaves the path null, so no mail dialog appears. Every folder path is built from
 * CommonAppDataFolder.
 */
using System;
using Dranetia.Phoenix.Common.Logging;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Mail;
using System.Windows;
using System.Windows.Forms;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    public class LogToSupportHelper
    {
        /// <summary>
        /// Machine-wide program data folder shared by all users; every path field below is a
        /// subfolder of it, so changing it moves all log locations at once.
        /// </summary>
        public static readonly string CommonAppDataFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"Dranetia\VxToolbox");

        private readonly string _localTempZippedDestinationFolder =
            Path.Combine(CommonAppDataFolder, @"TempZippedLogs");

        private readonly string _localLogsZipFilePath = Path.Combine(CommonAppDataFolder, @"TempZippedLogs\logs.zip");
        private readonly string _localLogsPath = Path.Combine(CommonAppDataFolder, @"Logs");
        private readonly string _tempLocalLogFiles = Path.Combine(CommonAppDataFolder, @"TempLocalLogs");
        /// <summary>
        /// This folder is created but never deleted here, unlike the two staging folders, so each
        /// call leaves one more zip behind after mailing.
        /// </summary>
        private readonly string _zippedSupportLogsPath = Path.Combine(CommonAppDataFolder, @"ZippedSupportLogs");

        private readonly string _emailRecipient = "support@vendor.example";
        private readonly string _emailSubject = "VxToolbox Logs";

        public async Task ZipAndMailLogs(string appInfo, IFileIO fileIO)
        {
            // Stays null when zipping throws, and the null check below then skips the mail dialog.
            string zippedSupportFileNamePath = null;

            try
            {
                zippedSupportFileNamePath = await ZipAllLogFiles();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            if (!zippedSupportFileNamePath.IsNullOrEmpty())
            {
                MapiMailMessage message = new MapiMailMessage(_emailSubject, appInfo);
                message.Recipients.Add(_emailRecipient);
                message.Files.Add(zippedSupportFileNamePath);
                message.ShowDialog(true);
            }
        }

        /// <summary>
        /// Method returns the zip file path if the files are successfully zipped
        /// </summary>
        public Task<string> ZipAllLogFiles()
        {
            // Task.Run moves the file work off the caller's thread; an exception thrown inside
            // surfaces when the returned task is awaited.
            return Task.Run(() =>
            {
                //Clear temp local logs folder TempLocalLogs/
                ClearFolder(_tempLocalLogFiles);

                //Copy log files inside TempLocalLogs folder
                CopyFolder(_localLogsPath, _tempLocalLogFiles);

                //Clear local temp zipped folder TempZippedLogs/
                ClearFolder(_localTempZippedDestinationFolder);

                // CreateDirectory does nothing for a folder that already exists, and the support
                // folder must exist before CreateFromDirectory can write the archive into it.
                Directory.CreateDirectory(_localTempZippedDestinationFolder);
                Directory.CreateDirectory(_zippedSupportLogsPath);

                // The stamp is 14 digits in local time, from year down to second. Two calls in the
                // same second produce the same name, and CreateFromDirectory then throws because
                // the file already exists.
                var fileName = string.Format("SupportLogs-{0}.zip", DateTime.Now.ToString("yyyyMMddHHmmss"));
                var zippedSupportFileNamePath = _zippedSupportLogsPath + '\\' + fileName;

                // Only the contents of the staging folder go into the archive, with no top-level
                // folder named after it.
                ZipFile.CreateFromDirectory(_tempLocalLogFiles, zippedSupportFileNamePath);

                //Delete TempZippedLogs folder
                Directory.Delete(_localTempZippedDestinationFolder, true);

                //Delete TempLocalLogs folder
                Directory.Delete(_tempLocalLogFiles, true);

                // Reached only when every step succeeded; any failed step throws instead of
                // returning a path.
                return zippedSupportFileNamePath;
            });
        }

        /// <summary>
        /// Deletes all files and subfolders with their contents, and a missing folder
        /// is left alone.
        /// </summary>
        private void ClearFolder(string folderName)
        {
            if (!Directory.Exists(folderName))
            {
                return;
            }

            DirectoryInfo dir = new DirectoryInfo(folderName);

            // Files and subfolders are removed in separate passes, and the folder itself is kept,
            // so CopyFolder can fill it again right away.
            foreach (FileInfo fi in dir.GetFiles())
            {
                fi.Delete();
            }

            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                di.Delete(true);
            }
        }

        /// <summary>
        /// Copies a folder tree recursively without overwriting. File.Copy throws if a target file
        /// already exists, which is why ZipAllLogFiles clears the staging folder first. A missing
        /// source folder makes Directory.GetFiles throw.
        /// </summary>
        public void CopyFolder(string sourceFolder, string destinationFolder)
        {
            // Create destination folder if it doesn't exist
            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            // Get all files in the source folder
            foreach (string sourceFilePath in Directory.GetFiles(sourceFolder))
            {
                string fileName = Path.GetFileName(sourceFilePath);
                string destinationFilePath = Path.Combine(destinationFolder, fileName);

                // Copy each file to the destination folder
                File.Copy(sourceFilePath, destinationFilePath);
            }

            // Recursively copy all subdirectories
            foreach (string sourceSubfolder in Directory.GetDirectories(sourceFolder))
            {
                // Path.GetFileName on a directory path returns its last segment, so the source
                // tree's shape is rebuilt under the destination.
                string subfolderName = Path.GetFileName(sourceSubfolder);
                string destinationSubfolder = Path.Combine(destinationFolder, subfolderName);

                // Recursively copy the subfolder and its contents
                CopyFolder(sourceSubfolder, destinationSubfolder);
            }
        }


    }
}
