/*
 * Declares asynchronous playback operations, which IVxdPlayer inherits: opening a clip, playing at
 * a rate that defaults to 1.0, pausing, seeking, stepping and position updates.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.ExportPlayer.DataTypes;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States
{
    internal interface IVxdState
    {
        Task OpenClip(ExportClipFileInfo exportClip);
        Task Play(double rate = 1.0);
        Task Pause();
        Task Seek(double percent);
        Task OnPositionChanged(DateTime time);

        Task StepForward();
        Task StepBackward();
    }
}
