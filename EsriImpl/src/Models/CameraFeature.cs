/*
 * Wraps a map feature that stands for a camera and keeps the camera's status in one string
 * attribute, such as "PTZ-Alarmed-Locked". The same string is also written to the MARKERICON
 * attribute. The constructor reads that string once to fix the camera kind, its base name and its
 * icon names. The IsAlarmed, IsLocked and IsOffline getters parse the live string. Each setter
 * rebuilds the whole string through GetNewType from the new flag plus the two other current flags,
 * then sends the feature back to its table.
 */
using Common.Extensions;
using DataTypes;
using Constants = DataTypes.Constants;
using Esri.ArcGISRuntime.Data;
using EsriImpl.Models;

namespace EsriImpl.Models
{
    internal class CameraFeature
    {
        public enum CameraEnumType { Unknown, Fixed, Ptz, Immersive }

        public CameraEnumType CameraType { get; }
        public Feature Feature { get; }
        public int CameraNumber { get; }
        public string CameraTypeAttrKey { get; }

        public string InitialCameraType { get; }
        /// <summary>
        /// Read on every call, so the flags see attribute edits made elsewhere. A missing or null
        /// attribute reads as "Unknown", which contains none of the suffixes, so all three flags
        /// read false.
        /// </summary>
        public string CurrentType => Feature.Attributes.GetValue<string>(CameraTypeAttrKey) ?? "Unknown";

        public string DefaultCameraType { get; }
        public string AlarmCameraType { get; }
        public string LockedCameraType { get; }
        public string AlarmLockedCameraType { get; }
        public string OfflineCameraType { get; }



        public CameraFeature(Feature feature, int cameraNumber) : this(feature, "VXCAMERATYPE", cameraNumber)
        {
        }

        public CameraFeature(Feature feature, string cameraTypeAttrkey, int cameraNumber)
        {
            Feature = feature;
            CameraNumber = cameraNumber;
            CameraTypeAttrKey = "VXCAMERATYPE";

            // The kind is captured once here, and later status changes do not alter it. The checks
            // are substring matches tried in the order FIXED, PTZ, IMMERSIVE, so an initial value
            // of "PTZ-Alarmed" still gives Ptz with the base name "PTZ".
            InitialCameraType = CurrentType;
            CameraType = CameraEnumType.Unknown;

            // These are the defaults for a type that matches none of the branches: the unknown
            // alarmed icon and no locked icons. In that case DefaultCameraType and
            // OfflineCameraType stay null.
            AlarmCameraType = Constants.CameraIconNames.CAMERA_TYPE_UNKNOWN_ALARMED;
            LockedCameraType = string.Empty;
            AlarmLockedCameraType = string.Empty;

            if (InitialCameraType.InsensitiveContains("FIXED"))
            {
                CameraType = CameraEnumType.Fixed;
                DefaultCameraType = "FIXED";

                AlarmCameraType = Constants.CameraIconNames.CAMERA_TYPE_FIXED_ALARMED;
                OfflineCameraType = Constants.CameraIconNames.CAMERA_TYPE_FIXED_OFFLINE;
            }
            else if (InitialCameraType.InsensitiveContains("PTZ"))
            {
                CameraType = CameraEnumType.Ptz;
                DefaultCameraType = "PTZ";

                AlarmCameraType = Constants.CameraIconNames.CAMERA_TYPE_PTZ_ALARMED;
                // Only the PTZ branch sets locked icon names; fixed and immersive cameras keep the
                // empty strings.
                LockedCameraType = Constants.CameraIconNames.CAMERA_TYPE_PTZ_LOCKED;
                AlarmLockedCameraType = Constants.CameraIconNames.CAMERA_TYPE_PTZ_ALARMED_LOCKED;
                OfflineCameraType = Constants.CameraIconNames.CAMERA_TYPE_PTZ_OFFLINE;
            }
            else if (InitialCameraType.InsensitiveContains("IMMERSIVE"))
            {
                CameraType = CameraEnumType.Immersive;
                DefaultCameraType = "IMMERSIVE";

                AlarmCameraType = Constants.CameraIconNames.CAMERA_TYPE_IMMERSIVE_ALARMED;
                OfflineCameraType = Constants.CameraIconNames.CAMERA_TYPE_IMMERSIVE_OFFLINE;
            }
        }

