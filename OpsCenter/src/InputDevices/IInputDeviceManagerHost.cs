using System.ComponentModel;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;

namespace Dranetia.Phoenix.UI.InputDevices
{
    /// <summary>
    /// One host for input devices that takes on every input mode, so a device can switch modes
    /// through a single object.
    /// </summary>
    public interface IInputDeviceManagerHost : IInputDeviceManager, IPlaybackModeInput, IPtzModeInput, INavigationModeInput, IAssignDataSourceModeInput,
        IDatePickerModeInput, INotifyPropertyChanged, IDialogEnterModeInput
    {
        /// <summary>
        /// Gets or sets the input device list.
        /// </summary>
        /// <value>
        /// The input device list.
        /// </value>
        System.Collections.Generic.IList<IInputDevice> InputDevices { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets the current mode.
        /// </summary>
        /// <value>
        /// The current mode.
        /// </value>
        InputDeviceMode CurrentMode { get; }

        /// <summary>
        /// Sends device calls to the test log in place of real handling.
        /// </summary>
        void SetTestLogger(IInputDeviceTestLog testLog);

        /// <summary>
        /// Shuts down all input devices
        /// </summary>
        void ShutdownAllInputDevices();
    }
}
