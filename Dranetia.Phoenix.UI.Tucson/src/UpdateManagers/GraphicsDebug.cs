using System;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.UI.Tucson.UpdateManagers
{
    /// <summary>
    /// The last overlay bitmap that was rasterized, for a debugging view of what goes to the decoders.
    /// </summary>
    public static class GraphicsDebug
    {
        public static event EventHandler<BitmapSource> DebugContentChanged;

        public static BitmapSource DebugContent { get; private set; }

        public static void SetDebugContent(BitmapSource content)
        {
            DebugContent = content;
            DebugContentChanged?.Invoke(null, content);
        }
    }
}
