/*
 * Pairs a display name with an ArcGIS Runtime SketchCreationMode and gives the pair value
 * equality: two items are equal when both the name and the mode match, whatever instance they are.
 */
using System;
using Esri.ArcGISRuntime.UI;

namespace VxMap.UI.Models
{
    public class DrawStyleItem : IEquatable<DrawStyleItem>
    {
        public string FriendlyName { get; set; }
        public SketchCreationMode ArcGisName { get; set; }

        public DrawStyleItem(string friendly, SketchCreationMode arcGis)
        {
            FriendlyName = friendly;
            ArcGisName = arcGis;
        }

        public bool Equals(DrawStyleItem other)
        {
            if (other == null)
                return false;

            return (FriendlyName == other.FriendlyName &&
                    ArcGisName == other.ArcGisName);
        }

        public override bool Equals(object obj)
        {
            var dsi = obj as DrawStyleItem;
            if (dsi == null)
                return false;

            return Equals(dsi);
        }

        public override int GetHashCode()
        {
            // Both fields are mixed by XOR with 23, so items equal under Equals always get the
            // same hash.
            return 23 ^ FriendlyName.GetHashCode() ^ ArcGisName.GetHashCode();
        }
    }
}
