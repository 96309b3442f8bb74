/*
 * Holds the status, status reason and connected organization name of the VX connection as
 * observable properties that a view can bind to. The two-argument constructor copies these values
 * from the service configuration and organization objects, and each setter goes through the base
 * class's Set.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.VxElevate.Models
{
    using Common.ViewModel;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;

    public class DrareDorConfigVxConnectionModel : SeObservableObject
    {
        /// <summary>
        /// Produces a placeholder with status Unavailable and no reason or organization name.
        /// </summary>
        public DrareDorConfigVxConnectionModel() : this(null, null)
        {
        }

        public DrareDorConfigVxConnectionModel(ISerConfigVxConnection config, ISerOrganization connectedOrganization)
        {
            // With a null config the status falls back to Unavailable and the reason stays null,
            // so callers may pass null safely.
            this.Status = config?.Status ?? ConnectionStatus.Unavailable;
            this.StatusReason = config?.StatusReason;
            // A null organization leaves the name null.
            this.ConnectedOrganizationName = connectedOrganization?.Name;
        }

        private ConnectionStatus _status;

        public ConnectionStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value); }
        }

        private ConnectionStatusReason? _statusReason;

        public ConnectionStatusReason? StatusReason
        {
            get { return _statusReason; }
            set { Set(ref _statusReason, value); }
        }

        private string _connectedOrganizationName;

        public string ConnectedOrganizationName
        {
            get { return _connectedOrganizationName; }
            set { Set(ref _connectedOrganizationName, value); }
        }
    }
}
