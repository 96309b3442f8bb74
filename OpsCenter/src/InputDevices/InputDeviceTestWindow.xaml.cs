/*
 * Shows a live test view of input devices. The window resolves the shared input device manager,
 * binds its device list and registers itself as the manager's test logger, so logged calls land in
 * a newest-first list. A mode label is updated whenever the manager reports a CurrentMode change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Unity;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using Dranetia.Phoenix.UI.ViewModel;
namespace Dranetia.Phoenix.UI.InputDevices {
    public partial class InputDeviceTestWindow : Window, IInputDeviceTestLog {
        IInputDeviceManagerHost _inputDeviceManager;
        public LimitedSizeStack<string> ListOfCalls;
        public InputDeviceTestWindow() {
            // This is created before InitializeComponent and the bindings so that CallsLst can
            // bind to it. It holds at most 100 entries, newest first.
            ListOfCalls = new LimitedSizeStack<string>(100);
            InitializeComponent();
            _inputDeviceManager = ViewModelLocator.Container.Resolve<IInputDeviceManagerHost>();
            InputDevicesLst.ItemsSource = _inputDeviceManager.InputDevices;
            CallsLst.ItemsSource = ListOfCalls;
            // Sets the label once for the current mode, because the handler below only reacts to
            // later changes.
            UpdateMode();
            _inputDeviceManager.PropertyChanged += _inputDeviceManager_PropertyChanged;
            _inputDeviceManager.SetTestLogger(this);

        }

        void _inputDeviceManager_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName.Equals("CurrentMode")) {
                Dispatcher.DispatchIfNeeded(() => UpdateMode());
            }
        }
        public void AddCall(string call) {
            Application.Current.DispatchIfNeeded(() => ListOfCalls.Push(call));
            RefreshCallsLst();
        }
        
        public void AddCallFormat1(string message, Object arg0) {
            AddCall(String.Format(message, arg0));
            RefreshCallsLst();
        }
        
        public void AddCallFormat2(string message, Object arg0, Object arg1) {
            AddCall(String.Format(message, arg0, arg1));
            RefreshCallsLst();
        }

        void RefreshCallsLst() {
            // Items.Refresh is needed because the stack is a plain LinkedList without change
            // notifications, so the bound list would not redraw on its own.
            Application.Current.DispatchIfNeeded(() => CallsLst.Items.Refresh());
        }
        public void UpdateMode() {
            switch (_inputDeviceManager.CurrentMode) {
                case InputDeviceMode.Navigation:
                    CurrentModeTxt.Text = "Navigation";
                    break;
                case InputDeviceMode.Playback:
                    CurrentModeTxt.Text = "Playback";
                    break;
                default:
                    // Any mode other than Navigation or Playback is shown as Ptz.
                    CurrentModeTxt.Text = "Ptz";
                    break;
            }
        }
        
    }
}
