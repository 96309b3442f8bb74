/*
 * Shows a borderless, topmost, transparent window holding a styled border of the given size,
 * placed so its centre sits under the mouse cursor. When the native window is created, it adds the
 * layered and transparent extended styles so mouse input passes through to the windows beneath.
 * The constructor places the window from the cursor's screen position divided by a DPI scale
 * factor, minus half the size. UpdateWindowLocation repeats that with a freshly read scale, so
 * callers invoke it as the cursor moves. GetPlacement reports the current bounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.PerMonitorDpi;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.Common.DragAndDrop
{
   public class DragDropWindow : Window
   {
      /// <summary>
      /// Extended window style bit, combined with Win32.WS_EX_TRANSPARENT into the existing
      /// GWL_EXSTYLE value.
      /// </summary>
      private const long WS_EX_LAYERED = 0x80000;

      double _cursorOffsetX, _cursorOffsetY;
      /// <summary>
      /// Starts at 1.0 so the first placement still works if the scale lookup in the constructor
      /// throws.
      /// </summary>
      readonly double _dpiScaleX = 1.0;
      readonly double _dpiScaleY = 1.0;

      public DragDropWindow(FrameworkElement dragElement, double width, double height)
      {
         WindowStyle = WindowStyle.None;
         AllowsTransparency = true;
         AllowDrop = false;
         Background = null;
         IsHitTestVisible = false;
         SizeToContent = SizeToContent.WidthAndHeight;
         Topmost = true;
         ShowInTaskbar = false;

         SourceInitialized += (sender, args) =>
         {
            var presentationSource = PresentationSource.FromVisual(this);
            if (presentationSource != null)
            {
               // Removes the border and allows it to be click-through
               try
               {
                  // The cast assumes the source is an HwndSource; any failure here is only logged,
                  // and the window then keeps its normal hit-testing.
                  IntPtr handle = ((System.Windows.Interop.HwndSource)presentationSource).Handle;
                  var originalStyleObject = Win32.GetWindowLongPtr(handle, Win32.GWL_EXSTYLE);
                  var originalStyle = (long)originalStyleObject;
                  originalStyle |= WS_EX_LAYERED | Win32.WS_EX_TRANSPARENT;
                  Win32.SetWindowLongPtr(handle, Win32.GWL_EXSTYLE, new IntPtr(originalStyle));
               }
               catch(System.Exception ex)
               {
                  Log.DebugException($"{GetType().Name}.SourceInitialized", ex);
               }
            }
         };

         var border = new Border()
         {
            Width = width,
            Height = height,
            Style = (Style)FindResource( "DragWindowBorderStyle" ),
         };

         // Half the size puts the centre under the cursor, e.g. a 200 by 100 border gives offsets
         // 100 and 50.
         _cursorOffsetX = width / 2;
         _cursorOffsetY = height / 2;

         Content = border;

         try
         {
            this._dpiScaleX = MonitorDpi.GetCustomScalingFactor();
            this._dpiScaleY = this._dpiScaleX;
         }
         catch(Exception ex)
         {
            Log.DebugException( ex );
         }

         Point cursorPosition = Win32.GetCursorPosition();
         // Example: cursor at 300,150 with scale 1.5 gives Left = 200 - 100 = 100 and Top = 100 -
         // 50 = 50.
         Left = (cursorPosition.X / this._dpiScaleX) - _cursorOffsetX;
         Top = (cursorPosition.Y / this._dpiScaleY) - _cursorOffsetY;
      }

      public void UpdateWindowLocation()
      {
         try
         {
            Point cursorPosition = Win32.GetCursorPosition();
            double dpiScale = 0.0;
            // The scale is read on every call so a change of monitor scaling is picked up; if
            // either lookup throws, Left and Top stay as they were.
            dpiScale = MonitorDpi.GetCustomScalingFactor();

            Left = cursorPosition.X / dpiScale - _cursorOffsetX;
            Top = cursorPosition.Y / dpiScale - _cursorOffsetY;
         }
         catch(Exception ex)
         {
            Log.DebugException( ex );
         }
      }

      public Rect GetPlacement()
      {
         // Uses ActualWidth and ActualHeight, the rendered size, since Width and Height may be
         // NaN under SizeToContent.
         return new Rect( Left, Top, ActualWidth, ActualHeight );
      }
   }
}
