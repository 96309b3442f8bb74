/*
 * Messenger payload carrying a LoadConfigurationModel; the model is set once, at construction.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Login
{
    public class LoadConfigurationModelMessage : MessageBase
    {
        public LoadConfigurationModel Model { get; private set; }

        public LoadConfigurationModelMessage(LoadConfigurationModel model)
        {
            Model = model;
        }
    }
}
