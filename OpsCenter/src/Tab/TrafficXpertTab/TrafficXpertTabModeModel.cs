/*
 * Holds the TrafficXpert display settings for a tab mode as serializable data. It adds three
 * overlay visibility flags, a "view last" period and an auto-reset period in minutes to the normal
 * tab mode settings. Each property writes through Set, and each is a DataMember so it is saved
 * with the mode. CopyTo carries these values along with the base settings when a mode is copied.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Tab.TabMode;
using System;
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab
{
    /// <summary>
    /// TrafficXpert Tab Mode definition.
    /// </summary>
    [DataContract]
    public class TrafficXpertTabModeModel : NormalTabModeModel
    {
        /// <summary>
        /// ShowPedestrianCounters
        /// </summary>
        [DataMember]
        public bool ShowPedestrianCounters
        {
            get { return _showPedestrianCounters; }
            set { Set(ref _showPedestrianCounters, value); }
        }
        /// <summary>
        /// New instances show pedestrian counters by default.
        /// </summary>
        private bool _showPedestrianCounters = true;


        /// <summary>
        /// ShowVehicleCounters
        /// </summary>
        [DataMember]
        public bool ShowVehicleCounters
        {
            get { return _showVehicleCounters; }
            set { Set(ref _showVehicleCounters, value); }
        }
        private bool _showVehicleCounters = true;


        /// <summary>
        /// ShowObjectBoundaries
        /// </summary>
        [DataMember]
        public bool ShowObjectBoundaries
        {
            get { return _showObjectBoundaries; }
            set { Set(ref _showObjectBoundaries, value); }
        }
        private bool _showObjectBoundaries = true;

        /// <summary>
        /// ViewLastMinutes
        /// </summary>
        [DataMember]
        public int ViewLastMinutes
        {
            get { return _viewLastMinutes; }
            set { Set(ref _viewLastMinutes, value); }
        }
        /// <summary>
        /// The value is in minutes. The view model offers 5 to 180, plus 0, which the caption
        /// converter shows with its "never" text.
        /// </summary>
        private int _viewLastMinutes = 5;

        /// <summary>
        /// AutoResetMinutes
        /// </summary>
        [DataMember]
        public int AutoResetMinutes
        {
            get { return _autoResetMinutes; }
            set { Set(ref _autoResetMinutes, value); }
        }
        /// <summary>
        /// The value is in minutes. The view model offers 5 up to 30 days (43200).
        /// </summary>
        private int _autoResetMinutes = 5;
        
        /// <summary>
        /// This mode always reports the side panel as visible, whatever the base class would
        /// return.
        /// </summary>
        public override bool IsSidePanelVisible { get { return true; } }

        /// <summary>
        /// Copy TabMode
        /// </summary>
        /// <param name="tabMode"></param>
        public override void CopyTo(TabModeModel tabMode)
        {
            // The base settings are copied first, then the TrafficXpert ones.
            base.CopyTo(tabMode);

            // If the target is a plain tab mode, it receives only the base settings and these five
            // values are skipped.
            var tabModeModel = tabMode as TrafficXpertTabModeModel;
            if (tabModeModel != null)
            {
                tabModeModel.ShowPedestrianCounters = ShowPedestrianCounters;
                tabModeModel.ShowVehicleCounters = ShowVehicleCounters;
                tabModeModel.ShowObjectBoundaries = ShowObjectBoundaries;
                tabModeModel.ViewLastMinutes = ViewLastMinutes;
                tabModeModel.AutoResetMinutes = AutoResetMinutes;
            }
        }
    }
}
