namespace Dranetia.Phoenix.Interfaces.Devices
{
    /// <summary>
    /// The decoding pipeline a device's video needs.
    /// </summary>
    public enum PipelineType
    {
        None,
        Unknown,
        Undefined,
        H264,
        H265,
        SoftwareGPU,
        Evo,
        Optera
    }
}
