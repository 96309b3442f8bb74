/*
 * A callback that takes only a context object and returns void.
 */
namespace elnoVex.Common
{
    public delegate void SocketDisconnectEvent(object context);
}
