using elnoVex;
using Google.ProtocolBuffers;
using System.Security.Cryptography;

namespace elnoVex.utils
{
    #region Miscellaneous Commands & Events

    /// <summary>
    /// Major and minor form the API version; Error has separate codes for a major mismatch and an
    /// unsupported minor.
    /// </summary>
    public enum CfgApiVersion : int
    {
        CFG_MAJOR_VERSION = 2,
        CFG_MINOR_VERSION = 0,
    }

    /// <summary>
    /// The numbers are wire values and must match the device. Gaps such as 17-18, 30-32, 59 and
    /// 71-79 have no name here, so do not renumber or fill them.
    /// </summary>
    public enum CmdType : int
    {
        LOCK = 0,
        UNLOCK = 1,
        DESKTOP_CONNECT = 2,
        DESKTOP_DISCONNECT = 3,
        FORCE_UNLOCK = 4,
        CLEAR_CONFIG = 5,
        KEEP_ALIVE = 6,
        REBOOT = 7,
        /// <summary>
        /// EVENT and VIDEO_EVENT carry the Event and VideoEvent codes below; VXD_ERROR carries
        /// VxdError.
        /// </summary>
        EVENT = 8,
        CMD_ERROR = 9,
        LAYER_ADD = 10,
        LAYER_DELETE = 11,
        LAYER_MODIFY = 12,
        GRAPHIC_SET = 13,
        GRAPHIC_CLEAR = 14,
        GRAPHIC_CLEAR_SET = 15,
        GRAPHIC_MOVE = 16,
        LAYER_RAISE = 19,
        VIDEO_ADD = 20,
        VIDEO_DELETE = 21,
        VIDEO_MODIFY = 22,
        VIDEO_PLAY = 23,
        VIDEO_STOP = 24,
        VIDEO_PAUSE = 25,
        VIDEO_FFW = 26,
        VIDEO_RWD = 27,
        VIDEO_GETINFO = 28,
        VIDEO_EVENT = 29,
        VXD_ERROR = 33,
        VIDEO_SNAPSHOT = 34,
        VIDEO_STEPFORWARD = 35,
        VIDEO_STEPBACKWARD = 36,
        VIDEO_OVERLAY = 37,
        VIDEO_ROTATE = 38,
        VIDEO_GET_CELLINFO = 39,
        GROUP_ADD_VIDEO = 40,
        GROUP_DELETE_VIDEO = 41,
        GROUP_PLAY_VIDEO = 42,
        GROUP_PAUSE_VIDEO = 43,
        GROUP_STEPFORWARD_VIDEO = 44,
        GROUP_STEPBACKWARD_VIDEO = 45,
        GROUP_ADD_MULTI_VIDEO = 46,
        GROUP_DELETE_MULTI_VIDEO = 47,
        GROUP_ADD_ALL_VIDEO = 48,
        GROUP_DELETE_ALL_VIDEO = 49,
        ID_GET = 50,
        RESOLUTION_GET = 51,
        NTP_SERVER_SET = 52,
        STATUS_GET = 53,
        TIME_GET = 54,
        GROUP_STATUS_GET = 55,
        SNAPSHOT_GET = 56,
        VIDEO_STATS_GET = 57,
        TIMEZONE_SET = 58,
        FILE_DOWNLOAD = 60,
        FILE_INSTALL = 61,
        INSTALL_VALIDATE = 62,
        RESTORE_DEFAULTS = 63,
        SYSLOG_GET = 64,
        SYSLOG_MARK = 65,
        VIDEO_SET_MAX_TO_PRIMARY = 66,
        VIDEO_SET_MAX_TO_SECONDARY = 67,
        VIDEO_SET_MAX_TO_IFRAME = 68,
        VIDEO_ELEMENT_CONTROL = 69,
        VIDEO_QUEUE_FRAMES = 70,
        AUDIO_ADD = 80,
        AUDIO_DELETE = 81,
        AUDIO_PLAY = 82,
        AUDIO_PAUSE = 83,
        AUDIO_GETINFO = 84,
        AUDIO_EVENT = 85,
        AUTHENTICATION_UPDATE = 86,
        SPINNER_CONFIGURE = 87,
        SPINNER_SHOW = 88,
        ENABLE_LIVE_TIMESTAMP = 89,
        CONFIGURE_ANALYTICS_OVERLAY = 90,
        CONFIGURE_LATENCY_MEASUREMENT_MODE = 91,
        PTZ_NOTIFICATION = 92,
        CONFIGURE_LINE_COUNTERS = 93,
        SET_LINE_COUNTER_START_VALUES = 94,
        SET_LINE_COUNTER_SELECTION = 95,
        VIDEO_SET_LOW_LATENCY_MODE = 96,
        FTP_SET_PASSWORD = 97,
    }

    /// <summary>
    /// Code 2 has no name; a received value may not map to any member.
    /// </summary>
    public enum Error : int
    {
        ERROR_NONE = 0,
        ERROR_INSTALL = 1,
        ERROR_MAJOR_MISMATCH = 3,
        ERROR_UNKNOWN_CMD = 4,
        ERROR_MINOR_UNSUPPORTED = 5,
    }

