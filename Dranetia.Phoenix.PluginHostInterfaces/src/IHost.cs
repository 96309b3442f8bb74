using System;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>
    /// What the plug-in host hands to a plug-in's constructor. The host's further services
    /// (IOCCHost1, IOCCHostSerenity, ...) are asked for through GetService.
    /// </summary>
    public interface IHost : IServiceProvider
    {
        void ReportFatalError(string userMessage, string fullExceptionText);

        void RequestClose();
    }
}
