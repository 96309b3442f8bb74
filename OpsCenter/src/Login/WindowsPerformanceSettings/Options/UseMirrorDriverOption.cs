/*
 * Exposes the maintenance service's UseMirrorDriver flag as a performance option whose optimal
 * value is true, unlike the visual-effect options, which all aim for off. Reads and writes go
 * through the service factory, and exceptions from the service are caught and logged as warnings:
 * a failed read reports the optimal value, and a failed write is otherwise ignored.
 */
using Communication.Services;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Communication.Client;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class UseMirrorDriverOption : PerformanceOption<bool>
    {
        private readonly IServiceClientFactory<IMaintenanceService> _maintenanceServiceFactory;

        private const bool OPTIMAL_USE_MIRROR_DRIVER_OPTION = true;

        public UseMirrorDriverOption(IServiceClientFactory<IMaintenanceService> maintenanceServiceFactory)
        {
            _maintenanceServiceFactory = maintenanceServiceFactory;
        }

        public override bool CurrentValue
        {
            get
            {
                try
                {
                    return _maintenanceServiceFactory.Run(s => s.UseMirrorDriver);
                }
                catch (System.Exception exception)
                {
                    Log.Warn("Couldn't check mirror driver status. " +
                             "Ensure the Ops Center service is running. " +
                             "Ignore if TightVNC is not installed.");
                    Log.WarnException(exception);

                    // Returning OptimalValue here means a failed read gives the same answer as a
                    // correctly set driver.
                    return OptimalValue;
                }
            }
            set
            {
                try
                {
                    // Failures are only logged; the setter gives the caller no sign that the write
                    // did not happen.
                    _maintenanceServiceFactory.Run(s => s.UseMirrorDriver = value);
                }
                catch (System.Exception exception)
                {
                    Log.Warn("Couldn't set mirror driver value. " +
                             "Ensure the Ops Center service is running. " +
                             "Ignore if TightVNC is not installed.");
                    Log.WarnException(exception);
                }
            }
        }

        public override bool OptimalValue
        {
            get { return OPTIMAL_USE_MIRROR_DRIVER_OPTION; }
        }
    }
}
