namespace Dranetia.Phoenix.Common.Messages
{
    /// <summary>Sent on the messenger when the system starts applying updates (views show that they wait).</summary>
    public class SystemUpdatesStartedMessage
    {
    }

    /// <summary>Sent on the messenger when the system has applied its updates.</summary>
    public class SystemUpdatesFinishedMessage
    {
    }
}
