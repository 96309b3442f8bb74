namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The categories of situations (events) that lists filter by.</summary>
    public enum SituationType
    {
        All,
        ALL = All,
        Any,
        None,
        Admin,
        Analytic,
        CAD,
        Client,
        Custom,
        External,
        Hardware,
        System,
        Info,
        Event,
        Screenshot,
        ApplicationClosed,
        EventActivityRecording,
        ResourceEvent,
        RulesEngineCatchAll,
        Schedule,
        EmailSituationType,
        RuleSituationType,
        InternalToVxToolbox
    }
}
