/*
 * Fixed device info for NullDataSource: reports an undefined device type and pipeline type, and
 * IsImmersive is false.
 */
using Dranetia.Phoenix.Interfaces.Devices;

namespace Dranetia.Phoenix.UI.Cell
{
    public class NullDeviceInfo : IStreamingDeviceInfo
    {
        public StreamingDeviceType DeviceType => StreamingDeviceType.Undefined;
        public bool IsImmersive => false;
        public PipelineType PipelineType => PipelineType.Undefined;
    }
}