    /// <summary>
    /// A CPU state can be high, normal or low, each as its own event code.
    /// </summary>
    public enum Event : int
    {
        EVENT_NONE = 0,
        EVENT_HIGH_CPU = 1,
        EVENT_NORMAL_CPU = 2,
        EVENT_INSTALL_COMPLETE = 3,
        EVENT_MINOR_MISMATCH = 4,
        EVENT_SYSTEM_STATUS = 5,
        EVENT_LOW_CPU = 6,
    }

    /// <summary>
    /// The values are sparse and are kept as they are for compatibility; casting an unknown number
    /// gives an unnamed value and does not throw.
    /// </summary>
    public enum Status : int
    {
        OK = 0,
        NUL_PTR = 12,
        INV_VAL = 13,
        INSUF_MEM = 14,
        IN_USE = 15,
        NOT_IN_USE = 16,
        TIME_OUT = 17,
        IMPERMISSIBLE = 18,
        SYS_ERR = 23,
        RESPONSE_ERROR = 39,
        NOSOCKET = 46,
        DISCONNECTED = 47,
        SENDERROR = 48,
        CMD_UNKNOWN = 49,
        API_VERSION_ERR = 50,
        NOT_READY = 51,
    }

    #region VIDEO COMMANDS & EVENTS

    /// <summary>
    /// Codes 9-12 and 14 have no name here.
    /// </summary>
    public enum VideoEvent : int
    {
        VEVENT_NONE = 0,
        VEVENT_SWITCH_PRIMARY = 1,
        VEVENT_SWITCH_SECONDARY = 2,
        VEVENT_SWITCH_FULL_FRAME = 3,
        VEVENT_SWITCH_IFRAME = 4,
        VEVENT_SWITCH_DISABLE = 5,
        VEVENT_SWITCH_ENABLE = 6,
        VEVENT_VIDEOOUT = 7,
        VEVENT_APP_ENDOFSTREAM = 8,
        VEVENT_NETWORKDN = 13,
        VEVENT_UNKNOWN_CMD = 15,
        VEVENT_STREAMEVENT = 16,
        VEVENT_VCELLCHANGED = 17,
        VEVENT_TIMESTAMP = 18,
        VEVENT_BUFFERING = 19,
        VEVENT_LINE_COUNTERS_CHANGED = 20,
    }

    public enum AudioEvent : int
    {
        AEVENT_NONE = 0,
        AEVENT_AUDIOOUT = 3,
        AEVENT_APP_ENDOFSTREAM = 4,
        AEVENT_NETWORKDN = 9,
        AEVENT_UNKNOWN_CMD = 11,
        AEVENT_STREAMEVENT = 12,
    }

    /// <summary>
    /// VxdError reasons can be narrowed further by the HTTP, RTSP and STREAM error codes below.
    /// </summary>
    public enum VxdError : int
    {
        VXDERROR_NONE = 0,
        VXDERROR_RTSPERROR = 2,
        VXDERROR_HTTPERROR = 3,
        VXDERROR_STREAMERROR = 5,
        VXDERROR_STREAMBUFFER = 6,
        VXDERROR_PLAYER_DEATH = 9,
        VXDERROR_FAILURE = 10,
        VXDERROR_SIGNALERR = 11,
    }

    #endregion

    #region ENUMS USED IN COMMANDS AND EVENTS

    /// <summary>
    /// Only the unknown code is defined, so every HTTP failure maps to 0.
    /// </summary>
    public enum HTTP_ERROR_CODE : int
    {
        HTTP_UNKNOWN_ERROR_CODE = 0,
    }

    public enum RTSP_ERROR_CODE : int
    {
        RTSP_UNKNOWN_ERROR_CODE = 0,
        RTSP_CONNECT_FAILURE_ERROR_CODE = 1,
        RTSP_NO_UDP_PKTS_RECEIVED_ERROR_CODE = 2,
        RTSP_RECEIVE_FAILURE_ERROR_CODE = 3,
    }

    public enum STREAM_ERROR_CODE : int
    {
        STREAM_UNKNOWN_ERROR_CODE = 0,
        STREAM_INSUFFICIENT_NETWORK_BANDWIDTH_ERROR_CODE = 1,
        STREAM_HWRESOURCES_EXHAUSTED = 2,
        STREAM_INCAPABLE_HW = 3,
        STREAM_BAD_DATA = 4,
        STREAM_BAD_VERSION = 5,
    }

    /// <summary>
    /// Primary or secondary stream, each as a full-frame or I-frame-only start; the
    /// VIDEO_SET_MAX_TO_* commands switch between them later.
    /// </summary>
    public enum StartUpMode : int
    {
        PRIMARY_FULL_FRAME = 0,
        PRIMARY_IFRAME = 1,
        SECONDARY_FULL_FRAME = 2,
        SECONDARY_IFRAME = 3,
    }

    /// <summary>
    /// Zero is TCP, so a field that is never set means TCP.
    /// </summary>
    public enum Transport : int
    {
        TCP = 0,
        UDP_UNICAST = 1,
        UDP_MULTICAST = 2,
    }

    /// <summary>
    /// H265 is 3, after JPEG, so the order is not by codec age; keep the number when adding codecs.
    /// </summary>
    public enum VideoEncoding : int
    {
        H264 = 0,
        MPEG4 = 1,
        JPEG = 2,
        H265 = 3,
    }

    #endregion
    #endregion
}
