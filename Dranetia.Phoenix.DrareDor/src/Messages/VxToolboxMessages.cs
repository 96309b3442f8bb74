using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Messages
{
    /// <summary>
    /// Add generic device message class.
    /// </summary>
    public class AddGenericDeviceMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddGenericDeviceMessage"/> class.
        /// </summary>
        /// <param name="devices">List of generic devices</param>
        public AddGenericDeviceMessage(IList<GenericDevice> devices)
        {
            this.Devices = devices;
        }

        /// <summary>
        /// Gets the list of generic devices to be added to the system.
        /// </summary>
        public IList<GenericDevice> Devices { get; private set; }
    }

    /// <summary>
    /// Information about a generic device, such as an eCamera or eDVR, to be added to Unity.
    /// </summary>
    public class GenericDevice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericDevice"/> class.
        /// </summary>
        public GenericDevice()
        {
            // Starts with an empty set so callers can add URIs without a null check; a set drops
            // duplicate URIs.
            this.Uris = new HashSet<System.Uri>();
        }

        /// <summary>
        /// Gets or sets the name of the generic device.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the encrypted password.
        /// </summary>
        public string EncryptedPassword { get; set; }

        /// <summary>
        /// Gets or sets the URIs this generic device can be accessed with.
        /// </summary>
        public ISet<System.Uri> Uris { get; set; }
    }

    /// <summary>
    /// Broadcast when a drag starts so drop targets can react; the parameterless constructor leaves
    /// both properties null.
    /// </summary>
    public class NotifyDropTargetsMessage : MessageBase
    {
        /// <summary>
        /// Gets the associated UIElement of the drag initiator
        /// </summary>
        public UIElement DragSource { get; }

        /// <summary>
        /// Gets the <see cref="IDataObject"/> associated with the drag event
        /// </summary>
        public IDataObject DragData { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyDropTargetsMessage"/> class.
        /// </summary>
        /// <param name="dragSource">The associated <see cref="UIElement"/> of the drag source</param>
        /// <param name="dragData">The associated <see cref="IDataObject"/></param>
        public NotifyDropTargetsMessage(UIElement dragSource, IDataObject dragData)
            : this()
        {
            // Both values may be null; receivers need to check before use.
            this.DragSource = dragSource;
            this.DragData = dragData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyDropTargetsMessage"/> class.
        /// </summary>
        public NotifyDropTargetsMessage()
        {
        }
    }

    /// <summary>
    /// Message sent when exiting VxToolbox. Contains information useful on maintaining
    /// VxToolbox state between sessions.
    /// </summary>
    public class VxToolboxExitMessage : ApplicationExitMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VxToolboxExitMessage"/> class.
        /// </summary>
        /// <param name="selectedTabName">Name of the selected tab</param>
        public VxToolboxExitMessage(string selectedTabName) : base(selectedTabName)
        {
            // Kept so the selected tab can be restored in the next session; may be null or empty.
            this.SelectedTabName = selectedTabName;
        }

        /// <summary>
        /// Gets the name of the selected tab.
        /// </summary>
        public string SelectedTabName { get; }
    }

    /// <summary>
    /// Message class that represents a change in the Device List.
    /// </summary>
    public class DeviceListMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceListMessage"/> class.
        /// </summary>
        /// <param name="device">Device that represents a change in the Device List</param>
        /// <param name="result">Operation executed for the device</param>
        /// <param name="isdeviceStateChanged">Device state (Enabled or disabled) has changed.</param>
        /// <param name="refreshConfigDetails">Device configs needs to be refreshed.</param>
        public DeviceListMessage(DrareDorDeviceModel device, ListOperations result, bool isdeviceStateChanged = false, bool refreshConfigDetails = true)
        {
            this.Device = device;
            this.Result = result;
            this.IsDeviceStateChanged = isdeviceStateChanged;
            this.RefreshConfigDetails = refreshConfigDetails;
        }

        /// <summary>
        /// Gets the device that represents a change in the Device List.
        /// </summary>
        public DrareDorDeviceModel Device { get; private set; }

        /// <summary>
        /// Gets the operation executed for the device.
        /// </summary>
        public ListOperations Result { get; private set; }

        /// <summary>
        /// Gets the device state (Enabled or disabled) has changed.
        /// </summary>
        public bool IsDeviceStateChanged { get; private set; }

        /// <summary>
        /// Gets the device configs needs to be refreshed.
        /// </summary>
        public bool RefreshConfigDetails { get; private set; }
    }

    /// <summary>
    /// Message asking for the web view of a single device; the device is fixed at construction.
    /// </summary>
    public class WebViewMessage : MessageBase
    {
        private readonly DrareDorDeviceModel _device;
        public WebViewMessage(DrareDorDeviceModel device)
        {
            this._device = device;
        }

        public DrareDorDeviceModel Device => this._device;
    }
}
