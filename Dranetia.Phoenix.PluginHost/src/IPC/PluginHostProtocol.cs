namespace Dranetia.Phoenix.PluginHost.IPC.Services
{
    /// <summary>
    /// How the plug-in host process and the client find each other: the header naming the plug-in instance on every
    /// request to the client, and the lines the process writes to its standard output.
    /// </summary>
    public static class PluginHostProtocol
    {
        public const string InstanceHeader = "plugin-instance";

        /// <summary>First line: the port of the process's plug-in service.</summary>
        public const string Port = "PORT ";

        /// <summary>The plug-in's fatal error (its user message follows).</summary>
        public const string Error = "ERROR ";

        /// <summary>The plug-in asks to be closed.</summary>
        public const string Close = "CLOSE";

        /// <summary>Credentials the plug-in asks the client to keep (Base64 of the UTF-8 text follows).</summary>
        public const string Credentials = "CREDENTIALS ";

        /// <summary>In --describe mode: ID, key, name, version, IsOverlay and description, tab-separated.</summary>
        public const string Plugin = "PLUGIN\t";
    }
}
