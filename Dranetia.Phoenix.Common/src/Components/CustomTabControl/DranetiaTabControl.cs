namespace Dranetia.Phoenix.Common.Components.CustomTabControl
{
    /// <summary>
    /// The product's tab control (tab windows, mission control).
    /// </summary>
    public class DranetiaTabControl : CustomTabControl
    {
    }
}
