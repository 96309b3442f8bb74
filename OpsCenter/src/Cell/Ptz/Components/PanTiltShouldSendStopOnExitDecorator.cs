/*
 * Wraps another pan-tilt component. Each pan, tilt or stop command first sets the PTZ controller's
 * ShouldSendStopOnExit flag to true, then hands the call to the inner component and returns its
 * task. Rotation, ErrorConditions and CommandExecuted subscriptions go straight to the wrapped
 * component, so handlers attach to its event rather than to the decorator. When the wrapped
 * component derives from NotifyPropertyChangedBase, its PropertyChanged notifications are
 * re-raised from the decorator under the same property names. Bindings made on the decorator then
 * follow the inner state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class PanTiltShouldSendStopOnExitDecorator : NotifyPropertyChangedBase, IPanTiltComponent
    {
        private readonly IPanTiltComponent _component;
        private readonly IPtzController _ptzController;

        public PanTiltShouldSendStopOnExitDecorator(IPanTiltComponent component, IPtzController ptzController)
        {
            _component = component;
			
			// Components that do not derive from NotifyPropertyChangedBase get no change
			// forwarding.
			if (_component is NotifyPropertyChangedBase propBase)
			{
				propBase.PropertyChanged += NotifyPropertyChangedBase_PropertyChanged;
			}
			_ptzController = ptzController;
        }

        private void NotifyPropertyChangedBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			NotifyPropertyChanged(e.PropertyName);
        }
        #region IPanTiltComponent

		public event EventHandler CommandExecuted
		{
			// The add and remove accessors forward to the inner event, so the sender seen by
			// handlers is whatever the inner component passes.
			add { _component.CommandExecuted += value; }
			remove { _component.CommandExecuted -= value; }
		}

		public IList<PtzErrorCondition> ErrorConditions { get { return _component.ErrorConditions; } }

        public VideoRotation Rotation
        {
            get
            {
                return _component.Rotation;
            }
            set
            {
                _component.Rotation = value;
            }
        }

        public Task PanLeft()
        {
            // The flag is set before delegating, so it is already true even if the inner call
            // throws or never completes.
            _ptzController.ShouldSendStopOnExit = true;
            return _component.PanLeft();
        }

        public Task PanRight()
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.PanRight();
        }

        public Task TiltUp()
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.TiltUp();
        }

        public Task TiltDown()
        {
            _ptzController.ShouldSendStopOnExit = true;
            return _component.TiltDown();
        }

        public Task Stop()
        {
            // Stop raises the flag too, just like the movement commands.
            _ptzController.ShouldSendStopOnExit = true;
            return _component.Stop();
        }

        #endregion
    }
}
