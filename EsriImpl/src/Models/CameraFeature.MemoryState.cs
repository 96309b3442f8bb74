/*
 * Reads a camera's type from a feature attribute and holds its alarm, lock and offline flags plus
 * its number. The type is parsed on every read from the attribute named by the key given at
 * construction. The flags are virtual so a subclass can react when they change.
 */
using Esri.ArcGISRuntime.Data;
using EsriImpl.Util;
using System;

namespace EsriImpl.Models
{
    internal class CameraFeature : ICameraModel
    {
        internal enum CameraEnumType
        {
            Unknown,
            Fixed,
            Ptz,
            Immersive
        }

        internal CameraEnumType CameraType
        {
            get
            {
                var hasType = Feature.Attributes.TryGetValue(CameraTypeAttrKey, out object type);

                if (!hasType)
                    return CameraEnumType.Unknown;

                // Only string values are parsed; a missing attribute, another value type or an
                // unmatched name gives Unknown. Enum.TryParse is case-sensitive here, so "Ptz"
                // matches and "PTZ" does not. A numeric string such as "2" also parses, giving
                // Ptz.
                switch (type)
                {
                    case string s:
                        if (Enum.TryParse(s, out CameraEnumType cameraEnumType))
                            return cameraEnumType;
                        else
                            return CameraEnumType.Unknown;
                    default:
                        return CameraEnumType.Unknown;
                }
            }
        }

        internal Feature Feature { get; }
        internal string CameraTypeAttrKey { get; }

        public virtual bool IsAlarmed { get; set; }
        public virtual bool IsLocked { get; set; }
        public virtual bool IsOffline { get; set; }
        public int CameraNumber { get; }

        public CameraFeature(Feature feature, string cameraTypeAttrKey, int cameraNumber)
        {
            Feature = feature;
            CameraTypeAttrKey = cameraTypeAttrKey;
            CameraNumber = cameraNumber;
        }
    }
}
