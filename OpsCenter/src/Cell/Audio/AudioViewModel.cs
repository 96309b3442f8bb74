/*
 * Manages the audio of one cell's video stream. Initialize stores the data source, cell and
 * quality. Restore loads the audio source for the chosen protocol and plays it. Mute and unmute go
 * through the audio player, are recorded on the cell, and are broadcast as MuteMessage or
 * UnmuteMessage. A MuteAllMessage lets the sending cell unmute while the other receivers mute.
 * Initialize and Restore register for that message and Stop and Cleanup unregister, so only active
 * cells respond.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Interfaces.Streaming;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell.Audio.Messages;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.Audio
{
    public class AudioViewModel : SeViewModelBase
    {
        private readonly IAudioPlayer _audioPlayer;
        private readonly IHaveTucsonController _hasTucsonController;
        /// <summary>
        /// Decides which RTSP interfaces are eligible in GetDataInterface.
        /// </summary>
        private readonly ProtocolType _protocol;

        private ISerDataSource _videoDataSource;
        private bool _isTogglingMute = false;
        private ISerCell _cell;
        private VideoQuality _videoQuality;

        public AudioViewModel(IAudioPlayer audioPlayer, IHaveTucsonController hasTucsonController, ProtocolType protocol)
        {
            _hasTucsonController = hasTucsonController;
            _audioPlayer = audioPlayer;
            _protocol = protocol;
            ToggleMuteCommand = new RelayCommand<bool>(ExecuteToggleMuteCommand);
        }

        /// <summary>
        /// True only when the quality is Stash and the data source reports audio; a missing data
        /// source gives false.
        /// </summary>
        public bool HasAudio
        {
            get
            {
                if (_videoQuality != VideoQuality.Stash)
                {
                    return false;
                }
                return _videoDataSource?.HasAudio ?? false;
            } 
        }

        public ISerDataSource VideoDataSource => _videoDataSource;

        public RelayCommand<bool> ToggleMuteCommand { get; }

        /// <summary>
        /// The cell is assigned before Mute runs, because Mute writes the cell's IsMuted flag and
        /// sends the cell's id.
        /// </summary>
        public void Initialize(ISerDataSource dataSource, bool autoStart, ISerCell cell, VideoQuality videoQuality)
        {
            _videoQuality = videoQuality;
            _videoDataSource = dataSource;
            _cell = cell;
            NotifyPropertyChanged(nameof(HasAudio));
            NotifyPropertyChanged(nameof(VideoDataSource));
            if (!autoStart) 
                {
                    Mute();
                }

            // Unregistering first means repeated Initialize calls leave one MuteAllMessage handler
            // rather than several.
            Messenger.Default.Unregister(this);
            Messenger.Default.Register<MuteAllMessage>(this, ReceiveMuteAllMessage);
        }

        public override void Cleanup()
        {
            _audioPlayer.UnloadSource();
            _videoDataSource = null;
            Messenger.Default.Unregister(this);
            base.Cleanup();
        }

        /// <summary>
        /// Unregistering before stopping keeps a stopped cell from reacting to mute-all broadcasts.
        /// </summary>
        public Task Stop()
        {
            Messenger.Default.Unregister(this);
            return _audioPlayer.Stop();
        }

        /// <summary>
        /// The handler is registered again even when there is no audio, so the cell still mutes
        /// when another cell sends a mute-all.
        /// </summary>
        public async Task Restore(PlayParameter param)
        {
            Messenger.Default.Unregister(this);
            Messenger.Default.Register<MuteAllMessage>(this, ReceiveMuteAllMessage);
            if (!HasAudio)
            {
                return;
            }

            await LoadAudioPlayer();
            await _audioPlayer.Play(param).ConfigureAwait(false);
        }

        /// <summary>
        /// The value is read from the player and assignments are ignored; changes are announced by
        /// Mute, Unmute and LoadAudioPlayer raising notifications.
        /// </summary>
        public bool IsMuted 
        {
            get => _audioPlayer.IsMuted;
            set {}
        }

        public bool IsTogglingMute
        {
            get => _isTogglingMute;
            set
            {
                _isTogglingMute = value;
                NotifyPropertyChanged(nameof(IsTogglingMute));
            }
        }

        /// <summary>
        /// The cell's stored mute flag is applied after the source loads, so a cell muted earlier
        /// stays muted when it is restored.
        /// </summary>
        private async Task LoadAudioPlayer()
        {
            if (HasAudio)
            {
                var uri = await GetAudioUri();
                await _audioPlayer.LoadNewSource(uri, _protocol).ConfigureAwait(false);
            }

            if (_cell.IsMuted)
            {
                await _audioPlayer.Mute().ConfigureAwait(false);
                NotifyPropertyChanged(nameof(IsMuted));
            }
        }

        /// <summary>
        /// The audio data source is fetched only when it is not already present; if it is still
        /// null afterward, DataSourceNotFoundException is thrown, and an empty interface list
        /// throws DataInterfaceNotFoundException.
        /// </summary>
        private async Task<string> GetAudioUri()
        {
            if (_videoDataSource.AudioDataSource == null)
            {
                await _videoDataSource.GetAudioDataSourceAsync();
            }

            var dataAudioSource = _videoDataSource.AudioDataSource
                                  ?? throw new DataSourceNotFoundException();

            if (dataAudioSource.DataInterfaces == null || dataAudioSource.DataInterfaces.Count == 0)
            {
                throw new DataInterfaceNotFoundException(
                    $"Could not find data interface for audio datasource {dataAudioSource.ID}.");
            }

            return GetDataInterface(dataAudioSource.DataInterfaces).EndPoint;
        }

        /// <summary>
        /// Plain Rtsp accepts every RTSP interface, while a TcpRtsp or UdpRtsp flag accepts only
        /// unicast ones, and any other protocol accepts none; the result is null when nothing
        /// matches. Example: with unicast A and multicast B, Rtsp picks B and TcpRtsp picks A.
        /// </summary>
        private ISerDataInterface GetDataInterface(System.Collections.Generic.IList<ISerDataInterface> dataInterfaces)
        {
            System.Collections.Generic.IList<ISerDataInterface> rtspInterfaces = null;

            if (_protocol == ProtocolType.Rtsp)
            {
                rtspInterfaces = GetRtspInterfaces(dataInterfaces);
            }
            else if (_protocol.HasFlag(ProtocolType.TcpRtsp) || _protocol.HasFlag(ProtocolType.UdpRtsp))
            {
                rtspInterfaces = GetUnicastRtspInterfaces(dataInterfaces);
            }
            else
            {
                rtspInterfaces = new System.Collections.Generic.List<ISerDataInterface>();
            }

            if (!System.Linq.Enumerable.Any(rtspInterfaces))
            {
                Log.Debug($"No RTSP interface found on the given datasource for {_protocol}.");
                return null;
            }

            return System.Linq.Enumerable.First(rtspInterfaces);
        }

        private System.Collections.Generic.List<ISerDataInterface> GetRtspInterfaces(System.Collections.Generic.IList<ISerDataInterface> dataInterfaces)
        {
            // The sort key !IsMulticast is false for multicast interfaces, so they sort first.
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(dataInterfaces, p => p.Protocol == StreamProtocol.Rtsp), p => !p.IsMulticast));
        }

        private System.Collections.Generic.List<ISerDataInterface> GetUnicastRtspInterfaces(System.Collections.Generic.IList<ISerDataInterface> dataInterfaces)
        {
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GetRtspInterfaces(dataInterfaces), p => !p.IsMulticast));
        }

        /// <summary>
        /// The argument is used only to reject unmuting an already unmuted player; the direction is
        /// taken from the player's current state. IsTogglingMute blocks reentry while a call is
        /// awaited, and finally clears it even on the early return for a missing parameter.
        /// </summary>
        private async void ExecuteToggleMuteCommand(bool isMuting)
        {
            if (!isMuting && !_audioPlayer.IsMuted)
            {
                Log.Debug("Attempted to unmute an already unmuted audio player. Aborting.");
                return;
            }

            if (IsTogglingMute)
            {
                Log.Debug("Currently attempting to mute/unmute. Aborting.");
                return;
            }

            try
            {
                IsTogglingMute = true;
                if (_audioPlayer.IsMuted)
                {
                    // Unmuting restarts audio with the last requested playback parameter, so
                    // without one the toggle stops here.
                    var param = _hasTucsonController.TucsonController?.PlaybackController?.LastRequestedPlayParameter;
                    if (param == null)
                    {
                        Log.Warn($"Could not get the {nameof(PlayParameter)} to toggle mute.");
                        return;
                    }
                    await Unmute(param);
                }
                else
                {
                    await Mute();
                }

            }
            finally
            {
                IsTogglingMute = false;
            }
        }

        /// <summary>
        /// The player is muted first, then the cell flag, the notification and the broadcast
        /// follow, so listeners see the state already applied.
        /// </summary>
        private async Task Mute()
        {
            await _audioPlayer.Mute().ConfigureAwait(false);
            _cell.IsMuted = true;
            NotifyPropertyChanged(nameof(IsMuted));
            Messenger.Default.Send<MuteMessage>(new MuteMessage(_cell.Id));
        }

        private async Task Unmute(PlayParameter param)
        {
            Log.Debug($"Unmute called for {_audioPlayer.AudioModel?.Id.ToString() ?? "(unknown)"}.");
            await _audioPlayer.Unmute(param).ConfigureAwait(false);
            _cell.IsMuted = false;
            NotifyPropertyChanged(nameof(IsMuted));
            Messenger.Default.Send<UnmuteMessage>(new UnmuteMessage(_cell.Id));
        }

        /// <summary>
        /// Example: cells A, B and C are registered and A sends the message; if A has audio it
        /// unmutes with the last parameter or a default one, and B and C mute. A sender without
        /// audio mutes as well.
        /// </summary>
        private void ReceiveMuteAllMessage(MuteAllMessage message)
        {
            if (message.SenderId.Equals(_cell.Id) && HasAudio)
            {
                var param = _hasTucsonController?.TucsonController?.PlaybackController?.LastRequestedPlayParameter ?? new PlayParameter();
                Unmute(param);
                return;
            }

            Mute();
        }
    }
}
