namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>
    /// Kinds of failure reported when an analytic configuration is saved.
    /// </summary>
    public enum AnalyticErrorMessageType
    {
        Unknown,
        Error,
        AnalyticsError,
        SaveFailed,
        Forbidden,
        DeleteForbidden,
        NotFound,
        InvalidRequest,
        AddConfigNotPermitted,
        NoPermissionToAddBehavior,
        NotEnoughProfiles,
        WriteProfileFailed,
        ConflictingAssociatedPresetIds,
        UnknownAssociatedPresetId,
        FailedToDeleteConfig,
        FailedToUpdateConfig,
        FailedToDeleteLine,
        FailedToUpdateLine,
        FailedToDeleteRoi,
        FailedToUpdateRoi
    }

    /// <summary>
    /// One save error: the name of the preset or behavior it concerns (blank when none) and its kind.
    /// </summary>
    public class AnalyticsErrorMessage
    {
        public AnalyticsErrorMessage(string name, AnalyticErrorMessageType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public AnalyticErrorMessageType Type { get; }
    }
}
