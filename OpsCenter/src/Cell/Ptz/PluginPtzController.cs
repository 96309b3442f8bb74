/*
 * Forwards joystick input to a plugin. Each of the four axes arrives on a -1000..1000 scale and is
 * rescaled into the min/max range that the plugin model declares for that axis. The four results
 * are then pushed as one JoystickInput to the plugin model's JoystickInput observer. Failures in
 * that push are logged rather than thrown, and the returned task is already complete.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick;
using Dranetia.Phoenix.PluginHost.Host;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    public class PluginPtzController : IPtzControllerBase
    {
        private readonly PluginModel _pluginModel;

        /// <summary>
        /// A null model throws ArgumentNullException, so _pluginModel is never null after
        /// construction.
        /// </summary>
        public PluginPtzController(PluginModel pluginModel)
        {
            if (pluginModel.IsNull())
            {
                throw new ArgumentNullException("pluginModel", "Cannot be null.");
            }

            _pluginModel = pluginModel;           
        }

        public Task HandleJoystickData(int x, int y, int z, int u)
        {
            // Limits are read from the plugin model on every call, so a change to them applies to
            // the next input.
            int xPanFrom = _pluginModel.JoystickLimits.X.Min();
            int xPanTo = _pluginModel.JoystickLimits.X.Max();

            int yTiltFrom = _pluginModel.JoystickLimits.Y.Min();
            int yTiltTo = _pluginModel.JoystickLimits.Y.Max();

            int zZoomFrom = _pluginModel.JoystickLimits.Z.Min();
            int zZoomTo = _pluginModel.JoystickLimits.Z.Max();

            int uPresetFrom = _pluginModel.JoystickLimits.U.Min();
            int uPresetTo = _pluginModel.JoystickLimits.U.Max();

            // Scale the joystick data from -1000 to 1000 into the plugin's joystick limits
            // VX is the velocity of Pan from -1000 to 0 to 1000
            int panDataForPlugin = JoystickDataBase.ConvertJoystickValueToCameraValue(x, -1000, 1000, xPanFrom, xPanTo);
            // VY is the velocity of Tilt from -1000 to 0 to 1000
            int tiltDataForPlugin = JoystickDataBase.ConvertJoystickValueToCameraValue(y, -1000, 1000, yTiltFrom, yTiltTo);
            // VZ is the velocity of zoom from -1000 to 0 to 1000
            int zoomDataForPlugin = JoystickDataBase.ConvertJoystickValueToCameraValue(z, -1000, 1000, zZoomFrom, zZoomTo);
            // The u axis is rescaled in the same way and sent as the plugin's U value.
            int presetDataForPlugin = JoystickDataBase.ConvertJoystickValueToCameraValue(u, -1000, 1000, uPresetFrom, uPresetTo);

            // Now push out data to the joystick observer
            try
            {
                // All four scaled axes travel together in one JoystickInput, so the plugin always
                // receives a complete sample.
                var joyStickInput = new JoystickInput
                {
                    X = panDataForPlugin,
                    Y = tiltDataForPlugin,
                    Z = zoomDataForPlugin,
                    U = presetDataForPlugin,
                }; 
                // An exception thrown while delivering to the observer is caught and logged below,
                // not passed to the caller.
                _pluginModel.JoystickInput.OnNext(joyStickInput);
            }
            catch (Exception ex)
            {
                Log.Error("Error sending joystick data to Plugin", ex);
            }
            // This runs after the try block whether or not delivery succeeded.
            Log.Info("JoystickData sent to Plugin.");
            // Returns an already completed Task<Unit>, which satisfies the Task return type.
            return Task.FromResult(System.Reactive.Unit.Default);
        }
    }
}
