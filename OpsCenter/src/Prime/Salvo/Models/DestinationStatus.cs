/*
 * States of a launch destination; Unknown comes first, so it is the default value 0.
 */
namespace Dranetia.Phoenix.UI.Prime.Salvo.Models
{
    public enum DestinationStatus
    {
        Unknown,
        PendingAcceptance,
        PendingDisplay,
        ArrivedPendingAcceptance,
        ArrivedPendingDisplay,
        Accepted,
        Displayed,
        Denied,
        Timeout,
        Offline,
        Error,
    }
}
