/*
 * An MvvmLight message that carries a tab name, set once at construction and changeable only by
 * subclasses.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.DrareDor.Messages
{
    public class ApplicationExitMessage : MessageBase
    {
        public ApplicationExitMessage(string selectedTabName)
        {
            SelectedTabName = selectedTabName;
        }

        public string SelectedTabName { get; protected set; }
    }
}
