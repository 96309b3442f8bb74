/*
 * PTZ component that locks and unlocks a camera, holds the lock state and last command time, and
 * refreshes its local lock state.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface ILockComponent : IPtzComponent
    {
        Task Initialize(IPtzAdapter ptzAdapter);
        DateTime LastPtzCommandTime { get; set; }
        bool IsLocked { get; set; }
        bool CameraCanLock { get; set; }
        Task Lock();
        Task Unlock();
        Task RefreshLocalLockState();
    }
}
