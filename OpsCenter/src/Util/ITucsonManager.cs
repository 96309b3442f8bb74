using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Startup;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Starts and stops the application core, reporting each startup stage to the notifier.
    /// </summary>
    public interface ITucsonManager
    {
        /// <summary>
        /// Starts Immersion.
        /// </summary>
        /// <returns></returns>
        Task Start(INotifyStartupStageChanged startUpChangeNotifier);

        /// <summary>
        /// Stops Immersion.
        /// </summary>
        void Stop();
    }
}
