using System;
using System.Threading.Tasks;
using Common.Logging;
using DataTypes.Constants;
using VxMap.UI.Infrastructure;
using VxMap.VxAPI.Services;

namespace VxMap.UI.Services
{
    /// <summary>
    /// Handles one joystick sample: it focuses the map, turns the movement into key presses, and on
    /// a push launches content for every data source currently shown.
    /// </summary>
    internal class JoystickDataProcess<T> where T : EsriImpl.Controls.IMapView
    {
        private readonly T _mapview;
        private readonly IApplicationModel _appModel;
        private readonly IInputSimulator _inputSimulator;
        private readonly JoystickData _data;
        private readonly VxRepository _repository;
        private readonly ILogger _logger;

        internal JoystickDataProcess(T mapview, IApplicationModel appModel, IInputSimulator inputSimulator, JoystickData data, string cameraIdAttr, VxRepository repository, ILogger logger)
        {
            _mapview = mapview;
            _appModel = appModel;
            _inputSimulator = inputSimulator;
            _data = data;
            _repository = repository;
            _logger = logger;
        }

        internal async Task Execute()
        {
            // Keyboard focus is requested first because the simulated keys go to whichever element
            // has focus.
            await _mapview.TryKeyboardFocus();
            await _inputSimulator.MoveJoystick(_data);

            if (_data.IsPushed)
            {
                var ids = await _mapview.GetShownDatasourceIds();
                foreach (var id in ids)
                {
                    // Each shown id is launched one after another, so a push on a view showing
                    // many sources opens all of them.
                    _appModel.LaunchContentById(id);
                }
            }
        }
    }
}