        public virtual bool IsAlarmed
        {
            get { return CurrentType.InsensitiveContains("-Alarmed"); }
            set
            {
                // Skipping an unchanged value avoids rewriting the attributes and issuing a table
                // update for nothing.
                if (value != IsAlarmed)
                {
                    // The two other flags are read from the current string so that they carry
                    // over. Offline takes precedence in GetNewType, so setting true on an offline
                    // camera writes back the same "-Offline" string and IsAlarmed still reads
                    // false.
                    var newType = GetNewType(value, IsLocked, IsOffline);

                    // When the feature has no type attribute, the setter does nothing.
                    if (Feature.Attributes.ContainsKey(CameraTypeAttrKey))
                    {
                        Feature.SetAttributeValue(CameraTypeAttrKey, newType);
                        Feature.SetAttributeValue("MARKERICON", newType);
                        // The update task is not awaited, so the setter returns before the table
                        // has stored the change.
                        Feature.FeatureTable.UpdateFeatureAsync(Feature);
                    }
                }
            }
        }

        public virtual bool IsLocked
        {
            get { return CurrentType.InsensitiveContains("-Locked"); }
            set
            {
                if (value != IsLocked)
                {
                    // Follows the same flow as IsAlarmed, combining the new locked value with the
                    // current alarm and offline flags.
                    var newType = GetNewType(IsAlarmed, value, IsOffline);

                    if (Feature.Attributes.ContainsKey(CameraTypeAttrKey))
                    {
                        Feature.SetAttributeValue(CameraTypeAttrKey, newType);
                        Feature.SetAttributeValue("MARKERICON", newType);
                        Feature.FeatureTable.UpdateFeatureAsync(Feature);
                    }
                }
            }
        }

        public virtual bool IsOffline
        {
            get { return CurrentType.InsensitiveContains("-Offline"); }
            set
            {
                if (value != IsOffline)
                {
                    // Follows the same flow; because offline wins in GetNewType, turning offline
                    // off brings back any alarm or lock suffix still present in the current
                    // string.
                    var newType = GetNewType(IsAlarmed, IsLocked, value);

                    if (Feature.Attributes.ContainsKey(CameraTypeAttrKey))
                    {
                        Feature.SetAttributeValue(CameraTypeAttrKey, newType);
                        Feature.SetAttributeValue("MARKERICON", newType);
                        Feature.FeatureTable.UpdateFeatureAsync(Feature);
                    }
                }
            }
        }

        public void Select()
        {
            // Clearing first leaves this feature as the only selected feature in its layer.
            Feature.FeatureTable.FeatureLayer.ClearSelection();
            Feature.FeatureTable.FeatureLayer.SelectFeature(Feature);
        }

        /// <summary>
        /// Builds the status string from the base name with precedence offline, then alarmed, then
        /// locked. With base "PTZ": offline gives "PTZ-Offline" whatever the other flags are;
        /// alarmed plus locked gives "PTZ-Alarmed-Locked"; locked alone gives "PTZ-Locked"; all
        /// false gives "PTZ".
        /// </summary>
        string GetNewType(bool isAlarmed, bool isLocked, bool isOffline)
        {
            var newType = DefaultCameraType;

            if (isOffline)
            {
                newType = $"{DefaultCameraType}{"-Offline"}";
            }
            else if (isAlarmed)
            {
                if (isLocked)
                {
                    newType = $"{DefaultCameraType}{"-Alarmed"}{"-Locked"}";
                }
                else
                {
                    newType = $"{DefaultCameraType}{"-Alarmed"}";
                }
            }
            else if (isLocked)
            {
                newType = $"{DefaultCameraType}{"-Locked"}";
            }

            return newType;
        }
    }


}
