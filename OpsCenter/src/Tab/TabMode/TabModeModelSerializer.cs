using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Dranetia.Phoenix.UI.Tab.TrafficXpertTab;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Writes a tab's mode into the text the server keeps with the tab (ISerTab.TabModeModelSerialized)
    /// and reads it back; only the known mode types are accepted.
    /// </summary>
    public static class TabModeModelSerializer
    {
        private static readonly Type[] KnownModes =
        {
            typeof(NormalTabModeModel), typeof(InvestigationTabModeModel), typeof(CollabTabModeModel),
            typeof(SequenceTabModeModel), typeof(AlarmSequenceTabModeModel), typeof(TrafficXpertTabModeModel)
        };

        private static DataContractSerializer CreateSerializer() => new DataContractSerializer(typeof(TabModeModel), KnownModes);

        public static string SerializeTabModeModel(this TabModeModel tabMode)
        {
            if (tabMode == null)
                return null;
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text))
                CreateSerializer().WriteObject(writer, tabMode);
            return text.ToString();
        }

        public static TabModeModel DeserializeTabModeModel(this string serialized)
        {
            if (string.IsNullOrWhiteSpace(serialized))
                return null;
            using (var reader = XmlReader.Create(new StringReader(serialized)))
                return (TabModeModel)CreateSerializer().ReadObject(reader);
        }
    }
}
