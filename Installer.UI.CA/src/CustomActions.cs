/*
 * Runs the device id migration as a Windows Installer custom action, writing progress and any
 * exception to the session log.
 */
using Installer.UI.CA.Services;
using Microsoft.Deployment.WindowsInstaller;

namespace Installer.UI.CA
{
    public class CustomActions
    {

        [CustomAction]
        public static ActionResult MigrateDeviceId(Session session)
        {

            session.Log("Begin Migrate Device Id Custom Action");

            try
            {
                MigrationService.MoveDeviceIdToConfigurationFile(session);
            }
            catch (System.Exception ex)
            {
                session.Log($"Error execution Migrate Device Id Custom Action: {ex.ToString()}");

                // Every exception is turned into a Failure result, so the installer sees a failed
                // action rather than an exception escaping it.
                return ActionResult.Failure;
            }


            return ActionResult.Success;

        }


    }
}
