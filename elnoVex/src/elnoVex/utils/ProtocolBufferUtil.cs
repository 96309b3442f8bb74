/*
 * Integer codes for decoder commands, the API version, errors, events, statuses, video and audio
 * events, player errors and stream options such as start-up mode, transport and encoding. Every
 * enum is int-backed with explicit values, so a cast to or from int gives the listed number, and
 * an unlisted number casts to a nameless value. Many members are aliases of another member's
 * value, so equality and switch treat those names as one value. None of these types holds state or
 * calls another.
 */
using elnoVex;
using Google.ProtocolBuffers;
using System.Security.Cryptography;

namespace elnoVex.utils
{
    #region Miscellaneous Commands & Events

    /// <summary>
    /// Both members are enum values rather than separate constants: (int)CFG_MAJOR_VERSION is 2 and
    /// (int)CFG_MINOR_VERSION is 0, and because the minor member is 0 it is also
    /// default(CfgApiVersion).
    /// </summary>
    public enum CfgApiVersion : int
    {
        CFG_MAJOR_VERSION = 2,
        CFG_MINOR_VERSION = 0,
    }

    /// <summary>
    /// The codes are sparse: 17, 18, 30 to 32, 59 and 71 to 79 have no name. (CmdType)17 is still a
    /// valid value, but its ToString() prints "17" and Enum.IsDefined returns false for it.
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
        /// <summary>
        /// 97 is the highest code in the base set, and the newer codes continue at 98 to 100.
        /// </summary>
        FTP_SET_PASSWORD = 97,
        // The names the engine (023 Tombstone.cs) and 022 use for the same codes:
        KEEP = KEEP_ALIVE, GETSTATUS = STATUS_GET, TSLAYEREVENT = EVENT, TSEVENT = CMD_ERROR, TSVIDEOEVENT = VIDEO_EVENT,
        /// <summary>
        /// Aliases share a value, so a switch may list only one name per value: case KEEP: and case
        /// KEEP_ALIVE: together do not compile. ToString() on such a value may return either name,
        /// so a KEEP_ALIVE command can be logged as KEEP.
        /// </summary>
        TSVXDERROR = VXD_ERROR, TSAUDIOEVENT = AUDIO_EVENT, VIDEOELEMENTDATA = VIDEO_ELEMENT_CONTROL, GROUPVIDEOADD = GROUP_ADD_VIDEO,
        GROUPVIDEODELETE = GROUP_DELETE_VIDEO, GROUPVIDEOADDMULTI = GROUP_ADD_MULTI_VIDEO, GROUPVIDEODELETEMULTI = GROUP_DELETE_MULTI_VIDEO,
        GROUPVIDEOADDALL = GROUP_ADD_ALL_VIDEO, GROUPVIDEODELETEALL = GROUP_DELETE_ALL_VIDEO,
        // Commands of the newer protocol revision (see Common/Messages/NewerFields.cs):
        CONFIGURE_DNN_ANALYTICS_OVERLAY = 98, EXPORT_ADD = 99, EXPORT_DELETE = 100,
    }

    /// <summary>
    /// Code 2 has no name. Each alias is the same number as its target, so a reply carrying 3
    /// compares equal to both ERROR_MAJOR_MISMATCH and ERROR_VERSION_TOO_HIGH.
    /// </summary>
    public enum Error : int
    {
        ERROR_NONE = 0,
        ERROR_INSTALL = 1,
        ERROR_MAJOR_MISMATCH = 3,
        ERROR_UNKNOWN_CMD = 4,
        ERROR_MINOR_UNSUPPORTED = 5,
        // The names the engine (023 Tombstone.cs) and 022 use for the same codes:
        NONE = ERROR_NONE, ERROR_VERSION_TOO_HIGH = ERROR_MAJOR_MISMATCH, ERROR_VERSION_NOT_SUPPORTED = ERROR_MINOR_UNSUPPORTED, TFW_DOWNLOAD_ERROR = ERROR_INSTALL,
    }

    /// <summary>
    /// Codes 0 to 6 are all named. The aliases add names only, not codes: GETSTATUS_RESPONSE is 5
    /// and TFW_DOWNLOAD_COMPLETE is 3.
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
        // The names the engine (023 Tombstone.cs) and 022 use for the same codes:
        GETSTATUS_RESPONSE = EVENT_SYSTEM_STATUS, TFW_DOWNLOAD_COMPLETE = EVENT_INSTALL_COMPLETE,
    }

    /// <summary>
    /// The codes are sparse, with 1 to 11, 19 to 22, 24 to 38 and 40 to 45 unnamed. Many aliases
    /// collapse onto one value: 47 is DISCONNECTED, ERROR_NOT_CONNECTED, TcnDisconnected,
    /// eStatus_ApiVersionLost and BadClient at once. A test such as status == Status.BadClient is
    /// therefore also true for every plain disconnect.
    /// </summary>
    public enum Status : int
    {
        /// <summary>
        /// OK is 0, so a Status field that is never assigned reads as success. SUCCESS, Ok, Success
        /// and eStatus_Success are this same value.
        /// </summary>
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
        /// <summary>
        /// 46 also carries ERROR_NO_SOCKET, ERROR_SOCKET_FAIL, TcnNoSocket and
        /// eStatus_ApiConnectFailed, so a failed connect and a missing socket cannot be told apart
        /// by value.
        /// </summary>
        NOSOCKET = 46,
        DISCONNECTED = 47,
        SENDERROR = 48,
        CMD_UNKNOWN = 49,
        API_VERSION_ERR = 50,
        NOT_READY = 51,
        // The names the engine (023 Tombstone.cs) and 022 use for the same codes:
        SUCCESS = OK, Ok = OK, Success = OK, eStatus_Success = OK, ERROR_INVALID_ARG = INV_VAL, InvalidValue = INV_VAL,
        NullPointer = NUL_PTR, InsufficientMemory = INSUF_MEM, InUse = IN_USE, NotInUse = NOT_IN_USE, Impermissible = IMPERMISSIBLE,
        ERROR_OPERATION_TIMEOUT = TIME_OUT, TcnTimeOut = TIME_OUT, SystemError = SYS_ERR, ERROR_BAD_GETINFO = RESPONSE_ERROR,
        TcnResponseError = RESPONSE_ERROR, ERROR_NO_SOCKET = NOSOCKET, ERROR_SOCKET_FAIL = NOSOCKET, TcnNoSocket = NOSOCKET,
        ERROR_NOT_CONNECTED = DISCONNECTED, TcnDisconnected = DISCONNECTED, ERROR_SEND = SENDERROR, TcnSendError = SENDERROR,
        CommandUnknown = CMD_UNKNOWN, ERROR_INCOMPATIBLE_VERSION = API_VERSION_ERR,
        eStatus_BadParams = INV_VAL, eStatus_InvalidHandle = NOT_IN_USE, eStatus_ApiVersionLost = DISCONNECTED, eStatus_ApiConnectFailed = NOSOCKET,
        eStatus_CommandApiVersionInvalid = API_VERSION_ERR, SYSTEM_NOT_INITIALIZED = NOT_READY, BadClient = DISCONNECTED,
        // A code of the newer protocol revision: the session had no video to play.
        TUCSON_STATUS_PLAY_NOVIDEO = 52,
    }

    #region VIDEO COMMANDS & EVENTS

    /// <summary>
    /// The base codes skip 9 to 12 and 14. The added members fill 9 to 11, leaving 12 and 14
    /// unnamed.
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
        // The names the engine (023 Tombstone.cs) and 022 use for the same codes:
        None = VEVENT_NONE, VideoOut = VEVENT_VIDEOOUT, END_OF_STREAM = VEVENT_APP_ENDOFSTREAM, NetworkDown = VEVENT_NETWORKDN,
        CELL_CHANGE = VEVENT_VCELLCHANGED, TIMESTAMP_CHANGE = VEVENT_TIMESTAMP, BUFFERING_UPDATE = VEVENT_BUFFERING,
        LINE_COUNTERS_UPDATE = VEVENT_LINE_COUNTERS_CHANGED,
        PrimaryVideoResumed = VEVENT_SWITCH_PRIMARY, PrimaryVideoSustained = VEVENT_SWITCH_SECONDARY, FullframeVideoResumed = VEVENT_SWITCH_FULL_FRAME,
        /// <summary>
        /// END_OF_STREAM and OUT_OF_DATA are both 8. NetworkDown in this type is 13, while
        /// VxdError.NetworkDown is 1, so the same name stands for different numbers in the two
        /// types.
        /// </summary>
        GarbledStream = VEVENT_SWITCH_IFRAME, NetworkTerminated = VEVENT_SWITCH_DISABLE, IFrameRestored = VEVENT_SWITCH_ENABLE, OUT_OF_DATA = VEVENT_APP_ENDOFSTREAM,
        // 022's events that this descriptor leaves unnamed take the free codes 9-11.
        EosError = 9, OpteraReady = 10, OpteraReadyDelayed = 11,
    }

    /// <summary>
    /// Even with the added members, codes 2 and 5 to 8 and 10 stay unnamed. AUDIO_UNMUTED is the
    /// only name for 1.
    /// </summary>
    public enum AudioEvent : int
    {
        AEVENT_NONE = 0,
        AEVENT_AUDIOOUT = 3,
        AEVENT_APP_ENDOFSTREAM = 4,
        AEVENT_NETWORKDN = 9,
        AEVENT_UNKNOWN_CMD = 11,
        AEVENT_STREAMEVENT = 12,
        // 022's names: a failed first fill is a network failure; unmuting takes the free code 1.
        FIRST_AUDIO_FILL_FAILED = AEVENT_NETWORKDN, AUDIO_UNMUTED = 1,
    }

    /// <summary>
    /// With the added members included, only code 8 is unnamed. Codes 1, 4, 7 and 12 exist only
    /// through the added members.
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
        // The engine's names; file I/O errors (VXDERR_FILEIO) are a code of the newer protocol revision.
        VXDERR_INTERNAL = VXDERROR_FAILURE, VXDERR_RTSPCALL = VXDERROR_RTSPERROR, VXDERR_HTTP = VXDERROR_HTTPERROR,
        VXDERR_STREAM = VXDERROR_STREAMERROR, VXDERR_FILEIO = 12, None = VXDERROR_NONE,
        // 022's names; the network, session-time and timeout errors take the free codes 1, 4 and 7.
        VXD_CRASH = VXDERROR_PLAYER_DEATH, MonitorSyncLost = VXDERROR_SIGNALERR, FIRST_FILL_FAILED = VXDERROR_STREAMBUFFER, DISK_ERROR = VXDERR_FILEIO,
        /// <summary>
        /// NETWORK_ERROR aliases NetworkDown, which is itself the new value 1, so the two names are
        /// one value. DISK_ERROR and VXDERR_FILEIO are likewise both 12.
        /// </summary>
        NetworkDown = 1, NETWORK_ERROR = NetworkDown, MaximumSessionTime = 4, TIMEOUT_ERROR = 7,
    }

    #endregion

    #region ENUMS USED IN COMMANDS AND EVENTS

    /// <summary>
    /// Only 0 is named, so any nonzero code cast to this type has no name, and
    /// default(HTTP_ERROR_CODE) is the unknown code.
    /// </summary>
    public enum HTTP_ERROR_CODE : int
    {
        HTTP_UNKNOWN_ERROR_CODE = 0,
    }

    /// <summary>
    /// 0 is both the unknown code and the default. E_RTSP, E_RTSP_UDP_TIME_OUT and
    /// E_RTSP_RECEIVE_ERROR equal 1, 2 and 3.
    /// </summary>
    public enum RTSP_ERROR_CODE : int
    {
        RTSP_UNKNOWN_ERROR_CODE = 0,
        RTSP_CONNECT_FAILURE_ERROR_CODE = 1,
        RTSP_NO_UDP_PKTS_RECEIVED_ERROR_CODE = 2,
        RTSP_RECEIVE_FAILURE_ERROR_CODE = 3,
        E_RTSP = RTSP_CONNECT_FAILURE_ERROR_CODE, E_RTSP_UDP_TIME_OUT = RTSP_NO_UDP_PKTS_RECEIVED_ERROR_CODE, E_RTSP_RECEIVE_ERROR = RTSP_RECEIVE_FAILURE_ERROR_CODE,
    }

    /// <summary>
    /// 0 is both the unknown code and the default value. The base errors are 1 to 5, and the added
    /// codes continue without a gap from 6 to 10.
    /// </summary>
    public enum STREAM_ERROR_CODE : int
    {
        STREAM_UNKNOWN_ERROR_CODE = 0,
        STREAM_INSUFFICIENT_NETWORK_BANDWIDTH_ERROR_CODE = 1,
        STREAM_HWRESOURCES_EXHAUSTED = 2,
        STREAM_INCAPABLE_HW = 3,
        STREAM_BAD_DATA = 4,
        STREAM_BAD_VERSION = 5,
        // Streaming-service (ONVIF) errors of the newer protocol revision, as 022 names them.
        EONIF_INVALID_PAYLOAD = 6, EONIF_LOSS_OF_CONNECTIVITY = 7, EONIF_STREAM_OUT_OF_RANGE = 8, EONIF_STREAM_UNAVAILABLE = 9, EONIF_VIDEO_INIT_MSG_FAILURE = 10,
    }

    /// <summary>
    /// None is -1, so default(StartUpMode) is PRIMARY_FULL_FRAME (0), not None. A field never
    /// assigned therefore means primary full frame, and None has to be set explicitly.
    /// </summary>
    public enum StartUpMode : int
    {
        PRIMARY_FULL_FRAME = 0,
        PRIMARY_IFRAME = 1,
        SECONDARY_FULL_FRAME = 2,
        SECONDARY_IFRAME = 3,
        // None: no start-up mode is sent. Primary, IFrame and Secondary are 022's names.
        None = -1, Primary = PRIMARY_FULL_FRAME, IFrame = PRIMARY_IFRAME, Secondary = SECONDARY_FULL_FRAME, SecondaryWithFallback = SECONDARY_IFRAME,
    }

    /// <summary>
    /// default(Transport) is TCP (0). Unicast and Multicast equal 1 and 2, and Auto adds the value
    /// 3.
    /// </summary>
    public enum Transport : int
    {
        TCP = 0,
        UDP_UNICAST = 1,
        UDP_MULTICAST = 2,
        // 022's names; Auto (the decoder chooses) is a code of the newer protocol revision.
        Unicast = UDP_UNICAST, Multicast = UDP_MULTICAST, Auto = 3,
    }

    /// <summary>
    /// default(VideoEncoding) is H264 (0), not Unknown, which is -1. A field that is never set
    /// therefore reads as H264 rather than as unreported. MJpeg is the same value as JPEG, 2.
    /// </summary>
    public enum VideoEncoding : int
    {
        H264 = 0,
        MPEG4 = 1,
        JPEG = 2,
        H265 = 3,
        // 022's names; Unknown stands for an encoding the decoder did not report.
        MJpeg = JPEG, Unknown = -1,
    }

    #endregion
    #endregion
}
