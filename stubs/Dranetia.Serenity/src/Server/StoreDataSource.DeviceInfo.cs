// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the device facts a data source keeps.
namespace Dranetia.Serenity.Server
{
    using Dranetia.Phoenix.Interfaces.Devices;
    using Dranetia.Serenity.Resources;
    using SerDeviceType = Dranetia.Serenity.Interfaces.DeviceType;

    public partial class StoreDataSource
    {
        private IStreamingDeviceInfo _deviceInfo;
        private string _state;
        private bool? _live;
        private string _ip;

        /// <summary>As set, else the kind of its device: a PTZ source is optical, an encoder's input a fixed encoder.</summary>
        public IStreamingDeviceInfo DeviceInfo
        {
            get => _deviceInfo ?? new SerDeviceInfo { DeviceType = IsPTZ ? StreamingDeviceType.Optical : StreamingTypeOf(_device?.DeviceType) };
            set => _deviceInfo = value;
        }

        /// <summary>As set (029 sets it on a device's online and offline events), else its device's state.</summary>
        public string State
        {
            get => _state ?? _device?.State;
            set => _state = value;
        }

        /// <summary>As set, else its device's address (029's device web page opens it).</summary>
        public string IP
        {
            get => _ip ?? _device?.Ip;
            set => _ip = value;
        }

        public bool IsOnline => string.Equals(State, "Online", System.StringComparison.OrdinalIgnoreCase);

        /// <summary>As set, else a source streams live while it is online.</summary>
        public bool Live
        {
            get => _live ?? IsOnline;
            set => _live = value;
        }

        private static StreamingDeviceType StreamingTypeOf(SerDeviceType? type)
        {
            switch (type)
            {
                case null:
                    return StreamingDeviceType.Undefined;
                case SerDeviceType.Encoder:
                case SerDeviceType.VideoEncoder:
                    return StreamingDeviceType.FixedEncoder;
                case SerDeviceType.Ptz:
                case SerDeviceType.MegaPixelPTZ:
                case SerDeviceType.ExpertPTZ:
                    return StreamingDeviceType.Optical;
                case SerDeviceType.Panoramic:
                    return StreamingDeviceType.Panoramic;
                default:
                    return StreamingDeviceType.Video;
            }
        }
    }
}
