/*
 * Maps each kind of report field to a fixed integer code. The fields are grouped by the entity
 * they describe, and each group has its own numeric block, most of them starting at a multiple of
 * 20. Because every value is set explicitly, reordering or inserting members does not shift any
 * existing code.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum ReportFieldType
    {
        /// <summary>
        /// Zero is the default of any enum, so an unassigned ReportFieldType reads as FIELD_GROUP.
        /// </summary>
        FIELD_GROUP=0,

        // ALARM INPUT fields
        ALARM_INPUT_ID = 1,
        ALARMINPUT_NAME = 2,

        // CAMERA STREAM fields
        CAMERA_STREAM_BITRATE = 20,
        CAMERA_STREAM_FORMAT = 21,
        CAMERA_STREAM_FRAMERATE = 22,
        CAMERA_STREAM_RESOLUTION = 23,
        /// <summary>
        /// The camera stream block ends at 24, leaving 25 through 39 unused before the datasource
        /// block at 40.
        /// </summary>
        CAMERA_STREAM_ENCODING0_ID = 24,

        // DATASOURCE fields
        DATASOURCE_ID = 40,
        DATASOURCE_NAME = 41,
        DATASOURCE_NUMBER = 42,
        DATASOURCE_RECORDING = 43,
        DATASOURCE_STATE = 44,
        DATASOURCE_TYPE = 45,

        // DATASTORAGE fields
        DATASTORAGE_FAILOVER = 60,
        DATASTORAGE_ID = 61,
        DATASTORAGE_NAME = 62,
        DATASTORAGE_TYPE = 63,
        DATASTORAGE_RETENTION = 64,

        // DEVICE fields
        DEVICE_ID = 81,
        DEVICE_IP = 82,
        DEVICE_MODEL = 83,
        DEVICE_NAME = 84,
        DEVICE_SERIAL = 85,
        DEVICE_STATE = 86,
        DEVICE_VENDOR = 87,
        DEVICE_VERSION = 88,

        // EVENT fields
        EVENT_ID = 100,
        EVENT_ACK_CLIENT_ID = 101,
        EVENT_ACK_CLIENT_NAME = 102,
        EVENT_ACK_STATE = 103,
        EVENT_ACK_TIME = 104,
        EVENT_ACK_USER = 105,
        EVENT_SEVERITY = 106,
        EVENT_SITUATION_TYPE = 107,
        EVENT_SOURCE_CLIENT_ID = 108,
        EVENT_SOURCE_DEVICE_ID = 109,
        EVENT_SOURCE_DEVICE_NAME = 110,
        EVENT_SOURCE_USER_NAME = 111,
        EVENT_TIME = 112,

        // GAP fields
        GAP_START = 120,
        GAP_END = 121,
        GAP_REASON = 122,

        // PRIVILEGES
        PRIVILEGE_PERMISSION = 140,
        PRIVILEGE_PRIORITY = 141,
        PRIVILEGE_RESTRICTED = 142,

        // PROPERTY ID fields
        PROPERTY_IDS = 160,
        PROPERTY_MODS = 161,
        PROPERTY_OTHER = 162,

        // PERMISSIONS
        PERMISSION_SURVEIL_VIDEO = 170,
        PERMISSION_SURVEIL_VIDEO_PTZ = 171,
        PERMISSION_SURVEIL_VIDEO_PTZ_LOCK = 172,
        PERMISSION_SURVEIL_VIDEO_RECORD = 173,
        PERMISSION_INVEST_CLIPS = 174,
        PERMISSION_INVEST_CLIPS_MARKS = 175,
        PERMISSION_INVEST_CLIPS_MARKS_LOCKS = 176,
        PERMISSION_SUPER_PTZ_PRESETS = 177,
        PERMISSION_DEV_SETTINGS = 178,
        PERMISSION_SYS_RECORDING = 179,

        // ROLE fields
        ROLE_ID = 200,
        ROLE_NAME = 201,

        // SITUATION fields
        SITUATION_NAME = 220,

        // SYSTEM fields
        SYSTEM_ID=240,
        SYSTEM_NAME = 241,
        SYSTEM_NUM_DEVICES = 242,
        SYSTEM_NUM_VIDEO_DATASOURCES = 243,
        SYSTEM_NUM_AUDIO_DATASOURCES = 244,
        SYSTEM_NUM_DATASTORAGES = 245,
        SYSTEM_NUM_USERS = 246,

        // USER fields
        USER_ID=260,
        USER_NAME = 261,
        USER_EMPLOYEE_ID = 262,
        USER_FIRST_NAME = 263,
        USER_LAST_NAME = 264,
        USER_ROLE_NAMES = 265,
        USER_NOTE = 266,
        USER_PHONE_NUMBER = 267,
        USER_PHONE_TYPE = 268,
        /// <summary>
        /// The highest code is 269. Enum.IsDefined separates listed codes like this one from
        /// unlisted numbers such as 270 or the gaps between blocks.
        /// </summary>
        USER_PASSWORD_EXPIRATION = 269,
    }
}
