namespace Dranetia.Phoenix.Common.Components.MonitorWallDesignerControl
{
    /// <summary>The monitor-wall designer's manager, registered by the configuration app; no member of it is called.</summary>
    public interface IMonitorWallManager
    {
    }
}
