using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Class used for storing monitor formation in a Serenity-independent way
    /// </summary>
    public class MonitorModel
    {
        private readonly ISerMonitor _internalMonitor;

        /// <summary>
        /// Wraps the monitor without a null check; Id throws if it was built from null.
        /// </summary>
        public MonitorModel(ISerMonitor monitor)
        {
            _internalMonitor = monitor;
        }

        public string Id 
        { 
            get
            {
                return _internalMonitor.Id;
            }
        }
    }
}
