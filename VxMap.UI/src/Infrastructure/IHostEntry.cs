/*
 * Host calls that launch a camera or content and check whether a numbered camera is on screen.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace VxMap.UI.Infrastructure
{
    public interface IHostEntry
    {
        void LaunchCameraById(string dataSourceId);
        void LaunchContent(List<LaunchContent> launchContents);
        bool IsCameraOnScreen(int number);
    }
}
