
/*
 * Supplies a plugin check that accepts any object, plus event arguments that carry one
 * ICanShutdown instance.
 */
namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    public static class CanShutdownExtensions
    {
        public static bool HasPlugin(object obj)
        {
            // Null or non-ICanShutdown objects yield false, because the failed cast gives null and
            // ?? supplies false.
            return (obj as ICanShutdown)?.HasPlugin ?? false;
        }
    }

    public class ShutdownObjectEventArgs : System.EventArgs
    {
        private readonly ICanShutdown _shutdownObject;

        public ShutdownObjectEventArgs(ICanShutdown shutdownObject)
        {
            _shutdownObject = shutdownObject;
        }

        public ICanShutdown ShutdownObject
        {
            get { return _shutdownObject; }
        }
        
    }
}
