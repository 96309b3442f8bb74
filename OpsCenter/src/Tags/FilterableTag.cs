
/*
 * Exposes the public, private and owner flags that tag filtering reads.
 */
namespace Dranetia.Phoenix.UI.Tags
{
    public interface FilterableTag
    {
        bool IsPublic { get; }

        bool IsPrivate { get; }

        bool IsOwner { get; }
    }
}
