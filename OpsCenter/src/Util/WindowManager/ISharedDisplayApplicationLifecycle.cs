/*
 * Extends the application lifecycle by recording whether the user initiated shutdown.
 */
namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public interface ISharedDisplayApplicationLifecycle : IApplicationLifecycle
    {
        void UpdateUserInitiatedShutdown(bool didUserInitiateShutdown);
    }
}
