/*
 * Holds the image names used for data source icons. Fixed, PTZ and immersive sources each have
 * online, offline and active names. Audio and metadata sources have only online and offline names,
 * and alarm has a single name. The size suffixes differ between some online and offline pairs, so
 * each name must be used exactly as written.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    internal static class DataSourceImages
    {
        public const string FIXED_ONLINE = "DeviceFixed20x10";
        public const string FIXED_OFFLINE = "DeviceFixedOffline20x12";
        public const string FIXED_ACTIVE = "DeviceFixed20x10Active";
        public const string PTZ_ONLINE = "DevicePtz15x18";
        public const string PTZ_OFFLINE = "DevicePtzOffline15x18";
        public const string PTZ_ACTIVE = "DevicePtz15x18Active";
        public const string IMMERSIVE_ONLINE = "DevicePano16x16";
        public const string IMMERSIVE_OFFLINE = "DevicePanoOffline16x16";
        public const string IMMERSIVE_ACTIVE = "DevicePano16x16Active";
        public const string ALARM = "Alarm18x18AlertAImage";
        public const string AUDIO = "DeviceMphone12x18";
        public const string AUDIO_OFFLINE = "DeviceMphoneOffline14x18";
        public const string METADATA = "DeviceMetadata20x14";
        public const string METADATA_OFFLINE = "DeviceMetadataOffline20x16";
    }
}
