namespace Dranetia.Phoenix.EventViewer.Utilities
{
    /// <summary>One line of the selected event's details: a label ("IP Address:") and its value.</summary>
    public class SerEventDetail
    {
        public SerEventDetail(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public string Value { get; }

        public override string ToString() => $"{Key} {Value}";
    }
}
