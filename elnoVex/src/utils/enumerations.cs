/*
 * Groups numeric result codes, audio and video event codes, error families and several one-member
 * enums that each hold a single constant. Most members have explicit values with gaps, so those
 * values come from their initializers rather than their order. A member without an initializer
 * takes the previous member's value plus one, so inserting or reordering such members shifts every
 * value after them.
 */
namespace elnoVex.utils
{
    public enum Status
    {
        /// <summary>
        /// First member with no initializer, so OK equals 0. The next member jumps to 12.
        /// </summary>
        OK,
        NUL_PTR                = 12,
        INV_VAL                = 13,
        INSUF_MEM              = 14,
        IN_USE                 = 15,
        NOT_IN_USE             = 16,
        TIME_OUT               = 17,
        IMPERMISSIBLE          = 18,
        SYS_ERR                = 23,
        RESPONSE_ERROR         = 39,
        NOSOCKET               = 46,
        DISCONNECTED           = 47,
        SENDERROR              = 48,
        CMD_UNKNOWN            = 49,
        API_VERSION_ERR        = 50
    }

    public enum AudioEvent
    {
        AEVENT_NONE = 0,
        AEVENT_AUDIOOUT = 3,
        AEVENT_APP_ENDOFSTREAM = 4,
        AEVENT_NETWORKDN = 9,
        AEVENT_UNKNOWN_CMD = 11,
        AEVENT_STREAMEVENT = 12
    }

    /// <summary>
    /// One-member enum that only carries a constant. Read it as a number with
    /// (int)CFG_MAGIC_NUM.CFG_MAGIC_NUM.
    /// </summary>
    public enum CFG_MAGIC_NUM
    {
        CFG_MAGIC_NUM = 0x1234
    }

    public enum CFG_PORT
    {
        CFG_LISTEN_PORT = 43241
    }

    public enum Error
    {
        ERROR_NONE = 0,            /* Success. */
        ERROR_INSTALL=1,
        ERROR_MAJOR_MISMATCH = 3,
        ERROR_UNKNOWN_CMD = 4,
        ERROR_MINOR_UNSUPPORTED=5
    }

    public enum Event
    {
        EVENT_NONE=0,
        /// <summary>
        /// These members are implicit, so EVENT_HIGH_CPU is 1, continuing up to EVENT_LOW_CPU at 6.
        /// </summary>
        EVENT_HIGH_CPU,            /* High CPU usage came out of a low CPU usage*/
        EVENT_NORMAL_CPU,          /* Running within normal threshold */
        EVENT_INSTALL_COMPLETE,    /* an install could have been added or removed. */
        EVENT_MINOR_MISMATCH,      /* Protocol minor version mismatch */
        EVENT_SYSTEM_STATUS,       /* Reply to system status request */
        EVENT_LOW_CPU              /* Low CPU usage */
    }
    public enum HTTP_ERROR_CODE
    {
        HTTP_UNKNOWN_ERROR_CODE = 0,
    }

    public enum RTSP_ERROR_CODE
    {
        RTSP_UNKNOWN_ERROR_CODE = 0,
        /// <summary>
        /// These take 1, 2 and 3 in declaration order.
        /// </summary>
        RTSP_CONNECT_FAILURE_ERROR_CODE,
        RTSP_NO_UDP_PKTS_RECEIVED_ERROR_CODE,
        RTSP_RECEIVE_FAILURE_ERROR_CODE
    }

    public enum STREAM_ERROR_CODE
    {
        STREAM_UNKNOWN_ERROR_CODE = 0,
        /// <summary>
        /// These take 1 through 4 in order, ending with STREAM_BAD_DATA at 4.
        /// </summary>
        STREAM_INSUFFICIENT_NETWORK_BANDWIDTH_ERROR_CODE,
        STREAM_HWRESOURCES_EXHAUSTED,
        STREAM_INCAPABLE_HW,
        STREAM_BAD_DATA
    }

    public enum TOMBSTONE_CONST
    {
        /// <summary>
        /// The underlying type is int, so int.MinValue fits; casting to int gives -2147483648.
        /// </summary>
        INVALID_INT = int.MinValue
    }

    public enum VideoEvent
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
        VEVENT_TIMESTAMP = 18
    }

    public enum VxdError
    {
        VXDERROR_NONE = 0,
        VXDERROR_RTSPERROR = 2,
        VXDERROR_HTTPERROR = 3,
        VXDERROR_STREAMERROR = 5,
        VXDERROR_STREAMBUFFER = 6,
        VXDERROR_PLAYER_DEATH = 9,
        VXDERROR_FAILURE = 10,
        VXDERROR_SIGNALERR = 11
    }
}
