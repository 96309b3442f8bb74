/*
 * Asynchronously renders a rasterizable element to image data, given source and clip bounds.
 */
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.Rasterizer
{
    public interface IRasterizer
    {
        Task<ImageData> Rasterize(IRasterizable rasterizable, Rect sourceBounds, Rect clipBounds);
    }
}
