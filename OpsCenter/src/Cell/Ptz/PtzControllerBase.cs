/*
 * Base PTZ controller for one video cell. It owns one component per camera function (pan/tilt,
 * zoom, focus, iris, lock, joystick, split cell, center, drag, presets) and routes the public
 * calls to them. Components are assigned first. The controller then listens to their
 * CommandExecuted events to record focus or iris changes and the last command time, and attaches
 * one shared error condition that turns failures into a cell notification. Initialize hands an
 * adapter to the zoom, center, lock and preset components. Stop consumes the focus and iris flags,
 * and Shutdown detaches the events and disconnects the cached adapter.
 */
namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    using System;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;

    using GalaSoft.MvvmLight.Messaging;

    using Dranetia.Phoenix.Common;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.DataTypes.Ptz;
    using Dranetia.Phoenix.Interfaces.Ptz;
    using Dranetia.Phoenix.UI.Cell.Ptz.Components;
    using Dranetia.Phoenix.UI.Cell.Ptz.Extensions;
    using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
    using Dranetia.Serenity.Messages;
    using Dranetia.Phoenix.Common.ViewModel;

    public abstract class PtzControllerBase : NotifyPropertyChangedBase, IPtzController, IPtzControllerBase
    {
        /// <summary>
        /// Cell this controller serves; it addresses the PTZ-unavailable notification and is passed
        /// to the stop component.
        /// </summary>
        private readonly Guid _cellId;
        protected readonly IPtzAdapterProvider _ptzAdapterProvider;
        /// <summary>
        /// _isFocusModified and _isIrisModified are set by ComponentCommandExecuted when a focus or
        /// iris component reports a command. Both are handed to StopComponent.Stop and cleared only
        /// after a stop that completes without throwing.
        /// </summary>
        private bool _isFocusModified;
        private bool _isIrisModified;

        public abstract void Rotate(Dranetia.Phoenix.DataTypes.Video.VideoRotation rotation);

        /// <summary>
        /// Built in the constructor over the same adapter provider and cell; Stop runs it with the
        /// focus and iris flags.
        /// </summary>
        protected StopComponent StopComponent { get; set; }

        protected ICenterComponent CenterComponent { get; set; }
        protected IPtzAdapterProvider PtzAdapterProvider
        {
            get
            {
                return this._ptzAdapterProvider;
            }
        }

        protected Guid CellId
        {
            get
            {
                return this._cellId;
            }
        }

        /// <summary>
        /// Starts true, and HandleJoystickData, Center and Stop set it back to true. Nothing in
        /// this class sets it to false, while the PanTilt and Zoom decorators are given this
        /// controller.
        /// </summary>
        private bool _stopOnExit = true;

        protected PtzControllerBase(
            Guid cellId,
            ISchedulerFactory schedulerFactory,
            IPtzAdapterProvider ptzAdapterProvider,
            IPanTiltComponent panTiltComponent,
            IFocusComponent focusComponent,
            IIrisComponent irisComponent,
            ILockComponent lockComponent,
            IJoystickComponent joystickComponent,
            IZoomComponent zoomComponent,
            ISplitCellComponent splitCellComponent,
            ICenterComponent centerComponent,
            IDragComponent enhancedCenterComponent,
            IPresetsAndPatternsComponent presetsAndPatternsComponent)
        {
            this._ptzAdapterProvider = ptzAdapterProvider;

            // PanTilt and Zoom are wrapped in decorators that receive this controller, so the
            // exposed properties hold the wrappers, not the injected instances.
            this.PanTilt = new PanTiltShouldSendStopOnExitDecorator(panTiltComponent, this);
            this.Zoom = new ZoomShouldSendStopOnExitDecorator(zoomComponent, this);
            this.Focus = focusComponent;
            this.Iris = irisComponent;
            this.Lock = lockComponent;
            this.JoystickHandler = joystickComponent;

            this.SplitCell = splitCellComponent;
            this.CenterComponent = centerComponent;
            this.Drag = enhancedCenterComponent;
            this.PresetsAndPatterns = presetsAndPatternsComponent;
            this._cellId = cellId;
            // Subscribing here relies on every component property above being assigned; attaching
            // a handler to a null component would throw a NullReferenceException.
            this.SubscribeToCommandExecuted();

            this.StopComponent = new StopComponent(ptzAdapterProvider, cellId, Scheduler.CurrentThread);

            this.CenterComponent = centerComponent;

            this.AddDefaultErrorConditions();
        }

        /// <summary>
        /// One PtzErrorCondition for Exception, bound to HandleDefaultException, is shared by nine
        /// components. PresetsAndPatterns gets none, so its failures are not turned into the
        /// notification by this condition.
        /// </summary>
        protected void AddDefaultErrorConditions()
        {
            var defaultCondition = PtzErrorCondition.Create<Exception>(this.HandleDefaultException, true);
            this.PanTilt.ErrorConditions.Add(defaultCondition);
            this.Focus.ErrorConditions.Add(defaultCondition);
            this.Iris.ErrorConditions.Add(defaultCondition);
            this.Lock.ErrorConditions.Add(defaultCondition);
            this.JoystickHandler.ErrorConditions.Add(defaultCondition);
            this.Zoom.ErrorConditions.Add(defaultCondition);
            this.SplitCell.ErrorConditions.Add(defaultCondition);
            this.CenterComponent.ErrorConditions.Add(defaultCondition);
            this.Drag.ErrorConditions.Add(defaultCondition);
        }

        private void SubscribeToCommandExecuted()
        {
            // Detaching first means a repeated call does not leave the handler attached twice.
            this.UbsubscribeFromCommandExecuted();
            // Lock and PresetsAndPatterns are not subscribed, so their commands neither set the
            // flags nor refresh LastPtzCommandTime.
            this.PanTilt.CommandExecuted += this.ComponentCommandExecuted;
            this.Focus.CommandExecuted += this.ComponentCommandExecuted;
            this.Iris.CommandExecuted += this.ComponentCommandExecuted;
            this.JoystickHandler.CommandExecuted += this.ComponentCommandExecuted;
            this.Zoom.CommandExecuted += this.ComponentCommandExecuted;
            this.SplitCell.CommandExecuted += this.ComponentCommandExecuted;
            this.CenterComponent.CommandExecuted += this.ComponentCommandExecuted;
            this.Drag.CommandExecuted += this.ComponentCommandExecuted;
        }

        private void UbsubscribeFromCommandExecuted()
        {
            this.PanTilt.CommandExecuted -= this.ComponentCommandExecuted;
            this.Focus.CommandExecuted -= this.ComponentCommandExecuted;
            this.Iris.CommandExecuted -= this.ComponentCommandExecuted;
            this.JoystickHandler.CommandExecuted -= this.ComponentCommandExecuted;
            this.Zoom.CommandExecuted -= this.ComponentCommandExecuted;
            this.SplitCell.CommandExecuted -= this.ComponentCommandExecuted;
            this.CenterComponent.CommandExecuted -= this.ComponentCommandExecuted;
            this.Drag.CommandExecuted -= this.ComponentCommandExecuted;
        }

        /// <summary>
        /// Handler for every subscribed component, and the sender's type picks the flag. A sender
        /// implementing both IIrisComponent and IFocusComponent sets only the iris flag because
        /// that test comes first; any other component sets neither.
        /// </summary>
        private void ComponentCommandExecuted(object sender, EventArgs args)
        {
            if (sender is IIrisComponent)
            {
                this._isIrisModified = true;
            }
            else if (sender is IFocusComponent)
            {
                this._isFocusModified = true;
            }

            // Every subscribed command, whatever its type, stamps the lock component with the
            // local time.
            this.Lock.LastPtzCommandTime = DateTime.Now;
        }

        /// <summary>
        /// Copied from the adapter during Initialize; stays false until an adapter has been found.
        /// </summary>
        public bool IsRefreshPresentsAndPatternsAvailable { get; private set; }

        public IPanTiltComponent PanTilt { get; protected set; }

        public IFocusComponent Focus { get; protected set; }

        public IIrisComponent Iris { get; protected set; }

        public ILockComponent Lock { get; protected set; }

        public IJoystickComponent JoystickHandler { get; protected set; }

        public IZoomComponent Zoom { get; protected set; }

        public ISplitCellComponent SplitCell { get; protected set; }

        public IDragComponent Drag { get; protected set; }

        public IPresetsAndPatternsComponent PresetsAndPatterns { get; protected set; }

        /// <summary>
        /// Marks that a stop should be sent on exit before passing the raw axis values to the
        /// joystick component.
        /// </summary>
        public Task HandleJoystickData(int x, int y, int z, int u)
        {
            this.ShouldSendStopOnExit = true;
            return this.JoystickHandler.HandleJoystickData(x, y, z, u);
        }

        /// <summary>
        /// Fetches the adapter through GetPtzAdapter, which in the Serenity provider reads the
        /// controller from the server, and passes it on.
        /// </summary>
        public async Task<bool> Initialize()
        {
            IPtzAdapter adapter = await this.PtzAdapterProvider.GetPtzAdapter();
            return await this.Initialize(adapter);
        }

        /// <summary>
        /// A null adapter gets one more fetch from the provider. If that is also null, the method
        /// returns false and no component is initialized; otherwise the adapter reaches zoom,
        /// center, lock and presets in that order and the result is true.
        /// </summary>
        protected async Task<bool> Initialize(IPtzAdapter ptzAdapter)
        {
            if (ptzAdapter == null)
            {
                ptzAdapter = await this.PtzAdapterProvider.GetPtzAdapter();
            }

            if (ptzAdapter != null)
            {
                // The result of RunAsync is not awaited, so component initialization below
                // proceeds without waiting for the connection.
                ptzAdapter.Connect().RunAsync();
                this.Zoom.Initialize(ptzAdapter);
                this.CenterComponent.Initialize(ptzAdapter);
                // Zoom and center are called without await, while lock and presets are awaited, so
                // a failure in those two faults the returned task.
                await this.Lock.Initialize(ptzAdapter);
                this.IsRefreshPresentsAndPatternsAvailable = ptzAdapter.IsRefreshPresetsAndPatternsAvailable;
                await this.PresetsAndPatterns.Initialize(ptzAdapter);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Home is the first preset returned by GetPtzPresets(false), and with no presets nothing
        /// happens. Any exception is reported through HandleDefaultException rather than thrown.
        /// </summary>
        public virtual async Task GoToHome()
        {
            try
            {
                var presets = await this.PresetsAndPatterns.GetPtzPresets(false);
                if (presets.Any())
                {
                    await presets.First().Trigger();
                }
            }
            catch (Exception e)
            {
                this.HandleDefaultException(e, false);
            }
        }

        /// <summary>
        /// Takes a 1-based index. Zero throws before the try, so that exception reaches the caller,
        /// while all later failures go to HandleDefaultException.
        /// </summary>
        public virtual async Task GoToPreset(int index)
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException("Index must be 1 based.");
            }

            try 
            {
                // With trigger permission the 1-based index goes straight to TriggerPreset. The
                // found message is sent before the trigger runs, so it reports true even when the
                // trigger then fails.
                if (await this.PresetsAndPatterns.HasTriggerPresetPermission())
                {
                    Messenger.Default.Send(new PresetFoundStatusMessage(true));
                    await this.PresetsAndPatterns.TriggerPreset(index);
                    return;
                }

                // Without permission the index is made 0-based and checked against the fetched
                // list. Index 3 becomes 2 and needs at least three presets; -1 becomes -2, fails
                // the >= 0 test and reports not found.
                var zeroBasedIndex = --index;
                var presets = await this.PresetsAndPatterns.GetPtzPresets(false);

                if (presets.Count > zeroBasedIndex && zeroBasedIndex >= 0)
                {
                    await presets.ElementAt(zeroBasedIndex).Trigger();
                    // On this path the found message is sent only after the trigger completes.
                    Messenger.Default.Send(new PresetFoundStatusMessage(true));
                    return;
                }
                else
                {
                    Messenger.Default.Send(new PresetFoundStatusMessage(false));
                }
                return;
            }
            catch (Exception e)
            {
                this.HandleDefaultException(e, false);
            }
        }

        public bool IsClickToCenterAvailable
        {
            get
            {
                return this.CenterComponent.IsClickToCenterAvailable;
            }
        }

        public bool ShouldSendStopOnExit
        {
            get
            {
                return this._stopOnExit;
            }
            set
            {
                this._stopOnExit = value;
            }
        }

        public virtual Task Center(
            Point pointPercents,
            CenterOnPointMode mode = CenterOnPointMode.Default,
            Action displayIndicatorAction = null)
        {
            this.ShouldSendStopOnExit = true;
            return this.CenterComponent.Center(pointPercents, mode, displayIndicatorAction);
        }

        /// <summary>
        /// Forces ShouldSendStopOnExit to true, then runs the stop component inside Task.Run with
        /// the current focus and iris flags.
        /// </summary>
        public async Task Stop()
        {
            try
            {
                this.ShouldSendStopOnExit = true;

                await Task.Run(
                    () =>
                    {
                        return this.StopComponent.Stop(this._isFocusModified, this._isIrisModified);
                    });

                // The flags are cleared only when the stop did not throw; after a failure they
                // stay set, so the next Stop passes them again.
                this._isFocusModified = false;
                this._isIrisModified = false;
            }
            catch (Exception e)
            {
                // Failures are logged as warnings and not rethrown, so this method's task does not
                // fault.
                Log.WarnException("Exception during stop", e);
            }
        }

        /// <summary>
        /// Only the zoom component has anything stopped here, through StopCurrentZoomUpdate.
        /// </summary>
        public void StopTimers()
        {
            this.Zoom.StopCurrentZoomUpdate();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and every exception is caught and
        /// logged inside. Events are detached and zoom updates stopped before the cached adapter is
        /// fetched and disconnected; if the cache yields no adapter, nothing is disconnected.
        /// </summary>
        public virtual async void Shutdown()
        {
            try
            {
                Log.Debug("Shutdown of PTZ controller!!!!");
                this.UbsubscribeFromCommandExecuted();
                this.StopTimers();
                var adapter = await this.PtzAdapterProvider.GetPtzAdapterFromCache();
                if (adapter != null)
                {
                    await adapter.Disconnect();
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Exception during shutdown", e);
            }
        }

        public virtual void OnActivate()
        {
            // Nothing to do here
        }

        public virtual void OnDeactivate()
        {
            // Nothing to do here
        }

        public virtual void Reset()
        {
            // Nothing to do here
        }

        /// <summary>
        /// Used by the default error condition, GoToHome and GoToPreset. Every exception shows the
        /// PTZ-unavailable notification on this cell through the default MVVM Light messenger and
        /// is logged at debug level.
        /// </summary>
        private void HandleDefaultException(Exception exception, bool shortCircuitStopTimers)
        {
            Messenger.Default.Send(new Cell.Notification.DisplayCellNotificationMessage(PhoenixStrings.PtzUnavailable, this._cellId));
            Log.DebugException(exception);
        }

        public virtual void RestorePtzState(Dranetia.Serenity.Interfaces.Custom.ISerPtzState ptzState)
        {
            // Default no-op.
        }

        public virtual Dranetia.Serenity.Interfaces.Custom.ISerPtzState GetPtzState()
        {
            // Default null.
            return null;
        }

        public virtual Task<Dranetia.Serenity.Interfaces.Custom.ISerPtzState> GetPtzStateAsync()
        {
            // Default to the synchronous snapshot.
            return Task.FromResult<Dranetia.Serenity.Interfaces.Custom.ISerPtzState>(this.GetPtzState());
        }

        public virtual Task SetImmersivePositionIndicator(bool show)
        {
            // Default no-op.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets the cell layout used in immersive mode.
        /// Default: no-op, returns true.
        /// </summary>
        public virtual Task<bool> SetImmersiveCellLayout(CellLayout layout)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The currently-displayed cell layout in immersive mode. Default returns an empty option.
        /// </summary>
        public virtual Task<Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout>> GetImmersiveCellLayout()
        {
            // Returns a completed Task holding an empty option.
            // Derived controllers are expected to override it.
            return Task.FromResult(Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout>.None);
        }

        /// <summary>
        /// Raised when the controller observes a cell layout change.
        /// </summary>
        public event EventHandler<ImmersiveCellLayoutChangedEventArgs> ImmersiveCellLayoutChanged;

        /// <summary>
        /// Protected helper for derived controllers to raise ImmersiveCellLayoutChanged.
        /// </summary>
        protected virtual void OnImmersiveCellLayoutChanged(CellLayout newLayout)
        {
            this.ImmersiveCellLayoutChanged?.Invoke(this, new ImmersiveCellLayoutChangedEventArgs(newLayout));
        }

        /// <summary>
        /// True when this controller's immersive cell layout is substituted dynamically.
        /// Default false.
        /// </summary>
        public virtual bool IsImmersiveDividerDynamic
        {
            get { return false; }
        }

    }
}
