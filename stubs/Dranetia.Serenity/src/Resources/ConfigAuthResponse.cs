// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    /// <summary>The answer to a change of a device's user or password.</summary>
    public class ConfigAuthResponse : Dranetia.Serenity.Utils.SerenityResponse
    {
    }
}
