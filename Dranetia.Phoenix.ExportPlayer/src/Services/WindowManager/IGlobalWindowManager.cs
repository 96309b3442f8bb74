using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.ExportPlayer.Services.WindowManager
{
    /// <summary>
    /// The player's window manager: the shared dialogs and windows, and the start of the player.
    /// </summary>
    public interface IGlobalWindowManager : ICommonGlobalWindowManager
    {
        /// <summary>Starts the video back end (the local decoder) and opens the player's main window.</summary>
        Task StartApplicationAsync();
    }
}
