/*
 * Exposes a refresh command and the text to show while loading.
 */
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Prime
{
    public interface IMissionControlRefresh
    {
        string LoadingText { get; }

        ICommand RefreshCommand { get; }
    }
}
