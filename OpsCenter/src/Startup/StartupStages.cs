/*
 * Unspecified is -1, so the default value 0 is LoadingApplication.
 */
namespace Dranetia.Phoenix.UI.Startup
{
    public enum StartupStages
    {
        Unspecified = -1,
        LoadingApplication,
        ConnectingToDecoders,
        SynchronizingSystemTime
    }
}
