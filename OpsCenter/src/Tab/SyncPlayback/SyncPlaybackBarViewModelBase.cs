using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Unity;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// The base of the synchronized playback bars: the tab they serve, the sync playback manager of their window
    /// (one per key, from the playback manager factory) and the VCR controls that drive it. The cells of the window
    /// (whose messages carry the same key as token) ask it to join or leave their sync playback group.
    /// </summary>
    public abstract class SyncPlaybackBarViewModelBase : ViewModelBase
    {
        private TabViewModel _currentTabViewModel;
        private ISyncPlaybackManager _syncPlaybackManager;

        /// <summary>The kind of sync manager the bar asks the factory for.</summary>
        protected abstract PlaybackManagerType PlaybackManagerType { get; }

        public SyncVcrControlsViewModel VcrControlsViewModel { get; } = new SyncVcrControlsViewModel(new JumpToPopupViewModel());

        public TabViewModel CurrentTabViewModel
        {
            get => _currentTabViewModel;
            set => Set(ref _currentTabViewModel, value);
        }

        public ISyncPlaybackManager SyncPlaybackManager
        {
            get => _syncPlaybackManager;
            private set
            {
                if (Set(ref _syncPlaybackManager, value))
                {
                    VcrControlsViewModel.PlaybackManager = value;
                }
            }
        }

        /// <summary>
        /// Takes the sync playback manager of the key (a window's token or id); a retrim bar takes a retrim manager.
        /// </summary>
        public void Initialize(object key, bool isRetrim = false)
        {
            var factory = ViewModelLocator.Container.Resolve<IPlaybackManagerFactory>();
            SyncPlaybackManager = factory.Get(key?.ToString(), isRetrim ? PlaybackManagerType.RETRIM : PlaybackManagerType);

            Messenger.Default.Unregister<JoinSyncPlaybackGroupMessage>(this);
            Messenger.Default.Unregister<LeaveSyncPlaybackGroupMessage>(this);
            if (key != null)
            {
                Messenger.Default.Register<JoinSyncPlaybackGroupMessage>(this, key, ReceiveJoinSyncPlaybackGroupMessage);
                Messenger.Default.Register<LeaveSyncPlaybackGroupMessage>(this, key, ReceiveLeaveSyncPlaybackGroupMessage);
            }
        }

        /// <summary>The cell joins the sync playback group of its own manager; the callback tells whether it is in.</summary>
        private async void ReceiveJoinSyncPlaybackGroupMessage(JoinSyncPlaybackGroupMessage message)
        {
            var manager = message.Cell?.SyncPlaybackManager ?? SyncPlaybackManager;
            if (manager == null || message.Cell == null)
            {
                message.Joined?.Invoke(false);
                return;
            }

            await manager.JoinSyncPlaybackGroup(message.Cell);
            message.Joined?.Invoke(manager.IsMemberOfSyncPlaybackGroup(message.Cell));
        }

        private void ReceiveLeaveSyncPlaybackGroupMessage(LeaveSyncPlaybackGroupMessage message)
        {
            var manager = message.Cell?.SyncPlaybackManager ?? SyncPlaybackManager;
            if (manager != null && message.Cell != null)
            {
                manager.LeaveSyncPlaybackGroup(message.Cell);
            }

            message.Left?.Invoke();
        }

        public Task JoinSyncPlaybackGroup(ICanDoPlayback cell) =>
            SyncPlaybackManager?.JoinSyncPlaybackGroup(cell) ?? Task.CompletedTask;
    }
}
