/*
 * Turns SpaceMouse Pro reports into application commands. Each report arrives through
 * SpacemouseProDataReceived: a translation report is held back and merged into the next rotation
 * report, button reports become a bitmask for HandleButtons, and motion goes to
 * HandleKnobMovement, which routes by CurrentMode. Playback, navigation and date-picker modes
 * react only when motion starts or stops. PTZ modes hand samples to StoreJoystickData, and a
 * background thread, SpacemouseProcessingLoop, sends them as values from -1000 to 1000 no faster
 * than currentPollRate. Mode sets the LED, the static dead zone JoystickDataBase.Slice and the
 * poll rate; Shutdown ends the loop and releases the device.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick;
using Dranetia.Phoenix.UI.Util.Keyboard;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using WpfUsbHidLibrary.Devices;
using WpfUsbHidLibrary.Devices.SpacemousePro;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  public class SpacemouseInputDevice : InputDevice, IDisposable
  {
    /// <summary>
    /// Runs SpacemouseProcessingLoop; it is started in the constructor and aborted in Dispose.
    /// </summary>
    private readonly Thread processingThread;

    /// <summary>
    /// Range that every PTZ axis is scaled into before it is passed to HandleData.
    /// </summary>
    public const int MINIMUM_PTZ_VALUE = -1000;
    public const int MAXIMUM_PTZ_VALUE = 1000;

    /// <summary>
    /// Read from app settings in the constructor, with defaults of 100 ms for both poll rates and
    /// dead zones of .5 (navigation) and .1 (PTZ).
    /// </summary>
    private readonly int navigationModePollRate;
    private readonly int ptzModePollRate;
    private readonly double ptzModeDeadZonePercentage;
    private readonly double navigationModeDeadZonePercentage;
    private ISpacemousePro Spacemouse;
    /// <summary>
    /// The four key-down flags remember that a key was held in an earlier report, so that
    /// checkForSpecificKeyDownOrUps can flag its release once.
    /// </summary>
    private bool EscapeKeyDown = false;
    private bool CtrlKeyDown = false;
    private bool ShiftKeyDown = false;
    private bool AltKeyDown = false;
    /// <summary>
    /// Latch for the knob push: set when the push first crosses the upper threshold and cleared
    /// only when U falls under the lower one.
    /// </summary>
    private bool toggleNavModeSent = false;
    /// <summary>
    /// Computed from MaximumU in the constructor; the gap between the two thresholds stops a push
    /// that hovers near one level from toggling again.
    /// </summary>
    private double SpacemouseUDownSetEscapeSentThreshold;
    private double SpacemouseUDownResetEscapeSentThreshold;
    private readonly double SpaceMouseUDownPercentForEscapeKey = .95;
    private readonly double SpaceMouseUDownPercentForResetEscapeSent = .10;

    /// <summary>
    /// Latest PTZ sample not yet taken by the processing loop; guarded by
    /// _joystickStoreSynchronizer because it is written by StoreJoystickData and read on the
    /// processing thread.
    /// </summary>
    private IJoystickData _currentJoystickData = null;
    private Object _joystickStoreSynchronizer = new Object();
    /// <summary>
    /// Zero state of the last sample handled by HandleKnobMovement, used by DirectionHasChanged;
    /// lastStoredJoystickDataWasZero is the same for samples passed to StoreJoystickData.
    /// </summary>
    private bool lastJoystickDataWasZero = true;
    private bool lastStoredJoystickDataWasZero = true;


    /// <summary>
    /// Cleared by Shutdown; the loop checks it at least every 250 ms.
    /// </summary>
    private bool running = true;
    private AutoResetEvent _dataWaiter = new AutoResetEvent(false);
    /// <summary>
    /// Stays 0 until Mode picks a PTZ or navigation mode; with 0, any sample that arrives after
    /// more than 0 ms is sent.
    /// </summary>
    private int currentPollRate;
    /// <summary>
    /// Translation report kept until the next rotation report merges it in; null when none is
    /// pending.
    /// </summary>
    private SpacemouseData previousStraightSpacemouseData;

    public SpacemouseInputDevice(IInputDeviceManager deviceManager, ISpacemousePro spacemousePro) : base(deviceManager)
    {
      this.Spacemouse = spacemousePro;

      // A missing or unparsable setting falls back to the default in each branch below.
      NameValueCollection appSettings = ConfigurationManager.AppSettings;
      if (!Int32.TryParse(appSettings["PhoenixInputDevice.PtzModeRateInMilliseconds"], out this.ptzModePollRate))
      {
        this.ptzModePollRate = 100;
      }
      if (!Int32.TryParse(appSettings["PhoenixInputDevice.NavigationModeRateInMilliseconds"], out this.navigationModePollRate))
      {
        this.navigationModePollRate = 100;
      }

      // Parsing with en-US and only AllowDecimalPoint means "0.25" is read, while a sign, group
      // separator or surrounding spaces make the parse fail and the default is used.
      IFormatProvider provider = new CultureInfo("en-US");

      if (!Double.TryParse(appSettings["PhoenixInputDevice.NavigationModeDeadZonePercentage"], NumberStyles.AllowDecimalPoint, provider, out this.navigationModeDeadZonePercentage))
      {
        this.navigationModeDeadZonePercentage = .5;
      }

      if (!Double.TryParse(appSettings["PhoenixInputDevice.PtzModeDeadZonePercentage"], NumberStyles.AllowDecimalPoint, provider, out this.ptzModeDeadZonePercentage))
      {
        this.ptzModeDeadZonePercentage = .1;
      }

      // Slice is static, so this dead zone applies to every joystick data object until Mode
      // changes it.
      JoystickDataBase.Slice = this.navigationModeDeadZonePercentage;
      IJoystickData spacemouseProData = new SpacemouseProData();
      // A new SpacemouseProData supplies MaximumU; for example, a MaximumU of 1000 gives
      // thresholds of 950 and 100.
      SpacemouseUDownSetEscapeSentThreshold = SpaceMouseUDownPercentForEscapeKey * spacemouseProData.MaximumU;
      SpacemouseUDownResetEscapeSentThreshold = SpaceMouseUDownPercentForResetEscapeSent * spacemouseProData.MaximumU;

      processingThread = new System.Threading.Thread(SpacemouseProcessingLoop);
      processingThread.Name = "SpacemouseInputDevice";
      processingThread.IsBackground = true;
      processingThread.Priority = ThreadPriority.Normal;

      // The thread starts before the events are hooked up; it blocks on _dataWaiter until
      // StoreJoystickData signals.
      processingThread.Start();

      Spacemouse.OnConnected += SpacemouseProOnConnected;
      Spacemouse.OnDisconnected += SpacemouseProOnDisconnected;
      Spacemouse.DataReceived += SpacemouseProDataReceived;
      Spacemouse.Connect();
    }

    /// <summary>
    /// running goes false first so the loop stops looking for work, then the device is released,
    /// then Dispose aborts the thread.
    /// </summary>
    public override void Shutdown()
    {
      running = false;

      var disposable = Spacemouse as IDisposable;
      if (disposable != null) 
      {
        disposable.Dispose();
        // Spacemouse is null from here on, which is why Mode reaches the device through ?.
        Spacemouse = null;
      }

      Dispose();
    }

    public override void Mode(InputDeviceMode inputDeviceMode)
    {
      // Returns early when the mode is unchanged, so the LED, dead zone and poll rate are not set
      // again.
      if (CurrentMode == inputDeviceMode) {
        return;
      }
      CurrentMode = inputDeviceMode;
      if (IsCurrentModeAPtzMode()) {
        Spacemouse?.LedOn();
        JoystickDataBase.Slice = this.ptzModeDeadZonePercentage;
        this.currentPollRate = this.ptzModePollRate;
      } else if (CurrentMode == InputDeviceMode.NAVIGATION) {
        Spacemouse?.LedOff();
        JoystickDataBase.Slice = this.navigationModeDeadZonePercentage;
        this.currentPollRate = this.navigationModePollRate;
        // Marks the knob as at rest, so the first movement after entering navigation counts as a
        // change.
        lastJoystickDataWasZero = true;
      } else if (CurrentMode == InputDeviceMode.PLAYBACK) {
        // Playback keeps the dead zone and poll rate of the mode before it; DIALOG_ENTER and
        // DATE_PICKER change only CurrentMode.
        Spacemouse?.LedOff();      
      }
    }


    private void SpacemouseProDataReceived(object sender, DeviceDataEventArgs args)
    {
      var data = args.Data;
      var spacemouseData = Spacemouse.ProcessData(data);

      // A translation report only carries up/down and straight X/Y; it is kept for the rotation
      // report that follows and nothing is dispatched for it.
      if (spacemouseData.reportType == ReportType.Translation) {
        previousStraightSpacemouseData = spacemouseData;
        return;
      }

      IJoystickData joystickData = new SpacemouseProData();
      if (spacemouseData.reportType == ReportType.Buttons) {
        foreach (Keys k in spacemouseData.PressedKeys) {
          joystickData.Buttons |= (uint)k;
        }

        // Adds the release bits for Escape, Ctrl, Shift and Alt, so a report in which only those
        // keys were let go is still dispatched.
        checkForSpecificKeyDownOrUps(spacemouseData, joystickData);

        // A report with no keys pressed and no tracked release is dropped.
        if (joystickData.Buttons == 0) {          
          return;
        } 

        HandleButtons(joystickData);
      } else if (spacemouseData.reportType == ReportType.Rotation) {       
        if (previousStraightSpacemouseData != null) {
          // Math.Sign of 0 is 0, so a zero value against a nonzero one takes this branch. Example:
          // straight X -300 and rotation X 100 give -150; with the same signs, 200 and 100 give
          // 200/2 + 100 = 200.
          if (Math.Sign(previousStraightSpacemouseData.X) != Math.Sign(spacemouseData.rotationX)) {
            //prefer whichever value is larger
            joystickData.X = Math.Abs(previousStraightSpacemouseData.X) > Math.Abs(spacemouseData.rotationX) ? previousStraightSpacemouseData.X / 2 : spacemouseData.rotationX;
          } else {
            joystickData.X = (previousStraightSpacemouseData.X / 2) + spacemouseData.rotationX;
          }

          if (Math.Sign(previousStraightSpacemouseData.Y) != Math.Sign(spacemouseData.rotationY)) {
            //prefer whichever value is larger
            joystickData.Y = Math.Abs(previousStraightSpacemouseData.Y) > Math.Abs(spacemouseData.rotationY) ? previousStraightSpacemouseData.Y / 2 : spacemouseData.rotationY;
          } else {
            joystickData.Y = (previousStraightSpacemouseData.Y / 2) + spacemouseData.rotationY;
          }

          joystickData.Z = spacemouseData.Z;
          joystickData.U = previousStraightSpacemouseData.updown; //this data comes from a straight message
          previousStraightSpacemouseData = null; //reset
        } else {
          joystickData.X = spacemouseData.rotationX;
          joystickData.Y = spacemouseData.rotationY;
          joystickData.Z = spacemouseData.Z;
          joystickData.U = 0;
        }
                    
        HandleKnobMovement(joystickData);
      }
    }

    /// <summary>
    /// Dialog-enter mode ignores motion and leaves lastJoystickDataWasZero unchanged, as does a
    /// message that HandleKnobPushedDown swallows.
    /// </summary>
    private void HandleKnobMovement(IJoystickData joystickData)
    {
      if (CurrentMode == InputDeviceMode.DIALOG_ENTER) {
        return;
      }

      if (!HandleKnobPushedDown(joystickData)) {
        return;
      }

      // DirectionHasChanged limits these modes to one command when the knob leaves rest and one
      // when it returns, not one per report.
      if (CurrentMode == InputDeviceMode.PLAYBACK && DirectionHasChanged(joystickData)) {
        if (joystickData.IsFilteredXBelowMidpoint()) {
          GetPlaybackModeInput().StepBack();
        } else if (joystickData.IsFilteredXAboveMidpoint()) {
          GetPlaybackModeInput().StepForward();
        } 

        if (joystickData.IsFilteredYBelowMidpoint()) {
          GetPlaybackModeInput().Play();
        } else if (joystickData.IsFilteredYAboveMidpoint()) {
          GetPlaybackModeInput().Pause();
        } 

        bool isShiftKeyDown = KeysDown.IsShiftKeyHeldDown();
        if (joystickData.IsFilteredZBelowMidpoint()) {
          GetPlaybackModeInput().SpeedReverse(isShiftKeyDown, true);
        } else if (joystickData.IsFilteredZAboveMidpoint()) {
          GetPlaybackModeInput().SpeedForward(isShiftKeyDown, true);
        } else if (joystickData.IsFilteredZEqualToMidpoint()) {
          // On return to rest, Z sits at the midpoint and speed auto-increment stops.
          GetPlaybackModeInput().StopSpeedAutoIncrement();
        } 
      } else if (CurrentMode == InputDeviceMode.NAVIGATION && DirectionHasChanged(joystickData)) {
        if (joystickData.IsFilteredXBelowMidpoint()) {
          GetNavigationModeInput().NavigateLeft();
        } else if (joystickData.IsFilteredXAboveMidpoint()) {
          GetNavigationModeInput().NavigateRight();
        } 

        if (joystickData.IsFilteredYBelowMidpoint()) {
          GetNavigationModeInput().NavigateUp();
        } else if (joystickData.IsFilteredYAboveMidpoint()) {
          GetNavigationModeInput().NavigateDown();
        } 

        if (joystickData.IsFilteredXEqualToMidpoint() && joystickData.IsFilteredYEqualToMidpoint()) {
          GetNavigationModeInput().NavigateStop();
        } 
      } else if (IsCurrentModeAPtzMode()) {
        // PTZ samples are not acted on here; the processing loop sends them at the poll rate.
        StoreJoystickData(joystickData);
      } else if (CurrentMode == InputDeviceMode.DATE_PICKER && DirectionHasChanged(joystickData)) {
        //international versions of datepicker use y-axis for month and year
        if (joystickData.IsFilteredXBelowMidpoint()) {
          GetDatePickerModeInput().DatePickerLeft();
        } else if (joystickData.IsFilteredXAboveMidpoint()) {
          GetDatePickerModeInput().DatePickerRight();
        }

        if (joystickData.IsFilteredYBelowMidpoint()) {
          GetDatePickerModeInput().DatePickerUp();
        } else if (joystickData.IsFilteredYAboveMidpoint()) {
          GetDatePickerModeInput().DatePickerDown();
        }

        //american versions of datepicker use z-axis for day jumps
        if (joystickData.IsFilteredZBelowMidpoint()) {
          GetDatePickerModeInput().DatePickerJumpLeft();
        } else if (joystickData.IsFilteredZAboveMidpoint()) {
          GetDatePickerModeInput().DatePickerJumpRight();
        }

        if (joystickData.IsFilteredXEqualToMidpoint() && joystickData.IsFilteredYEqualToMidpoint()) {
          GetDatePickerModeInput().DatePickerStop();
        }
      }

      // Recorded for every mode that gets this far, PTZ included, so the next change is measured
      // against this sample.
      lastJoystickDataWasZero = joystickData.IsZero;
    }

    /// <summary>
    /// Returns false when the message must not be processed. The first report above the upper
    /// threshold toggles navigation or leaves fullscreen and is swallowed; later reports still
    /// above it pass, because the latch is set. In DATE_PICKER every report above the threshold is
    /// swallowed and the latch is not set. Reports without U always pass.
    /// </summary>
    private bool HandleKnobPushedDown(IJoystickData joystickData)
    {
      bool processMessage = true;
      if(joystickData.HasU && joystickData.U > SpacemouseUDownSetEscapeSentThreshold) {
        if (!toggleNavModeSent) {
          if(CurrentMode == InputDeviceMode.DATE_PICKER) {
            return false;
          } 
          DeviceManager.ExitFullscreenOrToggleNavigationInputMode();
          toggleNavModeSent = true;
          processMessage = false;
        }
      } else if(joystickData.HasU && joystickData.U < SpacemouseUDownResetEscapeSentThreshold) {
        if(toggleNavModeSent) {
          toggleNavModeSent = false;
        }
      }
      return processMessage;
    }

    private void HandleButtons(IJoystickData joystickData)
    {
      // Mostly true here, since the caller returns when Buttons is 0.
      if (ButtonCommands.AnyButtonsSet(joystickData.Buttons)) {
        // Date-picker and dialog modes react only to the ActivatePtz bit and skip every other
        // action.
        if (CurrentMode == InputDeviceMode.DATE_PICKER) {
          if (ButtonCommands.ActivatePtzSet(joystickData.Buttons)) {
            GetDatePickerModeInput().DatePickerEnter();
          }
          return;
        } else if (CurrentMode == InputDeviceMode.DIALOG_ENTER) {
          if (ButtonCommands.ActivatePtzSet(joystickData.Buttons)) {
            GetDialogEnterModeInput().DialogEnter();
          }
          return;
        }

        // Several bits can be set in one report, and each matching action runs in this order.
        if (ButtonCommands.ActivatePtzSet(joystickData.Buttons)) {
          bool isAltHeldDown = KeysDown.IsAltKeyHeldDown();
          DeviceManager.TogglePtzInputMode(isAltHeldDown);
        }

        if (ButtonCommands.SnapshotSet(joystickData.Buttons)) {
          DeviceManager.Snapshot();
        }

        if (ButtonCommands.LastCameraSet(joystickData.Buttons)) {
          DeviceManager.LoadLastViewedCamera();
        }

        if (ButtonCommands.ShowHelpSet(joystickData.Buttons)) {
          DeviceManager.ShowHelp();
        }

        if (ButtonCommands.ActivateFullScreenSet(joystickData.Buttons)) {
          DeviceManager.ToggleFullscreen();
        }

        // Next camera wins when both camera bits are set.
        if (ButtonCommands.NextCameraSet(joystickData.Buttons)) {
          DeviceManager.LoadNextCameraInList();
        } else if (ButtonCommands.PrevCameraSet(joystickData.Buttons)) {
          DeviceManager.LoadPreviousCameraInList();
        } 
        
        if (ButtonCommands.ActivatePlaybackSet(joystickData.Buttons)) {
          DeviceManager.TogglePlayback();
        }

        if (ButtonCommands.AddBookmarkSet(joystickData.Buttons)) {
          DeviceManager.AddBookmark();
        }

        if (ButtonCommands.ShowJumpToPopupSet(joystickData.Buttons)) {
          DeviceManager.ToggleDatePicker();
        }
        if (IsCurrentModeAPtzMode()) {
          if (ButtonCommands.GoHomeSet(joystickData.Buttons)) {
            GetPtzModeInput().PtzHome();
          }
        
          // The stop tests fire on the release bits set in checkForSpecificKeyDownOrUps: releasing
          // Escape or Ctrl stops the iris, and releasing Shift or Alt stops focus, only in PTZ
          // modes.
          if (ButtonCommands.CloseIrisSet(joystickData.Buttons)) {
            GetPtzModeInput().CloseIris();
          } else if (ButtonCommands.OpenIrisSet(joystickData.Buttons)) {
            GetPtzModeInput().OpenIris();
          } else if(ButtonCommands.StopIrisSet(joystickData.Buttons)) {
            GetPtzModeInput().StopIris();
          }

          if (ButtonCommands.IncreaseFocusSet(joystickData.Buttons)) {
            GetPtzModeInput().IncreaseFocus();
          } else if (ButtonCommands.DecreaseFocusSet(joystickData.Buttons)) {
            GetPtzModeInput().DecreaseFocus();
          } else if (ButtonCommands.StopFocusSet(joystickData.Buttons)) {
            GetPtzModeInput().StopFocus();
          }
        }
      }
    }

    /// <summary>
    /// True only when the sample moves between rest and motion, not when it changes direction while
    /// moving.
    /// </summary>
    private bool DirectionHasChanged(IJoystickData joystickData)
    {
      return joystickData.IsZero != lastJoystickDataWasZero;
    }

    private void StoreJoystickData(IJoystickData newJoystickData)
    {
      lock (_joystickStoreSynchronizer) {
        // Repeated rest samples are skipped, so only the first zero after motion wakes the loop. A
        // sample not yet taken by the loop is overwritten, so only the latest is sent.
        if (lastStoredJoystickDataWasZero && newJoystickData.IsZero) {
          return;
        }
        _currentJoystickData = newJoystickData;
        lastStoredJoystickDataWasZero = newJoystickData.IsZero;
        _dataWaiter.Set();
      }
    }
   
    /// <summary>
    /// Each tracked key sets its flag while pressed; on the first report without it, the flag
    /// clears and one high bit is added, so the release is reported once.
    /// </summary>
    private void checkForSpecificKeyDownOrUps(SpacemouseData spacemouseData, IJoystickData joystickData)
    {

      if(spacemouseData.PressedKeys.Contains(Keys.Escape)) {
        EscapeKeyDown = true;
      } else {
        if(EscapeKeyDown) {
          EscapeKeyDown = false;
          joystickData.Buttons |= 0x10000000;
        }                
      }

      if(spacemouseData.PressedKeys.Contains(Keys.Ctrl)) {
        CtrlKeyDown = true;
      } else {
        if(CtrlKeyDown) {
          CtrlKeyDown = false;
          joystickData.Buttons |= 0x20000000;
        }
      }

      if (spacemouseData.PressedKeys.Contains(Keys.Shift)) {
        ShiftKeyDown = true;
      } else {
        if (ShiftKeyDown) {
          ShiftKeyDown = false;
          joystickData.Buttons |= 0x40000000;
        }
      }

      if (spacemouseData.PressedKeys.Contains(Keys.Alt)) {
        AltKeyDown = true;
      } else {
        if (AltKeyDown) {
          AltKeyDown = false;
          joystickData.Buttons |= 0x80000000;
        }
      }
    }

    private void SpacemouseProOnDisconnected()
    {
      // Treats the knob as at rest, so the first motion after reconnecting counts as a change.
      lastJoystickDataWasZero = true;
      DeviceManager.Disconnected(DeviceTypeId.SPACEMOUSE);
    }

    private void SpacemouseProOnConnected()
    {
      lastJoystickDataWasZero = true;
      Spacemouse.LedOff();
      // Rezeroes the device and turns its LED off on each connect, before the manager is told.
      Spacemouse.Rezero();
      DeviceManager.Connected(DeviceTypeId.SPACEMOUSE);
    }

    private void SpacemouseProcessingLoop()
    {
      IJoystickData storedJoystickData = null;
      Stopwatch sw = new Stopwatch();
      IJoystickData lastJoystickDataSent = null;

      while (this.running) {
        // The 250 ms timeout lets the loop notice running going false when no data arrives.
        if (this._dataWaiter.WaitOne(250)) {

          lock (_joystickStoreSynchronizer) {
            storedJoystickData = _currentJoystickData;
            // Taking the sample and clearing it under the lock means each one is handled once; a
            // sample skipped below is not retried.
            _currentJoystickData = null;
          }

          if (storedJoystickData != null && IsCurrentModeAPtzMode()) {
            // Sends on the first sample, when motion starts or stops, or once more than
            // currentPollRate ms have passed since the last send. Example: with 100 ms and samples
            // every 30 ms, the sample at 120 ms is sent and the ones at 30, 60 and 90 ms are
            // dropped.
            if ((lastJoystickDataSent == null || (lastJoystickDataSent != null && lastJoystickDataSent.IsZero != storedJoystickData.IsZero)) || sw.ElapsedMilliseconds > this.currentPollRate) {
              sw.Stop();
              // Z is used for zoom, X for pan, Y for tilt and U for pedestal.
              int zoom = storedJoystickData.ConvertJoystickZValueToCameraValue(MINIMUM_PTZ_VALUE, MAXIMUM_PTZ_VALUE);
              int pan = storedJoystickData.ConvertJoystickXValueToCameraValue(MINIMUM_PTZ_VALUE, MAXIMUM_PTZ_VALUE);
              int tilt = storedJoystickData.ConvertJoystickYValueToCameraValue(MINIMUM_PTZ_VALUE, MAXIMUM_PTZ_VALUE);
              int pedestal = storedJoystickData.ConvertJoystickUValueToCameraValue(MINIMUM_PTZ_VALUE, MAXIMUM_PTZ_VALUE);

              GetPtzModeInput().HandleData(pan, tilt, zoom, pedestal);
              lastJoystickDataSent = storedJoystickData;
              sw.Reset();
              sw.Start();

            }
          }
        }
      }
    }

    #region IDisposable implementation
    /// <summary>
    /// Aborts the processing thread; any exception from Abort is logged and not rethrown.
    /// </summary>
    public void Dispose()
    {
      try {
        this.processingThread.Abort();
      } catch (Exception ae) {
        Log.InfoException("Problem aborting processing thread.", ae);
      }                
    }
    #endregion
  }
}
