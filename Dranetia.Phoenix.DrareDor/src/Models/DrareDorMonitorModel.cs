using System;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Phoenix Clients specific models for Monitors
    /// </summary>
    public class DrareDorMonitorModel : MonitorModel, ISourceTag
    {
        /// <summary>
        /// A monitor is treated as available until told otherwise.
        /// </summary>
        private bool _isMonitorAvailable = true;

        /// <summary>
        /// Create a new instance of <see cref="DrareDorMonitorModel"/>.
        /// </summary>
        /// <param name="monitor">Monitor business model.</param>
        public DrareDorMonitorModel(MonitorModel monitor)
            : base(monitor)
        {

        }

        /// <summary>
        /// Gets monitor ID.
        /// </summary>
        public string SourceID => this.Id;

        /// <summary>
        /// Gets monitor name.
        /// </summary>
        public string SourceName => this.Name;

        /// <summary>
        /// Gets monitor number.
        /// </summary>
        public string SourceProperty => this.Number?.ToString() ?? string.Empty;

        /// <summary>
        /// Gets the name and the number of the monitor.
        /// </summary>
        public string SourceNameWithProperty => this.Number?.ToString() == null
                ? this.Name
                :
                    $"{this.Name} / {this.Number}"
            ;

        /// <summary>
        /// Gets the source Icon resource name based on the class
        /// </summary>
        public string SourceImageIconName => string.Empty;
        /// <summary>
        /// Whether the camera/monitor is available in the VMS or not
        /// </summary>
        public bool IsSourceAvailable
        {
            get { return _isMonitorAvailable; }
            set { Set(ref _isMonitorAvailable, value); }
        }

        /// <summary>
        /// Checks the filterText against the name of the monitor
        /// </summary>
        /// <param name="filterText">Text to filter by</param>
        public bool IsFilterByText(string filterText)
        {
            // A null or empty name never matches. A null filter throws.
            return this.Name.HasValue() && this.Name.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
