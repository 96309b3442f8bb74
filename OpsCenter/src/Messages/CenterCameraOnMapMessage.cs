using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Asks the map plug-ins to center on a camera.
    /// </summary>
    public class CenterCameraOnMapMessage
    {
        public CenterCameraOnMapMessage(string dataSourceId, string cameraNumber)
        {
            DataSourceId = dataSourceId;
            CameraNumber = cameraNumber;
        }

        public string DataSourceId { get; }

        public string CameraNumber { get; }
    }
}
