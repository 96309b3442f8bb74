using Dranetia.Phoenix.DataTypes.Video;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces
{
    /// <summary>
    /// The context menu of a video cell, as the cell and the control orders use it.
    /// </summary>
    public interface ICellContextMenuViewModel
    {
        RelayCommand<VideoRotation> RotateCommand { get; }

        /// <summary>Enables the PTZ entries while the cell plays live, and disables them in playback.</summary>
        void PTZContextMenuInPlayback(bool isPtzMenuVisible);
    }
}
