/*
 * Helpers on a controller: one checks that it exists, is not disposed and has the given id, the
 * other asks whether its last requested play parameter is live.
 */
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Tucson.Extensions
{
  public static class TucsonControllerExtensions
  {
    public static bool IsValidForVideoId(this ITucsonController tucsonController, int videoId)
    {
      return tucsonController != null && !tucsonController.IsDisposed && tucsonController.Id == videoId;
    }

    public static bool IsLive(this ITucsonController controller)
    {
      // Nothing here is null-checked, so the controller, its playback controller and the parameter
      // must all be set.
      return controller.PlaybackController.LastRequestedPlayParameter.IsLive();
    }
  }
}
