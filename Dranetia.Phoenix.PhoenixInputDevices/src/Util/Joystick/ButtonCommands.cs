/*
 * Names the bits of the 32-bit button mask built by the SpaceMouse input device and gives one test
 * per command. The low bits are buttons pressed in the current report; the top four bits are
 * release bits, and each stop test is true when either bit of its pair is set. Every test masks a
 * single bit, so other buttons pressed in the same report do not change its result.
 */
namespace Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick
{
    public class ButtonCommands
    {
      const uint ACTIVATE_PTZ = 0x00000800;
      const uint ACTIVATE_PLAYBACK = 0x00000100;
      const uint ADD_BOOKMARK = 0x00000200;
      const uint ACTIVATE_FULLSCREEN = 0x00004000;

      const uint CLOSE_IRIS = 0x00000010;
      const uint OPEN_IRIS = 0x00000020;
      const uint INCREASE_FOCUS = 0x00000040;
      const uint DECREASE_FOCUS = 0x00000080;

      const uint SHOW_JUMPTO_POPUP = 0x00002000;
      const uint GO_LIVE_OR_HOME = 0x00001000;

      const uint SHOW_HELP = 0x00000001;
      const uint LAST_CAMERA = 0x00000002;
      const uint PREV_CAMERA = 0x00000004;
      const uint NEXT_CAMERA = 0x00000008;

      /// <summary>
      /// Set by the input device when Escape, Ctrl, Shift or Alt is released, in that order.
      /// </summary>
      const uint CLOSE_IRIS_STOP = 0x10000000;
      const uint OPEN_IRIS_STOP = 0x20000000;
      const uint INCREASE_FOCUS_STOP = 0x40000000;
      const uint DECREASE_FOCUS_STOP = 0x80000000;


      const uint SNAPSHOTS = 0x00000400;

      /// <summary>
      /// Zero means no button pressed and no release reported.
      /// </summary>
      public static bool AnyButtonsSet(uint bits)
      {
        return (bits != 0);
      }

      public static bool ActivatePtzSet(uint bits)
      {
        // Like the other tests this looks only at the 0x800 bit; other buttons held at the same
        // time do not change the result.
        return (bits & ACTIVATE_PTZ) == ACTIVATE_PTZ;
      }

      public static bool AddBookmarkSet(uint bits)
      {
        uint mask = ADD_BOOKMARK;
        return (bits & mask) == mask;
      }

      public static bool ActivatePlaybackSet(uint bits)
      {
        uint mask = ACTIVATE_PLAYBACK;
        return (bits & mask) == mask;
      }

      public static bool ActivateFullScreenSet(uint bits)
      {
        uint mask = ACTIVATE_FULLSCREEN;
        return (bits & mask) == mask;
      }

      public static bool CloseIrisSet(uint bits)
      {
        uint mask = CLOSE_IRIS;
        return (bits & mask) == mask;
      }

      public static bool OpenIrisSet(uint bits)
      {
        uint mask = OPEN_IRIS;
        return (bits & mask) == mask;
      }

      public static bool StopIrisSet(uint bits)
      {
        // Either release bit of the iris pair counts, so 0x10000000, 0x20000000 or both return
        // true.
        if ((bits & OPEN_IRIS_STOP) == OPEN_IRIS_STOP || (bits & CLOSE_IRIS_STOP) == CLOSE_IRIS_STOP) {
          return true;
        }
        return false;
      }

      public static bool StopFocusSet(uint bits)
      {
        // Same rule for focus: 0x40000000, 0x80000000 or both return true.
        if ((bits & INCREASE_FOCUS_STOP) == INCREASE_FOCUS_STOP || (bits & DECREASE_FOCUS_STOP) == DECREASE_FOCUS_STOP) {
          return true;
        }

        return false;
      }

      /// <summary>
      /// Unlike the stop tests, this checks only the press bit; 0x40000000 alone returns false.
      /// </summary>
      public static bool IncreaseFocusSet(uint bits)
      {
        return (bits & INCREASE_FOCUS) == INCREASE_FOCUS;
      }

      public static bool DecreaseFocusSet(uint bits)
      {
        return (bits & DECREASE_FOCUS) == DECREASE_FOCUS;
      }
       
      public static bool ShowJumpToPopupSet(uint bits)
      {
        return (bits & SHOW_JUMPTO_POPUP) == SHOW_JUMPTO_POPUP;
      }

      /// <summary>
      /// The constant is named for going live or home, but the input device calls this test only in
      /// PTZ modes.
      /// </summary>
      public static bool GoHomeSet(uint bits)
      {
        return (bits & GO_LIVE_OR_HOME) == GO_LIVE_OR_HOME;
      }      

      public static bool PrevCameraSet(uint bits)
      {
        uint mask = PREV_CAMERA;
        return (bits & mask) == mask;
      }

      public static bool NextCameraSet(uint bits)
      {
        uint mask = NEXT_CAMERA;
        return (bits & mask) == mask;
      }

      public static bool SnapshotSet(uint bits)
      {
        return (bits & SNAPSHOTS) == SNAPSHOTS;
      }

      public static bool LastCameraSet(uint bits)
      {
        return (bits & LAST_CAMERA) == LAST_CAMERA;
      }

      public static bool ShowHelpSet(uint bits)
      {
        return (bits & SHOW_HELP) == SHOW_HELP;
      }
  }
}
