using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.ExportPlayer.Models;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.ExportPlayer.ViewModels
{
    /// <summary>
    /// The audio of one cell's clip: loads the clip's audio into the cell's audio player (which the cell's
    /// controller plays along with the video), mutes and unmutes it, and unloads it when the clip goes.
    /// </summary>
    public class ExportAudioViewModel : CommonViewModelBase
    {
        private readonly IAudioPlayer _audioPlayer;
        private readonly IHaveTucsonController _cell;
        private bool _hasAudio;

        public ExportAudioViewModel(IAudioPlayer audioPlayer, IHaveTucsonController cell)
        {
            _audioPlayer = audioPlayer;
            _cell = cell;
            ToggleMuteCommand = new RelayCommand(() => ToggleMute().RunAsync(), () => HasAudio);
        }

        public RelayCommand ToggleMuteCommand { get; }

        public bool HasAudio
        {
            get => _hasAudio;
            private set
            {
                if (Set(ref _hasAudio, value))
                {
                    ToggleMuteCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsMuted => _audioPlayer.IsMuted;

        public async Task Initialize(ExportClipModel clip, PlayParameter playParameter)
        {
            if (!clip.Metadata.HasAudio)
            {
                return;
            }

            await _audioPlayer.LoadNewSource(clip.VideoUri, ProtocolType.File);
            HasAudio = true;
        }

        public async Task Reset()
        {
            if (_audioPlayer.IsLoaded)
            {
                await _audioPlayer.UnloadSource();
            }
            HasAudio = false;
        }

        public void Stop()
        {
            if (_audioPlayer.IsLoaded)
            {
                _audioPlayer.Stop().RunAsync();
            }
        }

        private async Task ToggleMute()
        {
            if (_audioPlayer.IsMuted)
            {
                await _audioPlayer.Unmute(_cell.TucsonController.PlaybackController.LastRequestedPlayParameter);
            }
            else
            {
                await _audioPlayer.Mute();
            }
            NotifyPropertyChanged(nameof(IsMuted));
        }
    }
}
