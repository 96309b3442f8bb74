namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>
    /// A video system the client is connected to, as the host reports it to plug-ins.
    /// </summary>
    public class SystemInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string BaseURI { get; set; }

        public string AuthToken { get; set; }
    }
}
