using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using System.Net;
using System.Net.Sockets;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class SnapshotInfo
    {
        public SnapshotInfo(string path, Instant time, IPAddress host, bool usesFtps)
        {
            Path = path;
            Time = time;
            Host = host;
            UsesFtps = usesFtps;
        }

        /// <summary>
        /// Snapshot held in memory: no host, so IsLocal is true and path and credentials stay null.
        /// </summary>
        public SnapshotInfo(BitmapSource snapshot, Instant time)
        {
            Snapshot = snapshot;
            Time = time;
        }

        public string Path { get; }
        public Instant Time { get; }
        public IPAddress Host { get; }

        // Credentials whose use depends on the protocol used on it. 
        public string SnapshotUser { get; internal set; }
        public string SnapshotPassword { get; internal set; }

        public bool IsLocal
        {
            // A null host means an in-memory or local snapshot, counted as local like a loopback
            // address.
            get { return Host == null || IPAddress.IsLoopback(Host); }
        }

        // Some snapshot services (like FTP) will use a parameter
        // to specify if they want to use ftps protocol. If not
        // then they would default to regular FTP.
        public bool UsesFtps { get; internal set; }

        public BitmapSource Snapshot { get; }
    }
}
