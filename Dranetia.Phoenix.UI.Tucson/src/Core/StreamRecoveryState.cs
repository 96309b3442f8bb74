/*
 * Stages of stream recovery; None, the zero value, is the default.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public enum StreamRecoveryState
    {
        None = 0,
        PotentialFailureDetected,
        Recovering,
        RecoveryAttempted,
        Unrecoverable
    }
}
