/*
 * A callback that takes only a context object and returns a bool.
 */
namespace elnoVex.Common
{
    public delegate bool SocketIdle(object context);
}
