/*
 * Exposes a key binding command that covers every gesture in GlobalKeyGestures.All. When any of
 * these gestures fires, it is sent as a GlobalKeybindingCommandMessage on the default messenger
 * for other listeners to handle.
 */
using GalaSoft.MvvmLight.Messaging;

using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity;

using System.Windows.Input;

namespace Dranetia.Phoenix.UI.FullScreen
{
    public class FullScreenWindowViewModel : SeViewModelBase
    {
        public KeyBindingCommand<InputGesture> GlobalKeybindingCommand { get; private set; }

        public FullScreenWindowViewModel()
        {
            GlobalKeybindingCommand = new KeyBindingCommand<InputGesture>(ExecuteGlobalKeybindingCommand);
            GlobalKeybindingCommand.InputGestures.AddRange(GlobalKeyGestures.All);
        }

        private void ExecuteGlobalKeybindingCommand(InputGesture key)
        {
            Messenger.Default.Send(new GlobalKeybindingCommandMessage(key));
        }
    }
}
