using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;

namespace Dranetia.Phoenix.UI.Tucson.UpdateManagers
{
    /// <summary>
    /// Base of the managers that send a changed source to the decoders of the monitors it covers.
    /// </summary>
    public abstract class UpdateManager<T> : IUpdateManager<T>
    {
        protected readonly IMonitorManager _monitorManager;
        protected readonly IWindowManager _windowManager;

        protected UpdateManager(IMonitorManager monitorManager, IWindowManager windowManager)
        {
            _monitorManager = monitorManager;
            _windowManager = windowManager;
        }

        public abstract Task Update(T source);
    }
}
