/*
 * Declares byte-backed enumerations for audio and video events, general events, errors, status
 * codes and stream errors. Every enum except Tfw_Error gives its members explicit numbers, so
 * those values stay fixed if members are reordered. Tfw_Error takes its values from declaration
 * order instead.
 */
using elnoVex;
using elnoVex.Common;

namespace elnoVex.utils
{
    /// <summary>
    /// Zero is TFW_AEVENT_NONE, which is also the value of an unassigned field of this type.
    /// </summary>
    public enum Tfw_AudioEvent : byte
    {
        TFW_AEVENT_NONE             = 0,
        TFW_AEVENT_SWITCH_DiSABLE       = 1,
        TFW_AEVENT_SWiTCH_ENABLE        = 2,
        TFW_AEVENT_AUDIOOUT             = 3,
        TFW_AEVENT_APP_ENDOFSTREAM      = 4,
        TFW_AEVENT_APP_TAILOFSTREAM     = 5,	
        TFW_AEVENT_APP_BGNOFSTREAM      = 6,
        TFW_AEVENT_APP_MIDOFSTREAM      = 7,
        TFW_AEVENT_APP_UNKNOWN          = 8,
        TFW_AEVENT_NETWORKDN            = 9,
        TFW_AEVENT_NETWORKUP            = 10,
        TFW_AEVENT_UNKNOWN_CMD          = 11,
        TFW_AEVENT_STREAMEVENT          = 12
    }

   /// <summary>
   /// Values come from declaration order: TFW_ERROR_NONE is 0 and TFW_ERROR_UNKNOWN_CMD is 4.
   /// Inserting a member shifts every value after it.
   /// </summary>
   public enum Tfw_Error : byte
   {
		TFW_ERROR_NONE,
		TFW_ERROR_INSTALL,
		TFW_ERROR_HIGH_CPU,
		TFW_ERROR_MAJOR_MISMATCH,
		TFW_ERROR_UNKNOWN_CMD
   };

   public enum Tfw_Event : byte
   {
      TFW_EVENT_NONE                = 0,
      TFW_EVENT_HIGH_CPU            = 1,
      TFW_EVENT_NORMAL_CPU          = 2,
      TFW_EVENT_INSTALL_COMPLETE    = 3,
      TFW_EVENT_MINOR_MISMATCH      = 4,
      TFW_EVENT_SYSTEM_STATUS       = 5,
      TFW_EVENT_LOW_CPU             = 6
   };

   /// <summary>
   /// Codes are not contiguous: 0, 12 to 18, 23, 39 and 46 to 49. Casting any other byte, such as
   /// 20, gives an unnamed value without an error.
   /// </summary>
   public enum Tfw_Status : byte
	{
		TFW_OK 					      = (byte) 0,			/* no error */
		TFW_NUL_PTR 		         = (byte) 12,			/* nul parameter passed in */
		TFW_INV_VAL 		         = (byte) 13,
		TFW_INSUF_MEM 		         = (byte) 14,
		TFW_IN_USE 		            = (byte) 15,
		TFW_NOT_IN_USE 		      = (byte) 16,
		TFW_TIME_OUT 		      = (byte) 17,
		TFW_IMPERMISSIBLE 		   = (byte) 18,
		TFW_SYS_ERR 		      = (byte) 23,
		TFW_RESPONSE_ERROR	   = (byte) 39,
		TFW_NOSOCKET		      = (byte) 46,
		TFW_DISCONNECTED	      = (byte) 47,
		TFW_SENDERROR		      = (byte) 48,
		TFW_CMD_UNKNOWN	      = (byte) 49
   };

   /// <summary>
   /// The stream, network and command members match Tfw_AudioEvent but sit four higher. For
   /// example, end of stream is 8 here and 4 in the audio enum, so a value can't be cast between
   /// the two directly.
   /// </summary>
   public enum Tfw_VideoEvent : byte
   {
		TFW_VEVENT_NONE                  = 0,
		TFW_VEVENT_SWITCH_PRIMARY        = 1,
		TFW_VEVENT_SWITCH_SECONDARY      = 2,
		TFW_VEVENT_SWITCH_FULL_FRAME     = 3,
		TFW_VEVENT_SWITCH_IFRAME         = 4,
		TFW_VEVENT_SWITCH_DISABLE        = 5,
		TFW_VEVENT_SWITCH_ENABLE         = 6,
		TFW_VEVENT_VIDEOOUT              = 7,
		TFW_VEVENT_APP_ENDOFSTREAM       = 8,
		TFW_VEVENT_APP_TAILOFSTREAM      = 9,	
		TFW_VEVENT_APP_BGNOFSTREAM       = 10,
		TFW_VEVENT_APP_MIDOFSTREAM       = 11,
		TFW_VEVENT_APP_UNKNOWN           = 12,
		TFW_VEVENT_NETWORKDN             = 13,
		TFW_VEVENT_NETWORKUP             = 14,
		TFW_VEVENT_UNKNOWN_CMD           = 15,
		TFW_VEVENT_STREAMEVENT           = 16,
		TFW_VEVENT_VCELLCHANGED          = 17
   };

    /// <summary>
    /// Value 4 is skipped, so casting 4 to this type gives an unnamed value.
    /// </summary>
    public enum Tfw_VxdError : byte
    {
        TFW_VXDERROR_NONE             = 0,
        TFW_VXDERROR_URLNOTFOUND      = 1,
        TFW_VXDERROR_RTSPERROR        = 2,
        TFW_VXDERROR_HTTPERROR        = 3,
        TFW_VXDERROR_STREAMERROR      = 5,
        TFW_VXDERROR_STREAMBUFFER     = 6,
        TFW_VXDERROR_STREAMPLAYBACK   = 7,
        TFW_VXDERROR_EOF              = 8,
        TFW_VXDERROR_PLAYER_DEATH     = 9,
        TFW_VXDERROR_FAILURE          = 10,
        TFW_VXDERROR_SIGNALERR        = 11
    }
}
