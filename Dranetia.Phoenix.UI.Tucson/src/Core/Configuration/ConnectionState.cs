/*
 * Stages in a connection's life; NotApplicable is zero, so it is the default value.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    public enum ConnectionState
    {
        NotApplicable = 0,
        Pending,
        Connecting,
        Connected,
        Disconnected,
        FailedConnection,
        Lost,
        Failed
    }
}
