/*
 * Represents an audio clip and adds nothing to the shared clip base behaviour.
 */
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public class AudioClipModel : ClipModelBase
    {
        public AudioClipModel(ISerClip serClip, ISerDataSource serDataSource) : base(serClip, serDataSource)
        {
        }
    }
}
