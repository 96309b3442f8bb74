/*
 * Wraps a SystemModel for display in the About window, adding a name, type, ID and license-failure
 * flag as observable properties.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class AboutWindowSystemModel : SeObservableObject
    {
        string _name;
        string _systemID;
        string _systemType;
        bool _showLicenseFailureWarning;

        /// <summary>
        /// Only the system is stored here; Name, SystemType, SystemID and ShowLicenseFailureWarning
        /// stay null or false until set.
        /// </summary>
        public AboutWindowSystemModel(SystemModel system)
        {
            WrappedSystem = system;
        }

        public SystemModel WrappedSystem { get; }

        public string Name
        {
            get { return _name; }
            // Each setter is internal, so only code in this assembly fills these values, while
            // WrappedSystem is fixed at construction.
            internal set { Set(() => Name, ref _name, value); }
        }

        public string SystemType
        {
            get { return _systemType; }
            internal set { Set(() => SystemType, ref _systemType, value); }
        }

        public string SystemID
        {
            get { return _systemID; }
            internal set { Set(() => SystemID, ref _systemID, value); }
        }

        public bool ShowLicenseFailureWarning
        {
            get { return _showLicenseFailureWarning; }
            internal set { Set(() => ShowLicenseFailureWarning, ref _showLicenseFailureWarning, value); }
        }
    }
}
