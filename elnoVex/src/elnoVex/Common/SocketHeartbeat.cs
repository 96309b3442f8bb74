/*
 * A callback that receives a context object and returns no value.
 */
namespace elnoVex.Common
{
    public delegate void SocketHeartbeat(object context);
}
