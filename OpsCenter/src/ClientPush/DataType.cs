namespace Dranetia.Phoenix.UI.ClientPush
{
    /// <summary>
    /// Kind of data a client push message carries.
    /// </summary>
    public enum DataType
    {
        SerLaunchViews,
        UpdateTabData
    }
}
