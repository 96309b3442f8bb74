namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    /// <summary>
    /// The plug-ins' icons. ServicesModule registers it; nothing in the client asks it for anything yet, so it has no
    /// members.
    /// </summary>
    public interface IPluginIconManager
    {
    }

    public class PluginIconManager : IPluginIconManager
    {
    }
}
