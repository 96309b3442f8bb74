using Dranetia.Phoenix.UI.Alerts.Models;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// One alert in the alert list: the event behind it, its display fields, acknowledgement,
    /// suppression and snooze state (see <see cref="EventAlertModel"/>).
    /// </summary>
    public interface IAlert
    {
        ISerEvent SerEvent { get; set; }
        string Source { get; set; }
        DateTime Timestamp { get; set; }
        string SituationType { get; set; }
        bool IsSingleItemExpanded { get; set; }
        string AlarmIndex { get; set; }
        string GetEventDisplayName();
        bool NeedsAcknowledgement { get; set; }
        bool IsSuppressed { get; set; }
        int Severity { get; set; }
        List<SnoozeInterval> SnoozeIntervals { get; set; }
        bool IsSnoozed { get; set; }
        int TimeToAutoAck { get; }
        string GetKey();
        Task<bool> Suppress();
        Task<bool> Unsuppress();
        Task<bool> Acknowledge();
        bool IsAcknowledged { get; set; }
        string AckState { get; set; }
        Task<List<ISerDataSource>> GetAssociatedDataSources();
        List<ISerDataSource> AssociatedDataSources { get; }
        string Caption { get; set; }
        ImageSource Icon { get; set; }
        string SourceID { get; }
        string FriendlySourceUser { get; }
        bool IsAudible { get; }
        bool IsSnoozeVisible { get; }
        SituationTypeSettingsModel SituationTypeSettings { get; }
        bool CanExpand { get; }
        bool PopupBanner { get; }
        bool IsViewExpanded { get; set; }
    }
}
