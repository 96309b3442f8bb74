/*
 * Network storage path and credentials, with a callback that tests the connection asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public interface INetworkPathInfo
    {
        string NetworkPath { get; set; }
        string NetworkUserName { get; set; }
        bool IsNetworkPasswordExists { get; }

        /// <summary>
        /// The callback's bool result reports whether the path could be reached.
        /// </summary>
        Func<NetworkStorageInfoModel, Task<bool>> TestPathConnectionCallback { get; set; }
    }
}
