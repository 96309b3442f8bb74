/*
 * Controls one audio source asynchronously: it loads or unloads a source by URI, plays, pauses,
 * stops, mutes and unmutes, and exposes loaded and muted flags and its model.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Models;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public interface IAudioPlayer
    {
        AudioModel AudioModel { get; }

        bool IsMuted { get; }

        /// <summary>
        /// Both overloads use DEVICE_DEFINED when the caller omits the protocol.
        /// </summary>
        Task LoadNewSource(Uri uri, ProtocolType protocol = ProtocolType.DEVICE_DEFINED);

        Task LoadNewSource(string uri, ProtocolType protocol = ProtocolType.DEVICE_DEFINED);

        bool IsLoaded { get; }

        Task Mute();

        Task Unmute(PlayParameter param);

        Task Play(PlayParameter param);

        Task Pause();

        Task Stop();

        Task UnloadSource();
    }
}
