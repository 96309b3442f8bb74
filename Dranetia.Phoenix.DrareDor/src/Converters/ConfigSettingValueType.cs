/*
 * Three states a configuration setting's value can be in.
 */
namespace Dranetia.Phoenix.DrareDor.Converters
{
    public enum ConfigSettingValueType
    {
        ORIGINAL,
        MIXED,
        UNKNOWN
    }
}
