namespace Dranetia.Phoenix.Interfaces.Devices
{
    /// <summary>
    /// The kind of camera or encoder behind a data source.
    /// </summary>
    public enum StreamingDeviceType
    {
        Undefined,
        Video,
        BoxVideo,
        FixedEncoder,
        Digital,
        Optical,
        Panoramic,
        Immersive,
        ImmersiveDeWarped,
        IrisImmersive,
        FisheyeVideo,
        Optera,
        Plus,
        Skin,
        StreamingServer,
        VideoWithS2AnalyticsReporting,
        Webview,
        DeviceTypeCamera
    }
}
