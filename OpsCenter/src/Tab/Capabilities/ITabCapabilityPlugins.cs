/*
 * Declares a check for whether plugins are present, and an asynchronous plugin shutdown that takes
 * a success callback and a cancelClose flag.
 */
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Provides plugin-related operations.
    /// </summary>
    public interface ITabCapabilityPlugins : ITabCapability
    {
        bool ContainsPlugin();
        Task ShutdownPlugins(Action successAction, bool cancelClose = true);
    }
}
