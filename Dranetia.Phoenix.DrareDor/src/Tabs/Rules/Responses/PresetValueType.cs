/*
 * Whether a preset is referred to by its name or its number.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum PresetValueType
    {
        Name,
        Number,
    }
}
