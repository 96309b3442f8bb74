/*
 * MVVM Light message carrying a list of systems for a recipient to check; the list reference is
 * stored as passed.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Model;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Messages
{
    public class CheckConnectionMessage : MessageBase
    {
        public List<SystemModel> Systems { get; private set; }
        public CheckConnectionMessage(List<SystemModel> systems)
        {
            Systems = systems;
        }
    }
}
