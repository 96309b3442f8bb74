/*
 * Ways a connection can be set up; Unset, the zero value, is the default.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    public enum ConnectionOption
    {
        Unset = 0,
        Direct,
        Decoder,
        TombstoneDecoder,
        Failover,
        AlwaysConnected,
        Virtual
    }
}
