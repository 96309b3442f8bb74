/*
 * Trigger action for interaction triggers that closes its target ICloseable whenever the trigger
 * fires, ignoring the parameter.
 */
using System.Windows;
using System.Windows.Interactivity;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class CloseActionableDialogEventHandler : TargetedTriggerAction<ICloseable>
    {
        protected override void Invoke(object parameter)
        {
            Target.Close();
        }
    }
}
