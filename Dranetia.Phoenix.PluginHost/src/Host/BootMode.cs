using System;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>How a plug-in instance is started.</summary>
    public enum BootMode
    {
        Operational
    }

    public class PluginErrorEventArgs : EventArgs
    {
        public PluginErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
