/*
 * A callback that takes only a context object and returns nothing.
 */
namespace elnoVex.Common
{
    public delegate void SocketConnectEvent(object context);
}
