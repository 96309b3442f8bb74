/*
 * IGNORE_ZOOM is held as an enum value, so cast it to int to compare it with numbers.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema
{
    public enum Constants
    {
        IGNORE_ZOOM = -99,
    }
}
