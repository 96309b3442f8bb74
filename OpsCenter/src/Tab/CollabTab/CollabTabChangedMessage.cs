/*
 * Immutable messenger payload carrying a received tab definition and the instance ID of the tab
 * that published it, which receivers use to ignore their own echoes.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    public class CollabTabChangedMessage : MessageBase
    {
        public CollabTabChangedMessage( Guid originatorTabId, TabDefinitionModel newTab)
        {
            OriginatorTabId = originatorTabId;
            NewTab = newTab;
        }

        public Guid OriginatorTabId { get; }
        public TabDefinitionModel NewTab { get; }
    }
}
