/*
 * Holds the user's map preferences as change-notifying properties that views bind to and that
 * SettingsManager loads and saves as a single object. The constructor sets the defaults that apply
 * until stored values are copied in. It also implements IEsriSettings: the label placement and
 * selection mode that interface exposes are read from the current LabelItem and DrawStyleItem, and
 * replacing either item raises an extra notification under the interface property's name, so
 * listeners on the interface see the change.
 */
using System.Drawing;
using Esri.ArcGISRuntime.UI;
using Common.ViewModel;
using Dranetia.Phoenix.Common;
using EsriImpl.Models;
using VxMap.UI.Infrastructure;
using VxMap.VxAPI.Models;
using VxMap.UI.ViewModels;
using VxMap.UI.Utilities;

namespace VxMap.UI.Models
{
    public class SettingsModel : NotifyPropertyChangedBase, IEsriSettings
    {
        public SettingsModel()
        {
            // Set on the backing field directly, unlike the other defaults, which go through their
            // setters while nothing can yet be subscribed.
            _mapLoadOption = MapLoadOptions.AskEveryTime;
            CenterOnAlarm = true;
            AutoSwitchMapForAlarm = false;
            // The alarm zoom scale starts at a quarter of Const.MaxCenterOnAlarmScale, and the
            // icon scale below at a fifth of Const.MaxIconScale.
            CenterOnAlarmScale = Utilities.Const.MaxCenterOnAlarmScale / 4;
            MapBackgroundColor = Color.Black;
            LabelColor = Color.Red;
            // The second string is what IEsriSettings.LabelPlacement hands to the map.
            LabelPlacementItem = new LabelItem("Above Center", "esriServerPointLabelPlacementAboveCenter");
            DrawStyleItem = new DrawStyleItem("Rectangle", SketchCreationMode.Rectangle);
            IconScale = Const.MaxIconScale / 5;
            CameraTooltipSettings = new CameraTooltipSettingsModel();
        }

        public MapLoadOptions MapLoadOption
        {
            get => _mapLoadOption;
            set => Set(ref _mapLoadOption, value);
        }
        private MapLoadOptions _mapLoadOption;

        public string SelectedMapId
        {
            get => _selectedMapId;
            set => Set(ref _selectedMapId, value);
        }
        private string _selectedMapId;

        public double IconScale
        {
            get => _iconScale;
            set => Set(ref _iconScale, value);
        }
        private double _iconScale;

        public bool CenterOnAlarm
        {
            get => _centerOnAlarm;
            set => Set(ref _centerOnAlarm, value);
        }
        private bool _centerOnAlarm;

        public bool AutoSwitchMapForAlarm
        {
            get => _autoSwitchMapForAlarm;
            set => Set(ref _autoSwitchMapForAlarm, value);
        }
        private bool _autoSwitchMapForAlarm;

        /// <summary>
        /// Not set in the constructor, so it starts at the enum's zero value.
        /// </summary>
        public AlarmMapLoadOptions AlarmMapLoadOptions
        {
            get => _alarmMapLoadOptions;
            set => Set(ref _alarmMapLoadOptions, value);
        }
        private AlarmMapLoadOptions _alarmMapLoadOptions;

        public double CenterOnAlarmScale
        {
            get => _centerOnAlarmScale;
            set => Set(ref _centerOnAlarmScale, value);
        }
        private double _centerOnAlarmScale;

        public Color MapBackgroundColor
        {
            get => _mapBackgroundColor;
            set => Set(ref _mapBackgroundColor, value);
        }
        private Color _mapBackgroundColor;

        public Color LabelColor
        {
            get => _labelColor;
            set => Set(ref _labelColor, value);
        }
        private Color _labelColor;

        public bool ShowThumbnailOnHover
        {
            get => _showThumbnailOnHover;
            set => Set(ref _showThumbnailOnHover, value);
        }
        /// <summary>
        /// Defaults to true through the field initializer rather than the constructor.
        /// </summary>
        private bool _showThumbnailOnHover = true;

        public LabelItem LabelPlacementItem
        {
            get => _labelPlacementItem;
            set
            {
                // The interface property is computed from this item, so its change is announced as
                // well, but only when Set returns true.
                if (Set(ref _labelPlacementItem, value))
                    NotifyPropertyChanged(nameof(IEsriSettings.LabelPlacement));
            }
        }
        private LabelItem _labelPlacementItem;

        public DrawStyleItem DrawStyleItem
        {
            get => _drawStyleItem;
            set
            {
                if (Set(ref _drawStyleItem, value))
                    NotifyPropertyChanged(nameof(IEsriSettings.SelectionMode));
            }
        }
        private DrawStyleItem _drawStyleItem;

        #region IEsriSettings

        /// <summary>
        /// Computed on every read from the current DrawStyleItem; there is no separate stored
        /// value.
        /// </summary>
        SketchCreationMode IEsriSettings.SelectionMode => DrawStyleItem.ArcGisName;

        string IEsriSettings.LabelPlacement => LabelPlacementItem.ArcGisName;

        /// <summary>
        /// Get-only and created in the constructor, so the same instance stays for the model's
        /// whole lifetime.
        /// </summary>
        public CameraTooltipSettingsModel CameraTooltipSettings { get; }

        #endregion

        /// <summary>
        /// This flag and the two collapse flags after it start false, because no default is given.
        /// </summary>
        public bool CameraDetailsCollapseWatchedBy
        {
            get => _cameraDetailsCollapseWatchedBy;
            set => Set(ref _cameraDetailsCollapseWatchedBy, value);
        }
        private bool _cameraDetailsCollapseWatchedBy ;

        public bool CameraDetailsCollapseTags
        {
            get => _cameraDetailsCollapseTags;
            set => Set(ref _cameraDetailsCollapseTags, value);
        }
        private bool _cameraDetailsCollapseTags;

        public bool CameraDetailsCollapseDetails
        {
            get => _cameraDetailsCollapseDetails;
            set => Set(ref _cameraDetailsCollapseDetails, value);
        }
        private bool _cameraDetailsCollapseDetails;
    }
}
