using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// What a video cell's unload asks of the workspaces (VideoCellViewModelBase.Lifecycle). This version pins no view and keeps
    /// no view types, so an unloaded cell leaves nothing to unpin or remove.
    /// </summary>
    public partial class WorkspaceManager
    {
        public static Task UnpinCurrentAsync(object view) => Task.CompletedTask;

        public static Task RemoveViewType(object view) => Task.CompletedTask;
    }
}
