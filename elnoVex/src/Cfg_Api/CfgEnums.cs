/*
 * Gives fixed integer codes to configuration commands, video start-up modes, network transports,
 * video encodings and the API version. Every member has an explicit value, so reordering members
 * leaves the numbers unchanged.
 */
namespace Cfg_Api
{
    /// <summary>
    /// Commands sit in numbered ranges: layers near 10, video from 20, groups from 40, audio from
    /// 80. Numbers with no member, such as 17, 18 or 30 to 32, still cast to CmdType without error
    /// but match no name.
    /// </summary>
    public enum CmdType
    {
        /// <summary>
        /// LOCK is zero, so an unset or default CmdType reads as LOCK.
        /// </summary>
        LOCK = 0,
        UNLOCK = 1,
        DESKTOP_CONNECT = 2,	/* reserved for future use */
        DESKTOP_DISCONNECT = 3,	/* reserved for future use */
        FORCE_UNLOCK = 4,       /* to clear some other controller kickout */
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
        VIDEO_FFW = 26,		/* reserved for future use */
        VIDEO_RWD = 27,		/* reserved for future use */
        VIDEO_GETINFO = 28,	/* reserved for future use */
        VIDEO_EVENT = 29,	/* reserved for future use */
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
        SPINNER_SHOW = 88
    }

    public enum StartUpMode
    {
        /// <summary>
        /// The numbering follows a pattern: adding 2 selects the secondary stream and adding 1
        /// selects I-frame mode, so 3 is SECONDARY_IFRAME.
        /// </summary>
        PRIMARY_FULL_FRAME = 0,
        PRIMARY_IFRAME = 1,
        SECONDARY_FULL_FRAME = 2,
        SECONDARY_IFRAME = 3
    }

    public enum Transport
    {
        /// <summary>
        /// Zero makes TCP the default Transport.
        /// </summary>
        TCP = 0,
        UDP_UNICAST = 1,
        UDP_MULTICAST = 2
    }

    public enum VideoEncoding
    {
        /// <summary>
        /// Zero makes H264 the default encoding.
        /// </summary>
        H264 = 0,
        MPEG4 = 1,
        JPEG = 2,
    }

    public enum CfgApiVersion
    {
        /// <summary>
        /// Both members are read by casting, not chosen between: (int)CFG_MAJOR_VERSION gives 2 and
        /// the minor gives 0, so the version is 2.0.
        /// </summary>
        CFG_MAJOR_VERSION = 2,
        CFG_MINOR_VERSION = 0
    }
}
