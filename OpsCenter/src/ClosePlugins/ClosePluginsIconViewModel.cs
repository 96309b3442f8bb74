/*
 * A view model for the close-plugins icon that adds nothing to its base class; its constructor is
 * empty.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.ClosePlugins
{
    public class ClosePluginsIconViewModel : SeViewModelBase
    {
        public ClosePluginsIconViewModel()
        {
        }
    }
}
