/*
 * Wraps an alert with a key computed once at construction and an observable expanded flag, so a
 * list view can track expansion per alert.
 */
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Alerts;

namespace Dranetia.Phoenix.UI.Cell.Alarms
{
    public class CellAlarmModel : SeObservableObject
    {
        private bool _isExpanded;

        public CellAlarmModel(IAlert alert)
        {
            Alert = alert;
            Key = alert.GetKey();
        }

        public IAlert Alert { get; }

        public string Key { get; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => Set(ref _isExpanded, value);
        }
    }
}
