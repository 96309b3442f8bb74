/*
 * Holds a time-limited PTZ control lock for one cell and keeps it renewed while commands keep
 * arriving. Lock takes the lock for LOCK_DURATION, records when it was acquired, reads back the
 * camera's lock state and schedules one check LOCK_DURATION later. That check re-locks only if a
 * PTZ command came within the last LOCK_DURATION, then refreshes IsLocked; each Lock reschedules
 * the check, so renewal keeps going while commands arrive. Unlock releases the lock and cancels
 * any pending check. IsLocked is true only when the camera reports a lock held by the current
 * user.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Notification;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class LockComponent : PtzComponentBase, ILockComponent
    {
        /// <summary>
        /// Serves both as the length of a fresh lock and as the delay before each renewal check.
        /// </summary>
        private static readonly Duration LOCK_DURATION = Duration.FromSeconds(900);
        private readonly IScheduler _scheduler;
        private readonly IClock _clock;
        private IDisposable _scheduledLockRefresh;
        /// <summary>
        /// Set after each successful adapter.Lock; ReLockIfNeeded measures the renewal length from
        /// this moment.
        /// </summary>
        private Instant _lockAquiredTime;
        private bool _isLocked;
        private bool _cameraCanLock;

        public LockComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId, IScheduler scheduler, IClock clock)
            : base(ptzAdapterProvider, cellId)
        {
            _scheduler = scheduler;
            _clock = clock;
        }

        /// <summary>
        /// Only a locked state held by the current user is copied here. A stale IsLocked that is
        /// true is not cleared.
        /// </summary>
        public async Task Initialize(IPtzAdapter ptzAdapter)
        {
            var lockState = await ptzAdapter.GetLockState();
            if (lockState != null)
            {
                if (lockState.IsLocked && lockState.IsLockedByCurrentUser)
                {
                    IsLocked = lockState.IsLocked;
                }
            }
            // Read even when no lock is held, so the UI can offer locking.
            CameraCanLock = ptzAdapter.CanLock;
        }

        /// <summary>
        /// Written from outside this class; ReLockIfNeeded compares it with the clock to decide
        /// whether a renewal is due.
        /// </summary>
        public DateTime LastPtzCommandTime { get; set; }

        public bool IsLocked
        {
            get { return _isLocked; }
            set { Set(ref _isLocked, value); }
        }

        public bool CameraCanLock
        {
            get { return _cameraCanLock; }
            set { Set(ref _cameraCanLock, value); }
        }

        public Task Lock()
        {
            return Lock(LOCK_DURATION);
        }

        public async Task Unlock()
        {
            var adapter = await PtzAdapterProvider.GetPtzAdapter();
            if (adapter != null)
            {
                await adapter.Unlock();
                // The pending check is cancelled after the state is read back, so a later timer
                // cannot lock the camera again.
                await RefreshLocalLockState();
                StopCurrentLockRefresh();
            }
            else
            {
                Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.PtzUnavailable, CellId));
            }
        }

        public async Task RefreshLocalLockState()
        {
            var lockState = await GetPtzLockState();
            if (lockState != null)
            {
                IsLocked = lockState.IsLocked && lockState.IsLockedByCurrentUser;
            }
        }

        private async Task ReLockIfNeeded()
        {
            if (IsLocked)
            {
                // ToUniversalTime is needed because NodaTime's Instant.FromDateTimeUtc accepts
                // only a DateTime of UTC kind.
                Instant lastCommandTime = Instant.FromDateTimeUtc(LastPtzCommandTime.ToUniversalTime());
                if (_clock.GetCurrentInstant() - lastCommandTime < LOCK_DURATION)
                {
                    // Example: lock acquired at T, last command at T+300s, check fires at T+900s;
                    // 600s is under 900s, so the camera is locked again for 300s, and Lock then
                    // schedules the next check.
                    var timeSinceLastValidCommand = lastCommandTime - _lockAquiredTime;
                    await Lock(timeSinceLastValidCommand);
                }
            }
        }

        private async Task Lock(Duration expireTime)
        {
            var adapter = await PtzAdapterProvider.GetPtzAdapter();
            if (adapter != null)
            {
                await adapter.Lock(expireTime.ToTimeSpan());
                // The clock is read after the adapter returns, so the acquired time follows the
                // round trip.
                _lockAquiredTime = _clock.GetCurrentInstant();
                await RefreshLocalLockState();
                ScheduleLockRefresh();
            }
            else
            {
                Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.PtzUnavailable, CellId));
            }
        }

        private async Task<ILockState> GetPtzLockState()
        {
            var adapter = await PtzAdapterProvider.GetPtzAdapter();
            if (adapter != null)
            {
                return await adapter.GetLockState();
            }

            return null;
        }

        private void ScheduleLockRefresh()
        {
            StopCurrentLockRefresh();
            // Nothing awaits the scheduled async lambda, so exceptions from renewal or refresh are
            // caught and logged here rather than left to escape.
            _scheduledLockRefresh = _scheduler.Schedule(LOCK_DURATION.ToTimeSpan(), async () =>
            {
                try
                {
                    await ReLockIfNeeded();
                    await RefreshLocalLockState();
                }
                catch (Exception ex)
                {
                    Log.Error("A serenity error was thrown.", ex);
                }
            });
        }

        private void StopCurrentLockRefresh()
        {
            if (_scheduledLockRefresh != null)
            {
                _scheduledLockRefresh.Dispose();
                // Cleared so a repeated stop does nothing and the next schedule starts fresh.
                _scheduledLockRefresh = null;
            }
        }
    }
}
