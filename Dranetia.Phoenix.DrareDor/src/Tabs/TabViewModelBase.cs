using System.Collections.ObjectModel;

using GalaSoft.MvvmLight;

using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

using SWM = System.Windows.Media;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    /// <summary>Provides the data and logic for a tab.</summary>
    public abstract class TabViewModelBase : CommonViewModelBase, ICustomTabControlViewModel
    {
        private string _displayName;
        private ViewContexts _viewContextType;
        private bool _showTabHeaderIcon;
        /// <summary>
        /// May be null because the constructor parameter is optional.
        /// </summary>
        private readonly ISiteListManager _siteManager;

        /// <summary>
        /// Static, so every tab shares this one collection; a change made through ViewItems is seen
        /// by all tabs.
        /// </summary>
        private static readonly ObservableCollection<string> InitialViewItems = new ObservableCollection<string>()
        {
            PhoenixStrings.DevicesViewItem,
            PhoenixStrings.DataSourcesViewItem,
            PhoenixStrings.AlarmsAndRelaysViewItem,
            PhoenixStrings.AccessPointsViewItem
        };

        public TabViewModelBase(ISiteListManager siteManager = null)
        {
            _siteManager = siteManager;
        }

        /// <summary>Gets a value indicating whether a tab should be shown.</summary>
        public abstract bool ShowTab { get; }

        /// <summary>Gets or sets the name displayed on the tab.</summary>
        public string DisplayName
        {
            get => _displayName;
            // Set raises property-changed only when the value actually differs.
            set => Set(ref _displayName, value);
        }

        /// <summary>Gets or sets the view context type.</summary>
        public ViewContexts ViewContextType
        {
            get => _viewContextType;
            set => Set(ref _viewContextType, value);
        }

        /// <summary>Gets a value indicating whether the tab header should be shown.</summary>
        public virtual bool ShowTabHeader => true;

        /// <summary>Gets a value indicating whether the tab header icon should be shown.</summary>
        public virtual bool ShowTabHeaderIcon
        {
            get => _showTabHeaderIcon;
            // Only derived tabs may toggle the icon, while the view still receives change
            // notifications.
            protected set => Set(ref _showTabHeaderIcon, value);
        }

        /// <summary>Gets a value indicating the icon displayed on the tab header.</summary>
        public SWM.ImageSource HeaderIcon { get; protected set; }

        /// <summary>
        /// Starts empty rather than null, so bindings show no tooltip text.
        /// </summary>
        private string _headerRightIconTooltip = string.Empty;
        /// <summary>
        /// The tooltip visible on header right
        /// </summary>
        public string HeaderRightIconTooltip
        {
            get => _headerRightIconTooltip;
            set => Set(ref _headerRightIconTooltip, value);
        }

        /// <summary>Gets a value indicating whether clean up on navigation back to the tab header 
        /// should be done instead of pushing a new tab onto the navigation stack.</summary>
        public virtual bool SupportsMultipleViewContexts => false;

        /// <summary>Determines if the page should be saved as a previous page when navigating.</summary>
        public virtual bool SaveAsPreviousState => true;

        /// <summary>Gets a list of available views that can be selected with a dropdown.</summary>
        public ObservableCollection<string> ViewItems => InitialViewItems;

        /// <summary>Notify the view that it should reload its data.</summary>
        public virtual void Reload() { }

        /// <summary>Handle any unsaved data.</summary>
        internal virtual bool HandleUnsavedChanges() { return true; }

        /// <summary>Called after this tab activation is changed to activate.</summary>
        internal virtual void OnActivated() { }

        /// <summary>Called after this tab activation is changed to de-activate.</summary>
        internal virtual void OnDeactivated() { }
    }
}
