namespace Dranetia.Phoenix.DataTypes.Ptz
{
    /// <summary>
    /// How two PTZ velocities differ.
    /// </summary>
    public enum VelocityComparisonResult
    {
        Same,
        DifferentX,
        DifferentY,
        DifferentZ,
        Completely
    }
}
