/*
 * A client push manager that is told when a tab changes, by view model or by definition, and
 * registers view models.
 */
using Dranetia.Phoenix.UI.ClientPush;
using System;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    public interface ICollabTabManager : IClientPushManager
    {
        void NotifyTabChanged(TabViewModel tabViewModel);
        void NotifyTabChanged(ITabDefinitionModel tabDefinition);

        IDisposable Register(TabViewModel tabViewModel);
    }
}
