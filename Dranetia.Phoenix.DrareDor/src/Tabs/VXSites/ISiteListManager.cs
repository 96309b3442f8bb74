namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Common.Collections;
    using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
    using Dranetia.Phoenix.DrareDor.Services;


    /// <summary>
    /// Type of site that is being viewed. 
    /// </summary>
    public enum ViewContexts
    {
        /// <summary>
        /// Supports device configuration and discovery
        /// </summary>
        LOCAL_NETWORK,

        /// <summary>
        /// Supports adding and removing VX sites 
        /// </summary>
        VX_SITE_LIST,

        /// <summary>
        /// Supports site configuration
        /// </summary>
        VX_SITE,

        /// <summary>
        /// A visual seperator
        /// </summary>
        SEPERATOR,

        /// <summary>
        /// Indicates that this workflow shows commands 
        /// </summary>
        COMMAND,

        /// <summary>
        /// Supports LAN functionality merged with selected site targetting
        /// </summary>
        LOCAL_NETWORK_AND_VX_SITE,

        /// <summary>
        /// No site is selected yet, so no workflow applies
        /// </summary>
        UNKNOWN,

        /// <summary>
        /// No workflow
        /// </summary>
        None
    }

    public interface ISiteListManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Collection of sites.
        /// </summary>
        ObservableKeyedList<string, DrareDorSiteModel> MasterList { get; }

        /// <summary>
        /// Gets and sets the selected Site. 
        /// </summary>
        DrareDorSiteModel SelectedSite { get; set; }

        /// <summary>
        /// True if SelectedSite is not null, false otherwise. 
        /// </summary>
        bool IsVxSystemSelected { get; }

        /// <summary>
        /// Gets whether the user has permission to view the Device Tab for the selected VX system.
        /// </summary>
        bool HasDeviceTabViewPermission { get; }
      
        /// <summary>
        /// Gets whether the user has permission to view the Recorder Tab for the selected VX system.
        /// </summary>
        bool HasRecorderTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the Rules Tab for the selected VX system.
        /// </summary>
        bool HasRulesTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the MonitorWalls Tab for the selected VX system.
        /// </summary>
        bool HasMonitorWallsTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the Event Tab for the selected VX system.
        /// </summary>
        bool HasEventTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the User Tab for the selected VX system.
        /// </summary>
        bool HasUserTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the License Tab for the selected VX system.
        /// </summary>
        bool HasLicenseTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the System Tab for the selected VX system.
        /// </summary>
        bool HasSystemTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the Reports Tab for the selected VX system.
        /// </summary>
        bool HasReportsTabViewPermission { get; }

        /// <summary>
        /// Gets whether the user has permission to view the VxElevate Tab for the selected VX system.
        /// </summary>
        bool HasVxElevatePermission { get; }

        /// <summary>
        /// Gets and sets whether the site selection changed notification should be sent. Default is False. 
        /// This property allows for suspension of sending notifications within a session. 
        /// Tabs must check this property before indicating EnableView needs to be updated.
        /// </summary>
        bool SendSelectedSiteChangedMessages { get; set; }

        /// <summary>
        /// Adds a site to the the list and returns the action taken.
        /// </summary>
        ListOperations Add(DrareDorSiteModel device);

        /// <summary>
        /// Finds the site with the given siteID
        /// </summary>
        DrareDorSiteModel FindSite(string siteID);

        /// <summary>
        /// Removes the given device.
        /// </summary>
        void Remove(DrareDorSiteModel device);

        /// <summary>
        /// Reauthorize the existing token on the selected site. Creates new user session.
        /// </summary>
        void ReauthorizeSelectedSite();

        /// <summary>
        /// Sets the currently selected site in the list.
        /// Warning this function does NOT fire event, use SelectedSite
        /// </summary>
        /// <param name="invokePropertyChange">Defaults to setting the value within the Manager.  
        /// When set to false, Manager DOES NOT set value.</param>
        void SetSelection(DrareDorSiteModel selectedSite, bool invokePropertyChange = true);

        /// <summary>
        /// Resets the site list.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds a list of sites
        /// </summary>
        void Add(IList<DrareDorSiteModel> list);

        /// <summary>
        /// Refreshes the site list
        /// </summary>
        Task Refresh(IClientService clientService, Action<IList<DrareDorSiteModel>> pageCallback = null);
    }
}
