/*
 * Implements the host interface with no host behind it: each call only writes a log line, launches
 * do nothing, and IsCameraOnScreen always answers true. CoreModule registers it as the single
 * IHostEntry.
 */
using System.Collections.Generic;
using Common.Logging;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace VxMap.UI.Infrastructure
{
    public class NullHostEntry : IHostEntry
    {
        public NullHostEntry(ILogger logger)
        {
            _logger = logger;
        }

        public bool IsCameraOnScreen(int number)
        {
            _logger.Log($"Received IsCameraOnScreen Query #{number}");
            return true;
        }

        public void LaunchCameraById(string dataSourceId)
        {
            _logger.Log($"Received Launch Camera Id {dataSourceId}");
        }

        public void LaunchContent(List<LaunchContent> launchContents)
        {
            // Reading Count for the message means a null list throws here.
            _logger.Log($"Received Launch Content {launchContents.Count}");
        }
        private readonly ILogger _logger;
    }
}
