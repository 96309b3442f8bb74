/*
 * Gives a visual's draw offset inside a clipped bitmap: 0 on an axis whose clip starts at 0,
 * otherwise clip size minus source size (150 − 200 = −50).
 */
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Rasterizer
{
    public class RegionCalculator
    {
        public Rect GetCropBounds(Rect sourceBounds, Rect clipBounds)
        {
            var width = clipBounds.X == 0 ? 0 : clipBounds.Width - sourceBounds.Width;
            var height = clipBounds.Y == 0 ? 0 : clipBounds.Height - sourceBounds.Height;

            return new Rect(width, height, sourceBounds.Width, sourceBounds.Height);
        }
    }
}
