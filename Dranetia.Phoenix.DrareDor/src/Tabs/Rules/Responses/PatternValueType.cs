/*
 * Identifies a pattern by value type; Name is the sole option.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum PatternValueType
    {
        Name,
    }
}
