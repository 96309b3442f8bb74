namespace Dranetia.Phoenix.Interfaces.Devices
{
    /// <summary>The device behind a data source, as far as streaming it matters.</summary>
    public interface IStreamingDeviceInfo
    {
        StreamingDeviceType DeviceType { get; }

        bool IsImmersive { get; }

        PipelineType PipelineType { get; }
    }
}
