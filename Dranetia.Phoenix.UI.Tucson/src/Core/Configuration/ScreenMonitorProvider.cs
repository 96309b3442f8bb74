using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// The screens of this station, in the order Windows lists them; a screen's number is its position.
    /// </summary>
    public class ScreenMonitorProvider : IMonitorProvider
    {
        public IEnumerable<Monitor> GetMonitors()
        {
            return Screen.AllScreens.Select((screen, index) => new Monitor(index, index,
                new System.Windows.Point(screen.Bounds.X, screen.Bounds.Y), screen.Bounds.Width, screen.Bounds.Height,
                name: screen.DeviceName)).ToList();
        }
    }
}
