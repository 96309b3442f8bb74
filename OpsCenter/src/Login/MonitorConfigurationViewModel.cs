namespace Dranetia.Phoenix.UI.Login
{
    using System.Linq;
    using System.Windows;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
    using Dranetia.Phoenix.UI.ViewModel;

    /// <summary>
    /// Keeps the decoder monitor layouts, a backup copy taken at construction, and the area they
    /// span.
    /// </summary>
    public class MonitorConfigurationViewModel : SeViewModelBase
    {
        private MonitorConfigRepository monitorConfigRepository;

        protected MonitorConfigCollection _originalMonitorConfigs;

        private MonitorConfigCollection monitorConfigs;

        private MonitorConfig selectedConfig;

        private string decoderConnectedSuccessMessage;

        private Size globalSpace;

        private Size globalSpaceTransform;

        public MonitorConfigurationViewModel(MonitorConfigRepository repo)
        {
            this.monitorConfigRepository = repo;
            // Runs after the repository is stored, because the copy reads from it.
            this.CopyMonitorConfig();
        }

        public MonitorConfigCollection MonitorConfigs
        {
            get
            {
                return this.monitorConfigs;
            }

            set
            {
                if (value != this.monitorConfigs)
                {
                    this.monitorConfigs = value;
                    // Recomputed before notifying, so listeners of MonitorConfigs see a matching
                    // GlobalSpace and GlobalSpaceTransform.
                    this.CalculateGlobalSpace();
                    this.NotifyPropertyChanged(nameof(this.MonitorConfigs));
                }
            }
        }

        public MonitorConfig SelectedConfig
        {
            get
            {
                return this.selectedConfig;
            }

            set
            {
                if (value != this.selectedConfig)
                {
                    this.selectedConfig = value;

                    // The message is set only for a connected failover decoder; selecting any
                    // other config leaves the previous message in place.
                    if (this.selectedConfig != null
                        && this.selectedConfig.ConnectionOption == ConnectionOption.Failover
                        && this.selectedConfig.ConnectionState == ConnectionState.Connected)
                    {
                        this.DecoderConnectedSuccessMessage = string.Format(PhoenixStrings.DecoderConnectedSuccessfully, this.selectedConfig.DecoderId);
                    }

                    this.NotifyPropertyChanged(nameof(this.SelectedConfig));
                }
            }
        }

        public string DecoderConnectedSuccessMessage
        {
            get
            {
                return this.decoderConnectedSuccessMessage;
            }

            protected set
            {
                if (value != this.decoderConnectedSuccessMessage)
                {
                    this.decoderConnectedSuccessMessage = value;
                    this.NotifyPropertyChanged(nameof(this.DecoderConnectedSuccessMessage));
                }
            }
        }

        public Size GlobalSpace
        {
            get
            {
                return this.globalSpace;
            }

            private set
            {
                if (value != this.globalSpace)
                {
                    this.globalSpace = value;
                    this.NotifyPropertyChanged("GlobalSpace");
                }
            }
        }

        public Size GlobalSpaceTransform
        {
            get
            {
                return this.globalSpaceTransform;
            }

            private set
            {
                if (value != this.globalSpaceTransform)
                {
                    this.globalSpaceTransform = value;
                    this.NotifyPropertyChanged("GlobalSpaceTransform");
                }
            }
        }

        /// <summary>
        /// Min and Max throw on an empty collection, so MonitorConfigs must hold at least one
        /// config with a monitor.
        /// </summary>
        private void CalculateGlobalSpace()
        {
            // We get the global space from the globalSpace of the mosaic monitor of the decoder located the furthest left by differencing its X location with the furthest locate X of the decoder located the furthest right
            double minX = this.MonitorConfigs.Select(m => m.Monitor.TopLeft.X).Min();
            double maxX = this.MonitorConfigs.Select(m => m.Monitor.TopLeft.X + m.Monitor.Width).Max();

            // We get the global space from the globalSpace of the mosaic monitor of the decoder located the furthest up by differencing its Y location with the furthest locate Y of the decoder located the furthest down
            double minY = this.MonitorConfigs.Select(m => m.Monitor.TopLeft.Y).Min();
            double maxY = this.MonitorConfigs.Select(m => m.Monitor.TopLeft.Y + m.Monitor.Height).Max();

            // Example: monitors spanning X from -200 to 1720 give a width of 1920.
            double width = System.Math.Abs(minX - maxX);
            double height = System.Math.Abs(minY - maxY);

            this.GlobalSpace = new Size(width, height);

            // if decoder coordinates are in the negative X or Y axis we calculate a transform based on that (All the calculations of points will be wrong so we will use this transform to display the mosaic monitors)
            double xTransform = minX < 0 ? System.Math.Abs(minX) : 0;
            double yTransform = minY < 0 ? System.Math.Abs(minY) : 0;
            this.GlobalSpaceTransform = new Size(xTransform, yTransform);
        }

        /// <summary>
        /// The backup is a clone, while MonitorConfigs is the repository's own collection, so edits
        /// through MonitorConfigs reach the repository and leave the backup as it was.
        /// </summary>
        protected void CopyMonitorConfig()
        {
            // Save original settings
            this._originalMonitorConfigs = (MonitorConfigCollection)this.monitorConfigRepository.MonitorConfigCollection.Clone();

            // Assigning through the property also computes the global space and raises the change
            // notification.
            this.MonitorConfigs = this.monitorConfigRepository.MonitorConfigCollection;
        }
    }
}
