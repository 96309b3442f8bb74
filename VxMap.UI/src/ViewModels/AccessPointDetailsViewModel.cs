/*
 * View model for an access point's details panel. Name, type and state come from the access point,
 * and the device fields from its device. The status list starts from the access point and is then
 * replaced by matching events from the repository's event stream. Lock and unlock commands call
 * the access point and set IsBusy while the call runs. UnsubscribeToEvents can run before the
 * asynchronous subscription finishes, so a shared flag makes sure a late subscription is disposed.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Common.Logging;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Model;
using DeviceState = Dranetia.Phoenix.Common.Model.DeviceState;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using VxMap.UI.Services;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;

namespace VxMap.UI.ViewModels
{
    public class AccessPointDetailsViewModel : DetailsViewModel
    {
        private readonly ISerDevice _device;
        private readonly ILogger _logger;
        private ISerAccessPoint _accessPoint;
        private IDisposable _eventSubscription;
        /// <summary>
        /// Set by UnsubscribeToEvents and checked after the subscription is created, so an
        /// unsubscribe that arrives during the await still takes effect.
        /// </summary>
        private bool _isUnsubscribed;
        private readonly VxRepository _repository;
        private bool _isSnapshotLoading;
        private BitmapImage _snapshot;
        private bool _isBusy;

        public bool IsDetailSectionExpanded { get; set; } = true;

        /// <inheritdoc />
        public AccessPointDetailsViewModel(INavigationService navigationService,
            ISerAccessPoint accessPoint, ISerDevice device, ILogger logger, VxRepository repository)
            : base(navigationService)
        {
            _device = device;
            _accessPoint = accessPoint;
            _logger = logger;
            _repository = repository;

            StatusList = _accessPoint.Status;
            // IsOnline is taken once here. EventReceived only replaces StatusList, so IsOnline
            // does not follow later state changes.
            IsOnline = _accessPoint.State == DeviceState.Online;
            LockCommand = new AsyncDelegateCommand(Lock);
            UnlockCommand = new AsyncDelegateCommand(Unlock);
            // This call is not awaited, so the constructor returns before _eventSubscription is
            // assigned. A subscription that completes after UnsubscribeToEvents is disposed at once.
            SubscribeToEvents();
        }

        public ICommand LockCommand { get; }

        public ICommand UnlockCommand { get; }

        public String Id => _accessPoint.ID;

        public String Name => _accessPoint.Name;

        /// <summary>
        /// Read from the access point on each get, but this class raises no change notification for
        /// it.
        /// </summary>
        public DeviceState State => _accessPoint.State;

        public IReadOnlyList<AccessStatus> StatusList { get; private set; }

        public String AccessPointType => _accessPoint.AccessType.ToString();

        // Device Info
        public String Model => _device.Model;

        public String Ip => _device.Ip;

        public String Serial => _device.Serial;

        public String SoftwareVersion => _device.Version;

        public BitmapImage Snapshot
        {
            get => _snapshot;
            set => Set(ref _snapshot, value);
        }

        public bool IsSnapshotLoading
        {
            get => _isSnapshotLoading;
            set => Set(ref _isSnapshotLoading, value);
        }

        public bool IsOnline { get; set; }

        public bool IsBusy
        {
            get => _isBusy;
            set => Set(ref _isBusy, value);
        }

        public void UnsubscribeToEvents()
        {
            _isUnsubscribed = true;
            // The subscription is null while SubscribeToEvents is still awaiting; in that case the
            // flag set above handles disposal.
            _eventSubscription?.Dispose();
        }

        public async Task SubscribeToEvents()
        {
            // Cleared so the view model can subscribe again after an earlier unsubscribe.
            _isUnsubscribed = false;
            var events = await _repository.EventManager.SubscribeToEvents();
            // ObserveOnDispatcher delivers events on the dispatcher thread, so EventReceived
            // updates StatusList and raises its notification there.
            _eventSubscription = events.ObserveOnDispatcher().Subscribe(EventReceived);
            // Covers an unsubscribe that happened while the subscription was being awaited;
            // _eventSubscription was still null when UnsubscribeToEvents ran, so it could not be
            // disposed then.
            if (_isUnsubscribed)
            {
                _eventSubscription.Dispose();
            }
        }

        private Task Unlock()
        {
            return LockOrUnlock(false);
        }

        private Task Lock()
        {
            return LockOrUnlock(true);
        }

        /// <summary>
        /// Shared by both commands. Failures are logged and not rethrown, so the command's task
        /// completes normally, and the finally block clears IsBusy on success or failure.
        /// </summary>
        private async Task LockOrUnlock(bool lockAccess)
        {
            IsBusy = true;

            try
            {
                if (lockAccess)
                {
                    // Lock and Unlock receive the same argument, 60.
                    await _accessPoint.Lock(60);
                }
                else
                {
                    await _accessPoint.Unlock(60);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void EventReceived(EventInfo eventInfo)
        {
            // Ignores null events, events that are not for an access point, and events for other
            // access points.
            if (eventInfo == null || eventInfo.IsAccessPoint == false || eventInfo.AccessPointId != _accessPoint.ID)
            {
                return;
            }

            StatusList = eventInfo.AccessPointStatus;
            // StatusList is an auto-property with a private setter that raises no notification, so
            // the change is announced here by hand.
            NotifyPropertyChanged(nameof(StatusList));
        }
    }
}
