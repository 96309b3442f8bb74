/*
 * Exposes an object used as a messenger token.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    public interface IMessengerToken
    {
        object MessengerToken { get; }
    }
}
