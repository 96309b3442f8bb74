/*
 * Declares a connection tracker with IsConnected state, callbacks for connect, disconnect and a
 * dismissed warning, and listening for Serenity exceptions that can be started and stopped.
 */
namespace Dranetia.Phoenix.UI.Util.Connection
{
    public interface IConnectionManager
    {
        bool IsConnected { get; }

        void ListenForSerenityExceptions();

        void StopListeningForSerenityExceptions();

        void OnConnected();

        void OnDisconnected();

        void OnUserDismissedWarning();
    }
}
