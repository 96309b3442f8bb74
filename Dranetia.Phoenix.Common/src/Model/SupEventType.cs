namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The events of a software-upgrade-plan licence.</summary>
    public enum SupEventType
    {
        ENROLL,
        DISENROLL,
        EXTEND,
        RENEW,
        UPGRADE,
        TAMPERED,
        BECAME_INSECURE,
        BECAME_UNKNOWN
    }
}
