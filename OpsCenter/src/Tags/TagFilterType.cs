
/*
 * Names three tag filter kinds: public, private owned, private not owned.
 */
namespace Dranetia.Phoenix.UI.Tags
{
    public enum TagFilterType
    {
        PUBLIC,
        PRIVATE_OWNER,
        PRIVATE_NOT_OWNER
    }
}
