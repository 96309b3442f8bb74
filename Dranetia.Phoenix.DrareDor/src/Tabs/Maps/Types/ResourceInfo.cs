/*
 * Describes the resource that a map marker stands for: its marker id, resource id, name, optional
 * camera number and a marker type string. Each public constructor takes one kind of source object
 * and copies its values through the private constructor. It then sets MarkerType to DataSource,
 * Drawing, AccessPoint or AlarmInput, the same strings that MapModel.GetResourceRef accepts.
 */
using System;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    [Serializable]
    public class ResourceInfo
    {
        /// <summary>
        /// The parameterless constructor and public setters let a serializer create an instance and
        /// then fill in its properties.
        /// </summary>
        public ResourceInfo() { }

        /// <summary>
        /// Leaves ResourceId, Name and CameraNumber null, and accepts any marker type string.
        /// </summary>
        public ResourceInfo(string markerId, string markerType) : this(markerId, null, null, null)
        {
            MarkerType = markerType;
        }

        /// <summary>
        /// Only data sources supply a camera number, and every other source passes null. A null
        /// source argument throws NullReferenceException when its members are read.
        /// </summary>
        public ResourceInfo(DrareDorDataSourceModel dataSource, string markerId) : this(markerId, dataSource.ID, dataSource.Name, dataSource.Number)
        {
            MarkerType = "DataSource";
        }

        public ResourceInfo(DrareDorDrawingModel drawing, string markerId) : this(markerId, drawing.ID, drawing.Name, null)
        {
            MarkerType = "Drawing";
        }

        public ResourceInfo(DrareDorAccessPointModel accessPoint, string markerId) : this(markerId, accessPoint.ID, accessPoint.Name, null)
        {
            MarkerType = "AccessPoint";
        }

        public ResourceInfo(DrareDorAlarmInputModel alarmInput, string markerId) : this(markerId, alarmInput.Id, alarmInput.Name, null)
        {
            MarkerType = "AlarmInput";
        }

        public ResourceInfo(ISerDataSource dataSource, string markerId) : this(markerId, dataSource.ID, dataSource.Name, dataSource.Number)
        {
            MarkerType = "DataSource";
        }

        public ResourceInfo(ISerDrawing drawing, string markerId) : this(markerId, drawing.ID, drawing.Name, null)
        {
            MarkerType = "Drawing";
        }

        public ResourceInfo(ISerAccessPoint accessPoint, string markerId) : this(markerId, accessPoint.ID, accessPoint.Name, null)
        {
            MarkerType = "AccessPoint";
        }

        public ResourceInfo(ISerAlarmInput alarmInput, string markerId) : this(markerId, alarmInput.Id, alarmInput.Name, null)
        {
            MarkerType = "AlarmInput";
        }

        private ResourceInfo(string markerId, string resourceId, string name, int? cameraNumber)
        {
            ResourceId = resourceId;
            Name = name;
            CameraNumber = cameraNumber;
            MarkerId = markerId;
        }

        public string ResourceId { get; set; }
        public string Name { get; set; }
        public int? CameraNumber { get; set; }
        public string MarkerType { get; set; }
        public string MarkerId { get; set; }
    }
}
