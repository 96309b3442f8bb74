/*
 * Messenger payload that pairs a grid layout definition with the window it targets; both
 * properties stay publicly settable after construction.
 */
using Dranetia.Serenity.Interfaces.Custom;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class ChangeLayoutMessage : MessageBase
    {
        public ISerCellGridDefinition LayoutDefinition { get; set; }

        public ISerWindow TargetWindow { get; set; }

        public ChangeLayoutMessage(ISerCellGridDefinition layoutDefinition, ISerWindow targetWindow)
        {
            LayoutDefinition = layoutDefinition;
            TargetWindow = targetWindow;
        }
    }
}
