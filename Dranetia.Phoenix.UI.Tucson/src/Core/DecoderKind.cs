/*
 * Kinds of decoder; None, the zero value, is the default.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public enum DecoderKind
    {
        None = 0,
        Tombstone,
        Local
    }
}
