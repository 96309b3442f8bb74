/*
 * Pairs a display name with the ArcGIS label-placement string it maps to, with value equality over
 * both strings.
 */
using System;
using Esri.ArcGISRuntime.UI;

namespace VxMap.UI.Models
{
    public class LabelItem : IEquatable<LabelItem>
    {
        public string FriendlyName { get; set; }
        public string ArcGisName { get; set; }

        public LabelItem(string friendly, string arcGis)
        {
            FriendlyName = friendly;
            ArcGisName = arcGis;
        }

        public bool Equals(LabelItem other)
        {
            if (other == null)
                return false;

            return (FriendlyName == other.FriendlyName &&
                    ArcGisName == other.ArcGisName);
        }

        public override bool Equals(object obj)
        {
            var li = obj as LabelItem;
            if (li == null)
                return false;

            return Equals(li);
        }

        public override int GetHashCode()
        {
            // Both strings feed the XOR, so items equal under Equals always hash alike.
            return 23 ^ FriendlyName.GetHashCode() ^ ArcGisName.GetHashCode();
        }
    }
}
