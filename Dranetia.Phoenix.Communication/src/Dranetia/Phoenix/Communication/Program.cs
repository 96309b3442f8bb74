/*
 * Hosts one MasterService instance as a Windows service through Topshelf. Main hands off to
 * HostFactory, which registers fixed service names, runs as the local system account and enables
 * automatic restart after failures. Topshelf start and stop events are routed to the instance's
 * Start and Stop.
 */
using Dranetia.Phoenix.Communication;
using Topshelf;

namespace Dranetia.Phoenix.Communication
{
    public class Program
    {
        #region Constants
        private const string SERVICE_NAME = "OpsCom";
        private const string SERVICE_DESCRIPTION = "Dranetia VxOpsCenter Communications.";
        private const string SERVICE_DISPLAY_NAME = "VxOpsCenter Communications";

        /// <summary>
        /// Zero means each restart is requested immediately after a failure, with no delay.
        /// </summary>
        private const int MINUTES_BETWEEN_RESTART_ATTEMPTS = 0;
        #endregion

        #region Fields

        /// <summary>
        /// Created once when the type initializes; Configure hands this same instance to Topshelf
        /// instead of building a new one.
        /// </summary>
        private static readonly MasterService _masterService = new MasterService();

        #endregion

        #region Public Methods
        public static void Main(string[] args)
        {
            SetupAndRunWindowsService();
        }
        #endregion

        #region Private Methods

        private static void SetupAndRunWindowsService()
        {
            // Run blocks until the host shuts down.
            HostFactory.Run(hostConfigurator =>
            {
                hostConfigurator.Service<MasterService>(Configure);
                hostConfigurator.RunAsLocalSystem();

                hostConfigurator.SetServiceName(SERVICE_NAME);
                hostConfigurator.SetDescription(SERVICE_DESCRIPTION);
                hostConfigurator.SetDisplayName(SERVICE_DISPLAY_NAME);
                hostConfigurator.EnableServiceRecovery(t =>
                                                        {
                                                            // The three actions map in order to the first,
                                                            // second and subsequent failure recovery slots.
                                                            t.RestartService(MINUTES_BETWEEN_RESTART_ATTEMPTS);
                                                            t.RestartService(MINUTES_BETWEEN_RESTART_ATTEMPTS);
                                                            t.RestartService(MINUTES_BETWEEN_RESTART_ATTEMPTS);
                                                        });
            });
        }

        private static void Configure(Topshelf.ServiceConfigurators.ServiceConfigurator<MasterService> serviceConfigurator)
        {
            serviceConfigurator.ConstructUsing(() => _masterService);
            serviceConfigurator.WhenStarted(service => service.Start());
            serviceConfigurator.WhenStopped(service => service.Stop());
        }
        #endregion

    }
}
