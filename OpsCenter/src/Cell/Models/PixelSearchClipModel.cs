/*
 * Adds no members to VideoClipModel, so only its type distinguishes it.
 */
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public class PixelSearchClipModel : VideoClipModel
    {
        public PixelSearchClipModel(ISerClip serClip, ISerDataSource serDataSource) : base(serClip, serDataSource)
        {
        }
    }
}
