namespace Dranetia.Phoenix.Interfaces.Ptz
{
    /// <summary>Whether a PTZ camera is locked, and whether by the current user.</summary>
    public interface ILockState
    {
        bool IsLocked { get; }

        bool IsLockedByCurrentUser { get; }
    }
}
