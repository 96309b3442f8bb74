/*
 * Cleans up old snapshot files in the temp Snapshot folder while a user is logged in. Login and
 * logoff messages start and stop a repeating timer. Each tick keeps the newest file by write time
 * and deletes any other file not accessed within the interval.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;

using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Timer = System.Timers.Timer;

namespace Dranetia.Phoenix.UI.Util
{
    public class SnapshotDisposer : ISnapshotDisposer
    {
        // delete timer every 5 mins in release. 
        private static readonly TimeSpan INTERVAL = new TimeSpan(0, 5, 0);
        private Timer _timer;
        /// <summary>
        /// Snapshots are read from a Snapshot folder under the current user's temp path.
        /// </summary>
        private static string snapShotDirPath = Path.Combine(Path.GetTempPath(), "Snapshot");

        public SnapshotDisposer()
        {
            // Registering in the constructor means cleanup follows the login session rather than
            // the object's creation.
            Messenger.Default.Register<UserLoginMessage>(this, LoginMessageReceived);
            Messenger.Default.Register<UserLogoffMessage>(this, LogoffMessageReceived);
        }

        private void LoginMessageReceived(UserLoginMessage msg)
        {
            Initialize();
        }

        private void LogoffMessageReceived(UserLogoffMessage msg)
        {
            StopTimer();
        }
        public void Initialize()
        {
           // Each call creates a new auto-resetting timer. System.Timers fires Elapsed on a
           // thread-pool thread, so deletion runs off the UI thread.
           _timer = new Timer
            {
                AutoReset = true,
                Interval = INTERVAL.TotalMilliseconds
            };
            _timer.Elapsed += DeleteSnapshots;
            _timer.Start();
      
        }
        public void StopTimer()
        {
            // Safe to call before any login; it does nothing when no timer exists.
            if (_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }
        }

        public void DeleteSnapshots(object sender, ElapsedEventArgs e)
        {
            List<FileInfo> filesToDelete = null;
            try
            {
                var allSnapShotFiles = new DirectoryInfo(snapShotDirPath).GetFiles();
                // Sorting newest-first and skipping one keeps the most recently written file. A
                // missing folder throws here, which is logged and ends the tick.
                var latestFile = allSnapShotFiles.OrderByDescending(f => f.LastWriteTime)
                    .Skip(1);
                filesToDelete = latestFile.ToList(); // retain the latest file
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                return;
            }

            foreach (var file in filesToDelete)
            {
                // The age check uses last access, not last write. For example, at 10:10 with a
                // 5-minute interval the cutoff is 10:05, so a file last read at 10:04 is removed
                // and one read at 10:06 is kept.
                if (file.LastAccessTime < DateTime.Now.Subtract(INTERVAL))
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (IOException fileEx)
                    {
                        // A file that is locked or in use is logged and skipped; it is retried on
                        // the next tick.
                        Log.DebugException(fileEx);
                        continue;
                    }
                }
            }
        }
    }
}
