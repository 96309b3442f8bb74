namespace Dranetia.Phoenix.Common.Components.MonitorWallDesignerControl
{
    /// <summary>The default monitor-wall designer manager.</summary>
    public class DefaultMonitorWallManager : IMonitorWallManager
    {
    }
}
