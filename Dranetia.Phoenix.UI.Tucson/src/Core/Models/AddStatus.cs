/*
 * None is zero, so an unset AddStatus field reads as None.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.Models
{
    public enum AddStatus
    {
        None,
        Added
    }
}
