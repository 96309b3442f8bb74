/*
 * A tag reduced to its name, the one member available to sort by.
 */
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public interface ISortableUserTag
    {
        string Name { get; }
    }
}
