namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// A PTZ camera linked to a data source, as the source list shows it.
    /// </summary>
    public class LinkedPtzInfoModel
    {
        public LinkedPtzInfoModel(string ip, string name)
        {
            IP = ip;
            Name = name;
        }

        public string IP { get; }

        public string Name { get; }
    }
}
