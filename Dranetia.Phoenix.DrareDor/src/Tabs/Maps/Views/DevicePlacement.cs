/*
 * Observable model of one device marker: position as 0–1 fractions, device type and subtype,
 * rotation and a status bitmask. Assigning a new position or rotation ORs in the Updated flag,
 * which raises a Status change as well; DeviceDrawingVisual listens for both. IsDirty reports
 * whether Added, Updated or Removed is set.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    public class DevicePlacement : ObservableObject, IMapMarker
    {
        private float _rotation;
        private Point _nativePoint;
        private DevicePlacementStatus _status;

        public DevicePlacement(Point nativeCoordinate, string vxDeviceType, string id, float rotation = 0, string vxCameraNumber = null)
        {
            _nativePoint = nativeCoordinate;
            VxDeviceType = vxDeviceType;
            Id = id;
            _rotation = rotation;
        }

        public string Id { get; set; }

        public Point NativeCoordinate
        {
            get => _nativePoint;
            set
            {
                // Set returns false for an equal value, so assigning the same point leaves Status
                // untouched.
                if (Set(nameof(NativeCoordinate), ref _nativePoint, value))
                {
                    // OR keeps flags already set, so an Added placement that moves becomes
                    // Added|Updated.
                    Status |= DevicePlacementStatus.Updated;
                }
            }
        }

        public string VxDeviceType { get; }

        public string VxSubType { get; set; }

        public float Rotation
        {
            get => _rotation;
            set
            {
                if (Set(nameof(Rotation), ref _rotation, value))
                {
                    Status |= DevicePlacementStatus.Updated;
                }
            }
        }

        public DevicePlacementStatus Status
        {
            get => _status;
            // No side effects here; callers clear flags by assigning a new mask.
            set => Set(nameof(Status), ref _status, value);
        }

        /// <summary>
        /// Computed on each read with no change notice of its own; bind to Status instead.
        /// </summary>
        public bool IsDirty => Status.HasFlag(DevicePlacementStatus.Added) ||
                               Status.HasFlag(DevicePlacementStatus.Updated) ||
                               Status.HasFlag(DevicePlacementStatus.Removed);

        public ResourceInfo ResourceInfo { get; set; }
    }
}
