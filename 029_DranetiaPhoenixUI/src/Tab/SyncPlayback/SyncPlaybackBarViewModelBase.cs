using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight;
using Unity;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// The base of the synchronized playback bars: the tab they serve, the sync playback manager of their window
    /// (one per key, from the playback manager factory) and the VCR controls that drive it.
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
        }

        public Task JoinSyncPlaybackGroup(ICanDoPlayback cell) =>
            SyncPlaybackManager?.JoinSyncPlaybackGroup(cell) ?? Task.CompletedTask;
    }
}
