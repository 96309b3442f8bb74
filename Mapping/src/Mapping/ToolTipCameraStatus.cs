/*
 * Three status values; StatusOff is zero, the default for an unset field.
 */
namespace Mapping
{
    public enum ToolTipCameraStatus 
    {
        StatusOff,
        StatusOn,
        Unknown
    }
}
