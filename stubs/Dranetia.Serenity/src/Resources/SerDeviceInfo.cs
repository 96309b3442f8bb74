// Stand-in for the video server's client SDK (Dranetia.Serenity): what a data source tells of the device behind it.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Phoenix.Interfaces.Devices;

    public class SerDeviceInfo : IStreamingDeviceInfo
    {
        public StreamingDeviceType DeviceType { get; set; }

        /// <summary>Whether the device is an immersive (panoramic) camera.</summary>
        public bool IsImmersive { get; set; }

        public PipelineType PipelineType { get; set; }
    }
}
