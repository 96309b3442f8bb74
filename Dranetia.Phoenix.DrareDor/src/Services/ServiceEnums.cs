/*
 * Holds result codes that service and dialog calls return. Most update and save enums share a
 * success, FAILED and CANCEL triple. Others add outcomes such as server restarts, user-role
 * failures or workstation-login choices. Values use default numbering from zero, so the first
 * member of each enum is its default value.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum SaveResponseType
    {
        SAVED,
        FAILED,
        CANCEL
    }

    public enum SelectRecordingSourcesResponseType
    {
        MODIFIED,
        FAILED,
        CANCEL
    }

    public enum SerResponseCode
    {
        /// <summary>
        /// None is the zero value, so an unset SerResponseCode reads as None.
        /// </summary>
        None,
        Conflict,
        Unauthenticated,
        Unauthorized
    }

    public enum ServerConfigUpdateResponseType
    {
        /// <summary>
        /// CANCELED is the zero value here, unlike most response enums in this file, which start
        /// with a success value.
        /// </summary>
        CANCELED,
        FAILED,
        NOT_CONFIGURABLE,
        UPDATED_NOT_RESTARTED,
        UPDATED_AND_RESTARTED
    }

    public enum SiteStatus
    {
        Ready,
        Error,
        UnableToConnect
    }

    public enum UpdateAnalyticSessionResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateMemberResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateMonitorWallResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateRuleResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateScheduleResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateScheduleSourceResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateSiteResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateTimeTableResponseType
    {
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateTriggerResponseType
    {
        /// <summary>
        /// UNKNOWN comes first, so an unset UpdateTriggerResponseType reads as UNKNOWN rather than
        /// UPDATED.
        /// </summary>
        UNKNOWN,
        UPDATED,
        FAILED,
        CANCEL
    }

    public enum UpdateUserResponseType
    {
        UPDATED,
        PASSWORD_UPDATE_FAILED,
        ROLE_ASSIGNEMENT_FAILED,
        FAILED,
        CANCEL,
        CURRENT_USER_ROLE_UPDATED
    }

    public enum WorkstationConfirmationStatus
    {
        ACCEPT,
        NO_THANKS,
        NO_THANKS_AND_HIDE
    }

    public enum WorkstationDefaultLoginStatus
    {
        DEFAULT_LOGIN,
        WORK_STATION_ACCOUNT_CREATED,
        FAILED
    }
}
