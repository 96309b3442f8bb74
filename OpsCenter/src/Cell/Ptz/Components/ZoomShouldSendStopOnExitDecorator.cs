/*
 * Forwards every property and method to the wrapped IZoomComponent. The only behaviour it adds is
 * setting ShouldSendStopOnExit on the shared IPtzController before each command that moves or
 * stops the camera. Nothing in this class resets that flag, so once a command has passed through,
 * it stays true as far as the decorator is concerned. All zoom state lives in the wrapped
 * component; the decorator keeps only the two references it is given.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Interfaces.Ptz;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    /// <summary>
    /// Wraps a zoom component. Every command that moves or stops the zoom first sets
    /// ShouldSendStopOnExit on the controller. Property-change notifications from the wrapped
    /// component are raised again from this object, so bindings to the decorator stay current.
    /// </summary>
    public class ZoomShouldSendStopOnExitDecorator : NotifyPropertyChangedBase, IZoomComponent
    {
        /// <summary>
        /// Neither reference is null-checked. A null component fails on its first use, and a null
        /// controller fails on the first camera command.
        /// </summary>
        private IZoomComponent _component;
        private IPtzController _ptzController;

        public ZoomShouldSendStopOnExitDecorator(IZoomComponent component, IPtzController ptzController)
        {
            _component = component;
            // The notifications are forwarded only when the wrapped component derives from
            // NotifyPropertyChangedBase.
            var notifyPropertyChangedBase = _component as NotifyPropertyChangedBase;
            if (notifyPropertyChangedBase != null)
            {
                // No member here unsubscribes, so the wrapped component keeps this decorator
                // reachable for as long as the component lives.
                notifyPropertyChangedBase.PropertyChanged += NotifyPropertyChangedBase_PropertyChanged;
            }
            _ptzController = ptzController;
        }

        private void NotifyPropertyChangedBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the property name is passed on, and listeners see this decorator as the sender.
            // The name still matches, because each property here reads through to the property of
            // the same name on the component.
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Subscriptions go straight to the wrapped component, so handlers receive it as the
        /// sender.
        /// </summary>
        public event EventHandler CommandExecuted
        {
            add { _component.CommandExecuted += value; }
            remove { _component.CommandExecuted -= value; }
        }

        public IList<PtzErrorCondition> ErrorConditions
        {
            // Returns the component's own list, so changes made through the decorator change the
            // component's errors.
            get { return _component.ErrorConditions; }
        }

        public bool ZoomUpdatesEnabled
        {
            get { return _component.ZoomUpdatesEnabled; }
            set { _component.ZoomUpdatesEnabled = value; }
        }

        public int CurrentZoomPercentage
        {
            get { return _component.CurrentZoomPercentage; }
            // Writing here goes straight to the component's setter without setting
            // ShouldSendStopOnExit. On ZoomComponent, a changed value still starts a percent zoom.
            set { _component.CurrentZoomPercentage = value; }
        }

        public bool CameraGivesZoomFeedback
        {
            get { return _component.CameraGivesZoomFeedback; }
            set { _component.CameraGivesZoomFeedback = value; }
        }

        public bool CameraCanZoom
        {
            get { return _component.CameraCanZoom; }
            set { _component.CameraCanZoom = value; }
        }

        public Task ZoomInContinuous()
        {
            // The flag is set before the call, so it is already true even if the command throws or
            // never finishes.
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomInContinuous();
        }

        public Task ZoomOutContinuous()
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomOutContinuous();
        }

        public Task ZoomToPercent(int zoomPercent)
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomToPercent(zoomPercent);
        }

        public Task ZoomIn()
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomIn();
        }

        public Task ZoomIn(TimeSpan duration)
        {
            // The flag is set once before the timed zoom. The Stop that ZoomComponent sends after
            // the delay runs inside the component and does not pass back through this decorator.
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomIn(duration);
        }

        public Task ZoomInOnPoint(Point point, TimeSpan duration)
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomInOnPoint(point, duration);
        }

        public Task ZoomOut()
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomOut();
        }

        public Task ZoomOut(TimeSpan duration)
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomOut(duration);
        }

        public Task ZoomOutOnPoint(Point point, TimeSpan duration)
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.ZoomOutOnPoint(point, duration);
        }

        public Task Stop()
        {
            // Stop sets the flag as well, so even a halt command marks the controller.
            _ptzController.ShouldSendStopOnExit = true;
            return _component.Stop();
        }

        /// <summary>
        /// Starting, stopping, scheduling polls and Initialize move no camera, so they pass through
        /// without setting the flag.
        /// </summary>
        public void StopCurrentZoomUpdate()
        {
            _component.StopCurrentZoomUpdate();
        }

        public void ScheduleZoomUpdate()
        {
            _component.ScheduleZoomUpdate();
        }

        public void Initialize(IPtzAdapter ptzAdapter)
        {
            _component.Initialize(ptzAdapter);
        }
    }
}
